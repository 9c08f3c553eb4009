/*
 * Kinds of page tree nodes, from Home down to Paragraph.
 */
namespace Analytic.Schools
{
    public enum PageNodeType
    {
        None,
        Home,
        Section,
        SubSection,
        Topic,
        SubTopic,
        Page,
        Paragraph
    }
}
