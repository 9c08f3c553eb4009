/*
 * Date display patterns, named by the order and width of their parts.
 */
namespace Analytic.Schools
{
    public enum DateFormat
    {
        MM_DD_YY,
        M_D_YY,
        MM_DD_YYYY,
        MM_YY
    }
}
