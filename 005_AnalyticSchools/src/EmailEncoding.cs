/*
 * Body format of an email: plain text, markup or HTML.
 */
namespace Analytic.Schools
{
    public enum EmailEncoding
    {
        PlainText,
        Markup,
        Html
    }
}
