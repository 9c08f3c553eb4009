/*
 * Supplies the standard Calibri fonts and the two fixed font IDs that the report documents use.
 * Each font property builds a new FontInfo on every read, so a caller can change what it gets
 * without affecting later reads.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class StandardFonts
    {
        public static FontInfo DefaultFont => new FontInfo("Calibri", 8, 0);
        public static FontInfo ColumnHeading => new FontInfo("Calibri", 8, FontInfo.FontOptions.Bold);
        public static FontInfo PageHeading => new FontInfo("Calibri", 12, FontInfo.FontOptions.Bold | FontInfo.FontOptions.Italic);
    }

    /// <summary>
    /// Body is ID 0 and Column Heading is ID 1000. The documents number their other fonts 1 to 3.
    /// </summary>
    public static class StandardFontIDs
    {
        public static int Body
        {
            get { return 0; }
        }

        public static int ColumnHeading
        {
            get { return 1000; }
        }
    }
}
