/*
 * Stores the three options of a leave summary report and moves them to and from a MsgDataMap.
 * SetDefaults resets the options, removes page borders and rebuilds four fonts. The constructor,
 * Clear (after the base reset) and MsgDecode (before reading) all call it. MsgEncode nests the
 * base encoding under its own entry and adds one boolean per option. MsgDecode reads those keys
 * back over the defaults.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the LeaveSummaryReport
    /// </summary>
    public class LeaveSummaryReportDocument : SSReportDocument
    {
        private bool _currentEmployeeOnly = true;
        private bool _useEmployeeFoundSet;
        /// <summary>
        /// The initializer says true, but the constructor's call to SetDefaults assigns false, so a
        /// new document starts with false.
        /// </summary>
        private bool _sortByDepartments = true;

        #region Properties

        /// <summary>
        /// Only print the information for the current employee?
        /// </summary>
        public bool CurrentEmployeeOnly
        {
            get => _currentEmployeeOnly;
            set => _currentEmployeeOnly = value;
        }

        /// <summary>
        /// Use the current employee selection
        /// </summary>
        public bool UseEmployeeFoundSet
        {
            get => _useEmployeeFoundSet;
            set => _useEmployeeFoundSet = value;
        }

        /// <summary>
        /// Sort the data by departments?
        /// </summary>
        public bool SortByDepartments
        {
            get => _sortByDepartments;
            set => _sortByDepartments = value;
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public LeaveSummaryReportDocument()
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
            _currentEmployeeOnly = true;
            _useEmployeeFoundSet = false;
            _sortByDepartments = false;
            // Borders are switched off on every reset, including a decode, unless the base decode
            // later restores them.
            PageBorders = PageBorders.None;

            // With a 10 pt default font, nt is 12 pt bold. tt copies nt and sets its size to one
            // point above the default, giving an 11 pt bold section title font.
            var st = StandardFonts.DefaultFont;
            var nt = new FontInfo(st);
            nt.PointSize += 2f;
            nt.Style = FontInfo.FontOptions.Bold;
            var tt = new FontInfo(nt) { PointSize = st.PointSize + 1f, Style = FontInfo.FontOptions.Bold };

            // Emptying the list first keeps repeated resets from adding duplicate font entries.
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(1, "Name Font", nt));
            Fonts.Add(new FontInfo(2, "Section Title Font", tt));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.PutValue("CurrentEmployeeOnly", _currentEmployeeOnly);
            val.PutValue("UseEmployeeFoundSet", _useEmployeeFoundSet);
            val.PutValue("SortByDepartments", _sortByDepartments);
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // Resetting first means a key missing from the map leaves that option at its default,
            // not at its previous value.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                // This runs after SetDefaults, so base settings decoded here override the page
                // borders and fonts just assigned.
                base.MsgDecode(val.GetItem("Base"));
            }
            // The keys must match the strings MsgEncode writes, or the value silently stays at its
            // default.
            val.GetValue("CurrentEmployeeOnly", ref _currentEmployeeOnly);
            val.GetValue("UseEmployeeFoundSet", ref _useEmployeeFoundSet);
            val.GetValue("SortByDepartments", ref _sortByDepartments);
        }
    }
}
