/*
 * Payroll calculation algorithms, with None first and therefore zero.
 */
namespace Analytic.Schools
{
    public enum PayrollAlgorithm
    {
        None,
        Monthly,
        NoProration,
        FteProrated,
        FteDayProration
    }
}
