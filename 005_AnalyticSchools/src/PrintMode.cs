/*
 * Output modes for a report run; the report window's Run passes PRINT_PDF.
 */
namespace Analytic.Schools
{
    public enum PrintMode
    {
        PRINT_PDF,
        PRINT_BROWSER,
        PRINT_ADB,
        PRINT_EXCEL,
        PRINT_TEXTFILE,
        PRINT_GRID
    }
}
