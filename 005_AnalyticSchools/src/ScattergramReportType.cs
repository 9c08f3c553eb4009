/*
 * Five scattergram report kinds; BaseSalary comes first and is the default.
 */
namespace Analytic.Schools
{
    public enum ScattergramReportType
    {
        BaseSalary,
        Fte,
        SalaryTable,
        StepMoves,
        ColumnMoves
    }
}
