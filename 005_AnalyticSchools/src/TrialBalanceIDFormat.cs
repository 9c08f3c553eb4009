/*
 * A trial balance ID format with one member, IDLineNo, the default.
 */
namespace Analytic.Schools
{
    public enum TrialBalanceIDFormat
    {
        IDLineNo
    }
}
