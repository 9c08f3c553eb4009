/*
 * Holds a date range, a department and a sort string for the portal changes report and converts
 * them to and from a MsgDataMap. SetDefaults resets all three values and two fonts. The
 * constructor, Clear (after the base reset) and MsgDecode (before reading) all call it. The date
 * range is encoded as a nested object, while the two strings are plain values.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// PortalChangesReportDocument
    /// </summary>
    public class PortalChangesReportDocument : SSReportDocument
    {
        /// <summary>
        /// SetDefaults replaces this instance. A DateRange obtained from Dates before Clear or
        /// MsgDecode is therefore not the one the document holds afterwards.
        /// </summary>
        private DateRange _dates = new DateRange();
        private string _department = "";
        private string _sort = "";

        public DateRange Dates
        {
            get => _dates;
            set => _dates = value;
        }

        public string Department
        {
            get => _department;
            set => _department = value;
        }

        public string Sort
        {
            get => _sort;
            set => _sort = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PortalChangesReportDocument()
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
            _dates = new DateRange(StandardValues.DefaultDate, StandardValues.DefaultMaxDate);
            // Empty strings are the reset values for both Department and Sort.
            _department = "";
            _sort = "";
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            // The range is written as a nested object under Dates rather than as separate start
            // and end values.
            val.EncodeObject("Dates", _dates);
            val.PutValue("Department", _department);
            val.PutValue("Sort", _sort);
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // The reset comes first, so the decode below fills a fresh date range and missing
            // string keys leave empty strings.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                base.MsgDecode(val.GetItem("Base"));
            }
            // DecodeObject is handed the existing instance, not a ref, so it can only fill in the
            // DateRange that SetDefaults has just created.
            val.DecodeObject("Dates", _dates);
            val.GetValue("Department", ref _department);
            val.GetValue("Sort", ref _sort);
        }
    }
}
