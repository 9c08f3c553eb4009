/*
 * Horizontal slot of a header part: left, center or right.
 */
namespace Analytic.Schools
{
    public enum HeaderColumn
    {
        Left,
        Center,
        Right
    }
}
