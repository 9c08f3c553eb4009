/*
 * A fixed list of font family names that report settings may choose from, kept in one public
 * static array.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class SupportedReportFonts
    {
        /// <summary>
        /// Entries are full family names, including weight words such as Light or Semibold, in
        /// mostly alphabetical order.
        /// </summary>
        public static readonly string[] Fonts = {
                "Arial",
                "Arial Black",
                "Calibri",
                "Calibri Light",
                "Consolas",
                "Courier New",
                "Franklin Gothic Medium",
                "Georgia",
                "Impact",
                "Lucida Console",
                "Lucida Sans Unicode",
                "Malgun Gothic",
                "Malgun Gothic Semilight",
                "Microsoft Sans Serif",
                "Palatino Linotype",
                "Segoe UI",
                "Segoe UI Black",
                "Segoe UI Light",
                "Segoe UI Semibold",
                "Segoe UI Semilight",
                "Segoe UI",
                "Tahoma",
                "Times New Roman",
                "Verdana"
            };
    }
}
