/*
 * Holds the options chosen for a leave reason report and converts them to and from a MsgDataMap.
 * Each option lives in a private field behind a plain property. SetDefaults resets the options,
 * turns on landscape pages and rebuilds a fixed list of four fonts. The constructor, Clear (after
 * the base reset) and MsgDecode (before reading anything) all call it. MsgEncode nests the base
 * encoding and adds one value per option, and MsgDecode reads the same keys back over the
 * defaults.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the LeaveReasonReport
    /// </summary>
    public class LeaveReasonReportDocument : SSReportDocument
    {
        /// <summary>
        /// These initializers hold the same values that SetDefaults assigns, and the constructor
        /// runs SetDefaults anyway, so any change to a default has to be made in SetDefaults.
        /// </summary>
        private bool _currentEmployeeOnly = true;
        private bool _useEmployeeFoundSet;
        private bool _pageBreakEmployees;
        /// <summary>
        /// Free text naming the sort column; nothing here checks it against a set of choices, so
        /// whatever string MsgDecode reads is kept as it is.
        /// </summary>
        private string _sortField = "Employee";
        private bool _showDepartment = true;
        private bool _showHireDate = true;
        private bool _showSSN = true;

        #region Properties

        /// <summary>
        /// Starts as true after construction, after Clear and at the start of MsgDecode.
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
        /// Page break employees
        /// </summary>
        public bool PageBreakEmployees
        {
            get => _pageBreakEmployees;
            set => _pageBreakEmployees = value;
        }

        /// <summary>
        /// What to sort the report data by
        /// </summary>
        public string SortField
        {
            get => _sortField;
            set => _sortField = value;
        }

        /// <summary>
        /// Show the department?
        /// </summary>
        public bool ShowDepartment
        {
            get => _showDepartment;
            set => _showDepartment = value;
        }

        /// <summary>
        /// Show the hire date?
        /// </summary>
        public bool ShowHireDate
        {
            get => _showHireDate;
            set => _showHireDate = value;
        }

        /// <summary>
        /// Show the social security number
        /// </summary>
        public bool ShowSSN
        {
            get => _showSSN;
            set => _showSSN = value;
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public LeaveReasonReportDocument()
        {
            SetDefaults();
        }

        /// <summary>
        /// Clear the document
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // Because SetDefaults runs after base.Clear, a cleared document ends with the
            // landscape setting and the font list assigned below, whatever the base reset did to
            // them.
            SetDefaults();
        }

        /// <summary>
        /// Set up the default values
        /// </summary>
        private void SetDefaults()
        {
            _currentEmployeeOnly = true;
            _useEmployeeFoundSet = false;
            _pageBreakEmployees = false;
            _sortField = "Employee";
            _showDepartment = true;
            _showHireDate = true;
            _showSSN = true;
            PageSettings.Landscape = true;

            // With a 10 pt default font, nt becomes a 12 pt bold copy, and tt copies nt but goes
            // back to 10 pt bold. The name font is therefore two points above body text, and the
            // total font is body size in bold.
            var st = StandardFonts.DefaultFont;
            var nt = new FontInfo(st);
            nt.PointSize += 2f;
            nt.Style = FontInfo.FontOptions.Bold;
            var tt = new FontInfo(nt) { PointSize = st.PointSize, Style = FontInfo.FontOptions.Bold };

            // The list is emptied first so that repeated calls from Clear and MsgDecode do not add
            // a second copy of each font. IDs 1 and 2 sit beside the standard body and column
            // heading IDs.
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
            // The base document's encoding is nested as one item, so its keys and this class's
            // option keys share a single map without mixing.
            val.PutItem("base", base.MsgEncode());
            val.PutValue("CurrentEmployeeOnly", _currentEmployeeOnly);
            val.PutValue("UseEmployeeFoundSet", _useEmployeeFoundSet);
            val.PutValue("PageBreakEmployees", _pageBreakEmployees);
            val.PutValue("SortField", _sortField);
            val.PutValue("ShowDepartment", _showDepartment);
            val.PutValue("ShowHireDate", _showHireDate);
            val.PutValue("ShowSSN", _showSSN);
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // Defaults are restored before reading, so any option whose key is absent from the map
            // keeps its default instead of a value left from earlier use. A non-map input still
            // throws after this reset.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                // Because this runs after SetDefaults, anything the base decode restores replaces
                // the page setting and fonts that were just set.
                base.MsgDecode(val.GetItem("Base"));
            }
            // Each key matches the one MsgEncode writes. The ref overloads write straight into the
            // backing fields rather than going through the properties.
            val.GetValue("CurrentEmployeeOnly", ref _currentEmployeeOnly);
            val.GetValue("UseEmployeeFoundSet", ref _useEmployeeFoundSet);
            val.GetValue("PageBreakEmployees", ref _pageBreakEmployees);
            val.GetValue("SortField", ref _sortField);
            val.GetValue("ShowDepartment", ref _showDepartment);
            val.GetValue("ShowHireDate", ref _showHireDate);
            val.GetValue("ShowSSN", ref _showSSN);
        }
    }
}
