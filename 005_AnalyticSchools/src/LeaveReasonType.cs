/*
 * Kinds of leave reason: balance, earned, taken or none.
 */
namespace Analytic.Schools
{
    public enum LeaveReasonType
    {
        None,
        Balance,
        Earned,
        Taken
    }
}
