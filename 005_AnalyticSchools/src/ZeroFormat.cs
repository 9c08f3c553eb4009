/*
 * Three zero formats, Zero, Dash and Blank; Zero is the default value.
 */
namespace Analytic.Schools
{
    public enum ZeroFormat
    {
        Zero,
        Dash,
        Blank
    }
}
