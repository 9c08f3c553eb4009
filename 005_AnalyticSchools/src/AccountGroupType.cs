/*
 * Lists the account group kinds, from income and expense to balances, resource and program groups.
 */
namespace Analytic.Schools
{
    public enum AccountGroupType
    {
        None,
        Income,
        Expense,
        Transfer,
        Asset,
        Liability,
        Equity,
        BeginningBalance,
        EndingBalance,
        ResourceGroup,
        ProgramGroup,
        Unappropriated
    }
}
