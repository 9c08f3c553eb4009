/*
 * Kinds of financial field: chart segment, income/expense, grand total or account.
 */
namespace Analytic.Schools
{
    public enum FinancialFieldType
    {
        Chart,
        IncomeExpense,
        GrandTotal,
        Account
    }
}
