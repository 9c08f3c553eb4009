/*
 * Position states: Active, Empty or Requisition, with Active as zero.
 */
namespace Analytic.Schools
{
    public enum PositionState
    {
        Active,
        Empty,
        Requisition
    }
}
