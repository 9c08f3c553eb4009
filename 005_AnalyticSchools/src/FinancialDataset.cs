/*
 * Enums naming the kind of source that financial data comes from, the kind of table that holds it,
 * and the dataset: budget, FTE, actuals or encumbrance.
 */
namespace Analytic.Schools
{
    public enum FinancialDataSourceTableType
    {
        None,
        Budget,
        Actual,
        Encumbrance,
        Fte
    }

    public enum FinancialDataSourceType
    {
        None,
        Table,
        Archive,
        Computed
    }

    public enum FinancialDataset
    {
        Budget,
        BudgetFTE,
        FTE,
        Actuals,
        Encumbrance
    }
}
