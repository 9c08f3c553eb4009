/*
 * Totaling modes for the position comparison report; Department is the only one.
 */
namespace Analytic.Schools
{
    public enum PositionComparisonReportTotalingMode
    {
        Department
    }
}
