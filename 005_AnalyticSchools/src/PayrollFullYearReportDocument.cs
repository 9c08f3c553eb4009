/*
 * Builds the font list for the full-year payroll report. The class has no options of its own, so
 * it overrides only construction and Clear, and each of them rebuilds five fonts through
 * SetDefaults.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the PayrollFullYearReportDocument
    /// </summary>
    public class PayrollFullYearReportDocument : SSReportDocument
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PayrollFullYearReportDocument()
        {
            SetDefaults();
        }

        /// <summary>
        /// Clear the document
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }

        /// <summary>
        /// Set up the default values
        /// </summary>
        private void SetDefaults()
        {
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            // Sizes come from the default font and are cut to whole points by the int cast. With a
            // 9.5 pt default, the employee title is 10 pt bold italic, the section title 9 pt bold
            // and the section description 8 pt underlined.
            Fonts.Add(new FontInfo(3, "Employee Title Font", StandardFonts.DefaultFont.Typeface, (float)(int)(StandardFonts.DefaultFont.PointSize + 1f), FontInfo.FontOptions.Bold | FontInfo.FontOptions.Italic));
            Fonts.Add(new FontInfo(1, "Section Title Font", StandardFonts.DefaultFont.Typeface, (float)(int)StandardFonts.DefaultFont.PointSize, FontInfo.FontOptions.Bold));
            Fonts.Add(new FontInfo(2, "Section Description Font", StandardFonts.DefaultFont.Typeface, (float)(int)(StandardFonts.DefaultFont.PointSize - 1f), FontInfo.FontOptions.Underline));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }
    }
}
