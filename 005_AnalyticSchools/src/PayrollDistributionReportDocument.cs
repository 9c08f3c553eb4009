/*
 * Holds the options of a payroll distribution report, including two optional byte arrays of stored
 * finds, and converts them to and from a MsgDataMap. SetDefaults clears every option to false or
 * null, sets landscape pages and rebuilds four fonts. The constructor, Clear (after the base
 * reset) and MsgDecode (before reading) all call it. MsgEncode writes a null array as an empty
 * binary item, and MsgDecode turns an empty or missing item back into null. A null array therefore
 * survives a round trip, and an empty array comes back as null.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the Payroll Distribution Report
    /// </summary>
    public class PayrollDistributionReportDocument : SSReportDocument
    {
        public bool TotalByAssignment { get; set; }

        public bool SeparateVacationHours { get; set; }

        public bool UsePositionFoundSet { get; set; }

        public bool UseEmployeeFoundSet { get; set; }

        public bool ShowSSN { get; set; }

        public bool MaskSSN { get; set; }

        public bool UseStoredFinds { get; set; }

        /// <summary>
        /// Null when nothing is stored. MsgDecode never leaves an empty array in this property or
        /// in StoredPosnFind; it stores either null or an array with at least one byte.
        /// </summary>
        public byte[] StoredEmpFind { get; set; }

        public byte[] StoredPosnFind { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PayrollDistributionReportDocument()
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
            UsePositionFoundSet = false;
            UseEmployeeFoundSet = false;
            ShowSSN = false;
            MaskSSN = false;
            TotalByAssignment = false;
            SeparateVacationHours = false;
            UseStoredFinds = false;
            StoredEmpFind = null;
            StoredPosnFind = null;
            // Landscape is set on every reset, so a decoded document is landscape unless the base
            // decode changes it.
            PageSettings.Landscape = true;

            var st = StandardFonts.DefaultFont;
            // nt is the default font in bold italic at the default size. tt copies nt and keeps
            // only bold at the default size. With a 10 pt default, the name font is 10 pt bold
            // italic and the total font is 10 pt bold.
            var nt = new FontInfo(st) { Style = FontInfo.FontOptions.Italic | FontInfo.FontOptions.Bold };
            var tt = new FontInfo(nt) { PointSize = st.PointSize, Style = FontInfo.FontOptions.Bold };

            // Emptying first keeps repeated resets from adding duplicate font entries.
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(1, "Name Font", nt));
            Fonts.Add(new FontInfo(2, "Total Font", tt));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.PutValue("TotalByAssignment", TotalByAssignment);
            val.PutValue("SeparateVacationHours", SeparateVacationHours);
            val.PutValue("UsePositionFoundSet", UsePositionFoundSet);
            val.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            val.PutValue("ShowSSN", ShowSSN);
            val.PutValue("MaskSSN", MaskSSN);
            val.PutValue("UseStoredFinds", UseStoredFinds);
            // A null array is written as an empty one, so both binary items are always present in
            // the map; MsgDecode maps the empty array back to null.
            val.PutItem("StoredEmployeeFind", new MsgDataBinary { Data = StoredEmpFind ?? new byte[0] });
            val.PutItem("StoredPositionFind", new MsgDataBinary { Data = StoredPosnFind ?? new byte[0] });
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // Resetting first means any flag absent from the map stays false and both stored finds
            // start as null.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                base.MsgDecode(val.GetItem("Base"));
            }
            // Each flag falls back to the false value SetDefaults just gave it.
            TotalByAssignment = val.GetValue("TotalByAssignment", TotalByAssignment);
            SeparateVacationHours = val.GetValue("SeparateVacationHours", SeparateVacationHours);
            UsePositionFoundSet = val.GetValue("UsePositionFoundSet", UsePositionFoundSet);
            UseEmployeeFoundSet = val.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            ShowSSN = val.GetValue("ShowSSN", ShowSSN);
            MaskSSN = val.GetValue("MaskSSN", MaskSSN);
            UseStoredFinds = val.GetValue("UseStoredFinds", UseStoredFinds);
            // A missing item, an item with null data and an empty array all leave StoredEmpFind
            // null. Only a non-empty array is kept, and it is the same array object the binary
            // item holds.
            var bin = val.GetBinary("StoredEmployeeFind");
            if (bin != null)
            {
                if (bin.Data == null || bin.Data.Length == 0)
                {
                    StoredEmpFind = null;
                }
                else
                {
                    StoredEmpFind = bin.Data;
                }
            }
            else
            {
                StoredEmpFind = null;
            }
            // The position find is handled exactly like the employee find above: only a non-empty
            // array is kept, otherwise StoredPosnFind is null.
            var pos = val.GetBinary("StoredPositionFind");
            if (pos != null)
            {
                if (pos.Data == null || pos.Data.Length == 0)
                {
                    StoredPosnFind = null;
                }
                else
                {
                    StoredPosnFind = pos.Data;
                }
            }
            else
            {
                StoredPosnFind = null;
            }
        }
    }
}
