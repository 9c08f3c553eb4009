/*
 * Holds the options of a leave category report on top of SSReportDocument and converts them to and
 * from a MsgDataMap. The base report is nested under "base", and each option is stored under a key
 * matching its property name. The constructor, Clear and MsgDecode all go through SetDefaults,
 * which resets the options, forces landscape pages and rebuilds the two-entry font list. The
 * public properties read and write the private fields directly, and MsgDecode fills those fields
 * by reference.
 */
namespace Analytic.Schools {
	using System.Reflection;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// LeaveCategoryReportDocument
	//
	/////////////////////////////////////////////////////////////////////////////
	public class LeaveCategoryReportDocument: SSReportDocument {
		/////////////////////////////////////////////////////////////////////
		// Constructor, Destructor
		/////////////////////////////////////////////////////////////////////
		public LeaveCategoryReportDocument() {
			SetDefaults();
		}

		/////////////////////////////////////////////////////////////////////
		// Public Methods
		/////////////////////////////////////////////////////////////////////
		public override void Clear() {
			// SetDefaults runs after base.Clear, so landscape pages and the two fonts are what
			// remain after a clear.
			base.Clear();

			SetDefaults();
		}
		
		[ObfuscationAttribute(Exclude = true)]
		public override MsgData MsgEncode() {
			// Create a storage device to hold all the values
			MsgDataMap data = new MsgDataMap();

			// Encode basic report stuff
			data.PutItem( "base", base.MsgEncode());

			// Populate the MsgDataMap with particular data from this type of report
			data.PutValue( "CurrentEmployeeOnly", this._currentEmployeeOnly);
			data.PutValue( "UseEmployeeFoundSet", this._useEmployeeFoundSet);
			data.PutValue( "PageBreakEmployees", this._pageBreakEmployees);
			data.PutValue( "SortField", this._sortField);
			data.PutValue( "ShowDepartment", this._showDepartment);
			data.PutValue( "ShowHireDate", this._showHireDate);
			data.PutValue( "ShowSSN", this._showSSN);

			return data;
	   }

		/// <summary>
		/// Only SetDefaults runs before decoding, not base.Clear, so inherited state other than
		/// PageSettings.Landscape and Fonts is changed only by base.MsgDecode, and only when a base
		/// entry exists.
		/// </summary>
		public override void MsgDecode(MsgData data) {
			// Initialize the LeaveCategoryReportDocument
			SetDefaults();

			// Cast the data into a MsgDataMap, hopefully successfully
			MsgDataMap mapping = data as MsgDataMap;

			// If the cast failed, throw an exception
			if(mapping == null) {
				throw new MsgDataTypeException( this.GetType().Name);
			}

			// Decode portion of report that is part of the ReportDocument
			if( mapping.ContainsKey( "base")) {
				base.MsgDecode(mapping.GetItem("Base"));
			}

			// Decode any members of the report that are unique to the LeaveCategoryReportDocument
			mapping.GetValue( "CurrentEmployeeOnly", ref this._currentEmployeeOnly);
			mapping.GetValue( "UseEmployeeFoundSet", ref this._useEmployeeFoundSet);
			mapping.GetValue( "PageBreakEmployees", ref this._pageBreakEmployees);
			mapping.GetValue( "SortField", ref this._sortField);
			mapping.GetValue( "ShowDepartment", ref this._showDepartment);
			mapping.GetValue( "ShowHireDate", ref this._showHireDate);
			mapping.GetValue( "ShowSSN", ref this._showSSN);
		}

		/////////////////////////////////////////////////////////////////////
		// Public Accessors, Mutators
		/////////////////////////////////////////////////////////////////////
		public bool CurrentEmployeeOnly { get { return this._currentEmployeeOnly; } set { this._currentEmployeeOnly = value; } }
		public bool UseEmployeeFoundSet { get { return this._useEmployeeFoundSet; } set { this._useEmployeeFoundSet = value; } }
		public bool PageBreakEmployees { get { return this._pageBreakEmployees; } set { this._pageBreakEmployees = value; } }
		/// <summary>
		/// SortField is a free string with the default "Employee"; nothing here checks its value.
		/// </summary>
		public string SortField { get { return this._sortField; } set { this._sortField = value; } }
		public bool ShowDepartment { get { return this._showDepartment; } set { this._showDepartment = value; } }
		public bool ShowHireDate { get { return this._showHireDate; } set { this._showHireDate = value; } }
		public bool ShowSSN { get { return this._showSSN; } set { this._showSSN = value; } }

		/////////////////////////////////////////////////////////////////////
		// Private Methods
		/////////////////////////////////////////////////////////////////////
		private void SetDefaults() {
			// The defaults are current employees only, no found set, no page breaks, sorting by
			// "Employee", and department, hire date and SSN all shown.
			this._currentEmployeeOnly = true;
			this._useEmployeeFoundSet = false;
			this._pageBreakEmployees = false;
			this._sortField = "Employee";
			this._showDepartment = true;
			this._showHireDate = true;
			this._showSSN = true;

			this.PageSettings.Landscape = true;

			// Fonts is rebuilt from empty, so repeated calls do not add duplicate entries.
			this.Fonts.Clear();
			this.Fonts.Add( new FontInfo( StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
			this.Fonts.Add( new FontInfo( StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
		}

		/////////////////////////////////////////////////////////////////////
		// Private Vars
		/////////////////////////////////////////////////////////////////////
		private bool _currentEmployeeOnly = true;
		private bool _useEmployeeFoundSet = false;
		private bool _pageBreakEmployees = false;
		private string _sortField = "Employee";
		private bool _showDepartment = true;
		private bool _showHireDate = true;
		private bool _showSSN = true;
	}
}
