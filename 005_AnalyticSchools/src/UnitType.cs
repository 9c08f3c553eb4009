/*
 * Unit kinds None, Semester, Quarter and Hours; None is the default.
 */
namespace Analytic.Schools
{
    public enum UnitType
    {
        None,
        Semester,
        Quarter,
        Hours
    }
}
