/*
 * How a leave rule reacts: warn, prohibit or allow.
 */
namespace Analytic.Schools
{
    public enum LeaveOption
    {
        Warn,
        Prohibit,
        Allow
    }
}
