/*
 * Holds the options of a leave detail report on top of SSReportDocument and converts its four
 * flags to and from a MsgDataMap, with the base report nested under "base". SetDefaults is used by
 * the constructor, Clear and MsgDecode. It resets the flags and builds a four-entry font list:
 * body, a larger bold name font, a bold total font at body size and the column heading font.
 */
namespace Analytic.Schools {
	using System.Reflection;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// LeaveDetailReportDocument
	//
	/////////////////////////////////////////////////////////////////////////////
	public class LeaveDetailReportDocument: SSReportDocument {
		/////////////////////////////////////////////////////////////////////
		// Constructor, Destructor
		/////////////////////////////////////////////////////////////////////
		public LeaveDetailReportDocument() {
			SetDefaults();
		}

		/////////////////////////////////////////////////////////////////////
		// Public Methods
		/////////////////////////////////////////////////////////////////////
		public override void Clear() {
			// SetDefaults runs after base.Clear, so landscape pages and the four fonts are the
			// values left after a clear.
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
			// The four flags are written under the same keys MsgDecode reads, so a round trip
			// restores them.
			data.PutValue( "UseEmployeeFoundSet", this._useEmployeeFoundSet);
			data.PutValue( "SortByDepartments", this._sortByDepartments);
			data.PutValue( "PageBreakEmployees", this._pageBreakEmployees);

			return data;
	   }

		/// <summary>
		/// Only SetDefaults runs before decoding, not base.Clear, so inherited state other than
		/// Fonts is changed only by base.MsgDecode, and only when a base entry exists.
		/// </summary>
		public override void MsgDecode(MsgData data) {
			// Initialize the LeaveDetailReportDocument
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

			// Decode any members of the report that are unique to the LeaveDetailReportDocument
			mapping.GetValue( "CurrentEmployeeOnly", ref this._currentEmployeeOnly);
			mapping.GetValue( "UseEmployeeFoundSet", ref this._useEmployeeFoundSet);
			mapping.GetValue( "SortByDepartments", ref this._sortByDepartments);
			mapping.GetValue( "PageBreakEmployees", ref this._pageBreakEmployees);
		}

		/////////////////////////////////////////////////////////////////////
		// Public Accessors, Mutators
		/////////////////////////////////////////////////////////////////////
		public bool CurrentEmployeeOnly { get { return this._currentEmployeeOnly; } set { this._currentEmployeeOnly = value; } }
		public bool UseEmployeeFoundSet { get { return this._useEmployeeFoundSet; } set { this._useEmployeeFoundSet = value; } }
		public bool SortByDepartments { get { return this._sortByDepartments; } set { this._sortByDepartments = value; } }
		public bool PageBreakEmployees { get { return this._pageBreakEmployees; } set { this._pageBreakEmployees = value; } }

		/////////////////////////////////////////////////////////////////////
		// Private Methods
		/////////////////////////////////////////////////////////////////////
		private void SetDefaults() {
			this._currentEmployeeOnly = true;
			this._useEmployeeFoundSet = false;
			// SetDefaults sets this to false, so the initializer value of true never shows,
			// because the constructor runs SetDefaults.
			this._sortByDepartments = false;
			this._pageBreakEmployees = false;

			// Sizes are derived from the default body font. If it were 10 point, the name font
			// would be 12 point bold, and the total font would be 10 point bold, copied from the
			// name font and then set back to the body size.
			FontInfo standardFont = StandardFonts.DefaultFont;
			FontInfo nameFont = new FontInfo(standardFont);
			nameFont.PointSize += 2;
			nameFont.Style = FontInfo.FontOptions.Bold;
			FontInfo totalFont = new FontInfo(nameFont);
			totalFont.PointSize = standardFont.PointSize;
			totalFont.Style = FontInfo.FontOptions.Bold;

			// Name and total fonts are registered under IDs 1 and 2, between the body and column
			// heading fonts. Clearing first keeps repeated calls from adding duplicates.
			this.Fonts.Clear();
			this.Fonts.Add( new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
			this.Fonts.Add( new FontInfo(1, "Name Font", nameFont));
			this.Fonts.Add( new FontInfo(2, "Total Font", totalFont));
			this.Fonts.Add( new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
		}

		/////////////////////////////////////////////////////////////////////
		// Private Vars
		/////////////////////////////////////////////////////////////////////
		private bool _currentEmployeeOnly = true;
		private bool _useEmployeeFoundSet;
		private bool _sortByDepartments = true;
		private bool _pageBreakEmployees;
	}
}
