/*
 * Kinds of import file: text, Excel, PDF, other or none.
 */
namespace Analytic.Schools
{
    public enum ImportFileType
    {
        None,
        Text,
        Excel,
        Pdf,
        Other
    }
}
