/*
 * Eight section break kinds; None comes first and is the default value.
 */
namespace Analytic.Schools
{
    public enum SectionBreakType
    {
        None,
        Line,
        Page,
        HidePage,
        Section,
        Sort,
        Total,
        Files
    }
}
