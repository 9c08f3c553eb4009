/*
 * Keeps the options of a mailing notice report as auto-properties and moves them to and from a
 * MsgDataMap. SetDefaults empties all six header and footer slots, sets the left and top margins,
 * resets the options and leaves a single 12 pt body font. The constructor, Clear (after the base
 * reset) and MsgDecode (before reading) all call it. MsgEncode nests the base encoding and writes
 * one boolean per option. MsgDecode reads each one back, passing the property's freshly reset
 * value as the fallback.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the Mail Notice Report
    /// </summary>
    public class MailingNoticeReportDocument : SSReportDocument
    {
        /// <summary>
        /// Show the job classification
        /// </summary>
        public bool ShowJobClassification { get; set; } = true;

        /// <summary>
        /// Use the job classification from the assignment
        /// </summary>
        public bool UseAssignmentJobClassification { get; set; } = true;

        /// <summary>
        /// The initializers match the values SetDefaults assigns, which is what a new document
        /// actually starts with, since the constructor runs SetDefaults.
        /// </summary>
        public bool CurrentEmployeeOnly { get; set; } = false;

        public bool UseEmployeeFoundSet { get; set; } = false;

        public bool UsePositionFoundSet { get; set; } = true;

        public bool SortByJobClassification { get; set; } = true;

        public bool UseFoundSetPositionsOnly { get; set; } = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public MailingNoticeReportDocument()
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
            // clear all the header file
            Header.GetHeaderArray(HeaderColumn.Left).Clear();
            // Every left, center and right slot of both the header and the footer is emptied, so a
            // cleared or freshly decoded document starts with no header or footer text until the
            // base decode fills them.
            Header.GetHeaderArray(HeaderColumn.Center).Clear();
            Header.GetHeaderArray(HeaderColumn.Right).Clear();
            Footer.GetHeaderArray(HeaderColumn.Left).Clear();
            Footer.GetHeaderArray(HeaderColumn.Center).Clear();
            Footer.GetHeaderArray(HeaderColumn.Right).Clear();
            // Only the left and top margins are changed; right and bottom keep whatever value they
            // already had.
            PageSettings.Margins.Left = 125;
            PageSettings.Margins.Top = 250;
            CurrentEmployeeOnly = false;
            UseEmployeeFoundSet = false;
            UsePositionFoundSet = true;
            ShowJobClassification = true;
            UseAssignmentJobClassification = true;
            SortByJobClassification = true;
            UseFoundSetPositionsOnly = false;
            // The font list is refilled with just one body font: a copy of the default font with
            // its size forced to 12 pt, whatever the default size is.
            Fonts.Clear();

            var font = new FontInfo(StandardFonts.DefaultFont) { PointSize = 12f };
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Main Font", font));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.PutValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
            val.PutValue("UsePositionFoundSet", UsePositionFoundSet);
            val.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            val.PutValue("ShowJobClassification", ShowJobClassification);
            // The key here is UseAssignmentClassification, not the property name. MsgDecode reads
            // the same string, so the two must change together.
            val.PutValue("UseAssignmentClassification", UseAssignmentJobClassification);
            val.PutValue("SortByJobClassification", SortByJobClassification);
            val.PutValue("UseFoundSetPositionsOnly", UseFoundSetPositionsOnly);
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // Resetting before reading means an option missing from the map falls back to its
            // default rather than to a value left from earlier use.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                base.MsgDecode(val.GetItem("Base"));
            }
            // Each call receives the property's value just reset by SetDefaults as its second
            // argument, and the result is assigned back to that property.
            CurrentEmployeeOnly = val.GetValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
            UsePositionFoundSet = val.GetValue("UsePositionFoundSet", UsePositionFoundSet);
            UseEmployeeFoundSet = val.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            ShowJobClassification = val.GetValue("ShowJobClassification", ShowJobClassification);
            UseAssignmentJobClassification = val.GetValue("UseAssignmentClassification", UseAssignmentJobClassification);
            SortByJobClassification = val.GetValue("SortByJobClassification", SortByJobClassification);
            UseFoundSetPositionsOnly = val.GetValue("UseFoundSetPositionsOnly", UseFoundSetPositionsOnly);
        }
    }
}
