/*
 * Where to move a date: first of year, first of month, or not at all.
 */
namespace Analytic.Schools
{
    public enum MoveDateOption
    {
        None,
        FirstOfYear,
        FirstOfMonth
    }
}
