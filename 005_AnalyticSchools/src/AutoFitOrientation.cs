/*
 * Tells which axes something fits itself to: both, X, Y or none.
 */
namespace Analytic.Schools
{
    public enum AutoFitOrientation
    {
        None,
        Both,
        X,
        Y
    }
}
