/*
 * Total borders None, SingleLineAbove and DoubleLineAbove; None is the default.
 */
namespace Analytic.Schools
{
    public enum TotalBorder
    {
        None,
        SingleLineAbove,
        DoubleLineAbove
    }
}
