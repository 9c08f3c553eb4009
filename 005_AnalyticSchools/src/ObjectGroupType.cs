/*
 * Account group kinds, with None first and therefore zero.
 */
namespace Analytic.Schools
{
    public enum ObjectGroupType
    {
        None,
        Assets,
        Liability,
        Equity,
        Income,
        Expense
    }
}
