/*
 * Holds the settings for a landscape salary detail report: two flags that choose position or
 * employee found sets, two flags about showing and masking SSN, and a four-entry font list. As in
 * the other documents, SetDefaults runs from the constructor, Clear and MsgDecode. The four flags
 * round-trip through a map that nests the base encoding under "base".
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SalaryDetailReportDocument : SSReportDocument
    {
        private bool _usePositionFoundSet;
        private bool _useEmployeeFoundSet;
        private bool _showSSN;
        private bool _maskSSN;

        public SalaryDetailReportDocument()
        {
            SetDefaults();
        }

        public bool UsePositionFoundSet
        {
            get { return _usePositionFoundSet; }
            set { _usePositionFoundSet = value; }
        }

        public bool UseEmployeeFoundSet
        {
            get { return _useEmployeeFoundSet; }
            set { _useEmployeeFoundSet = value; }
        }

        public bool ShowSSN
        {
            get { return _showSSN; }
            set { _showSSN = value; }
        }

        public bool MaskSSN
        {
            get { return _maskSSN; }
            set { _maskSSN = value; }
        }

        public override void Clear()
        {
            base.Clear();

            SetDefaults();
        }

        /// <summary>
        /// Clears all four flags and replaces the font list with Body (0), Name (1), Total (2) and
        /// Column Heading (1000). This overwrites the two fonts the base class sets up.
        /// </summary>
        private void SetDefaults()
        {
            _usePositionFoundSet = false;
            _useEmployeeFoundSet = false;
            _showSSN = false;
            _maskSSN = false;

            PageSettings.Landscape = true;

            // StandardFonts.DefaultFont builds a new FontInfo on every read, so changing the
            // copies made below does not alter later defaults.
            FontInfo? basefont = StandardFonts.DefaultFont;

            // The name font is the default font with bold and italic style.
            FontInfo? nameFont = new FontInfo(basefont);
            nameFont.Style = FontInfo.FontOptions.Bold | FontInfo.FontOptions.Italic;

            // The total font starts as a copy of the name font, takes the base font's point size,
            // and has its style cut back to bold only.
            FontInfo? totalFont = new FontInfo(nameFont);
            totalFont.PointSize = basefont.PointSize;
            totalFont.Style = FontInfo.FontOptions.Bold;

            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(1, "Name Font", nameFont));
            Fonts.Add(new FontInfo(2, "Total Font", totalFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));

        }

        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("base", base.MsgEncode());

            map.PutValue("UsePositionFoundSet", _usePositionFoundSet);
            map.PutValue("UseEmployeeFoundSet", _useEmployeeFoundSet);
            map.PutValue("ShowSSN", _showSSN);
            map.PutValue("MaskSSN", _maskSSN);
            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            // Defaults are applied before the map is read, so every flag starts out false.
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            map.GetValue("UsePositionFoundSet", ref _usePositionFoundSet);
            map.GetValue("UseEmployeeFoundSet", ref _useEmployeeFoundSet);
            map.GetValue("ShowSSN", ref _showSSN);
            map.GetValue("MaskSSN", ref _maskSSN);
        }
    }
}
