/*
 * Six worksheet kinds, from None to Balancing; None is the default.
 */
namespace Analytic.Schools
{
    public enum WorksheetType
    {
        None,
        Salaries,
        Allocations,
        ProratedAllocations,
        IndirectCost,
        Balancing
    }
}
