/*
 * Kinds of leave entry: beginning, earned, accrued, taken or none.
 */
namespace Analytic.Schools
{
    public enum LeaveType
    {
        None,
        Beginning,
        Earned,
        Accrued,
        Taken
    }
}
