/*
 * Base class for the school report documents. It adds a page-border choice, a gray-bar flag and an
 * integer ID to ReportDocument, and sets up a standard header, footer and font list. SetDefaults
 * runs on construction, on Clear and before decoding. Encoding nests the base map under "base" and
 * adds the two display settings.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SSReportDocument : ReportDocument
    {
        public SSReportDocument()
        {
            SetDefaults();
        }

        public PageBorders PageBorders { get; set; } = PageBorders.All;
        public bool ShowGrayBars { get; set; } = false;

        /// <summary>
        /// SetDefaults resets this to 0, and it is not written by MsgEncode.
        /// </summary>
        public int ID { get; set; }

        public override void Clear()
        {
            base.Clear();

            SetDefaults();
        }

        /// <summary>
        /// Puts a bold 9-point Calibri title item in the header center, date and time at the footer
        /// left, and the page number at the footer right. The two standard fonts are added only
        /// when the font list is empty, so fonts already present are kept.
        /// </summary>
        private void SetDefaults()
        {
            ID = 0;
            PageBorders = PageBorders.All;
            ShowGrayBars = false;

            Header.SetHeaderItem(HeaderColumn.Center, 0, "&[TITLE]", new FontInfo("Calibri", 9, FontInfo.FontOptions.Bold));
            Footer.SetHeaderItem(HeaderColumn.Left, 0, "&[DATE] &[TIME]", StandardFonts.DefaultFont);
            Footer.SetHeaderItem(HeaderColumn.Right, 0, "Page &[PAGE]", StandardFonts.DefaultFont);

            if (Fonts.Count == 0)
            {
                Fonts.Clear();
                Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
                Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
            }
        }

        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("base", base.MsgEncode());

            // Stored as the enum's integer value. MsgDecode casts it back.
            map.PutValue("PageBorders", (int)PageBorders);
            map.PutValue("ShowGrayBars", ShowGrayBars);

            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            // Defaults are set first, so a display setting whose key is absent keeps its default.
            // Each of the two keys is read only when it is present.
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("Base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            if (map.ContainsKey("PageBorders"))
            {
                PageBorders = (PageBorders)map.GetInt32("PageBorders");
            }

            if (map.ContainsKey("ShowGrayBars"))
            {
                ShowGrayBars = map.GetBoolean("ShowGrayBars");
            }
        }
    }
}
