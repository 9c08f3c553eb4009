/*
 * Column kinds Normal, UnderLine and Blank; Normal is the default value.
 */
namespace Analytic.Schools
{
    public enum SpecialColumnType
    {
        Normal,
        UnderLine,
        Blank
    }
}
