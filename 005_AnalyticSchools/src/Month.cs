/*
 * Calendar months with None first, so January is 1 and December is 12.
 */
namespace Analytic.Schools
{
    public enum Month
    {
        None,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
