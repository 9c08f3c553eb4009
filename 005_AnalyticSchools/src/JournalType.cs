/*
 * Kind of journal: budget, actual, FTE, encumbrance or none.
 */
namespace Analytic.Schools
{
    public enum JournalType
    {
        None,
        Budget,
        Actual,
        Fte,
        Encumbrance
    }
}
