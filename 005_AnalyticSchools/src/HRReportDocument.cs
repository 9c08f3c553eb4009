/*
 * Holds the settings of an HR report on top of SSReportDocument: found-set and job filter flags,
 * two stored find byte arrays, opaque encoded options, section breaks and an ordered list of
 * HRColumn entries. MsgEncode writes all of these into one MsgDataMap, with the base report nested
 * under "base" and the columns as an array of each column's own map. MsgDecode reverses this after
 * SetDefaults. SetDefaults is shared by the constructor, Clear and MsgDecode, and it empties
 * SectionBreakData and Columns in place rather than replacing them.
 */
namespace Analytic.Schools {
	using System.Collections.Generic;
	using System.Data;
	using System.Reflection;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// HRReportDocument
	/////////////////////////////////////////////////////////////////////////////
	public class HRReportDocument: SSReportDocument {
		/////////////////////////////////////////////////////////////////////
		// Constructor, Destructor
		/////////////////////////////////////////////////////////////////////
		public HRReportDocument() {
			SetDefaults();
		}

		/////////////////////////////////////////////////////////////////////
		// Public Methods
		/////////////////////////////////////////////////////////////////////
		public override void Clear() {
			// SetDefaults runs after base.Clear, so its landscape page setting and two-font list
			// are what remain after a clear.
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
			data.PutValue( "UsePositionFoundSet", UsePositionFoundSet);
			data.PutValue( "UseEmployeeFoundSet", UseEmployeeFoundSet);
			data.PutValue( "UseAllPositionsOfEmps", UseAllPositionsOfEmps);
			data.PutValue("UseCurrentAssignment", UseCurrentAssignment);
			data.PutValue("ShowActiveJobsOnly", ShowActiveJobsOnly);
			data.PutValue("ShowAssignedJobsOnly", ShowAssignedJobsOnly);
			data.PutValue("ShowPrimaryJobsOnly", ShowPrimaryJobsOnly);
			data.PutValue("UseStoredFinds", UseStoredFinds);

			// A null find is written as an empty byte array; MsgDecode turns an empty array back
			// into null, so null comes back as null.
			MsgDataBinary finddata = new MsgDataBinary {
				Data = StoredEmpFind == null ? new byte[0] : StoredEmpFind };
			data.PutItem( "StoredEmployeeFind", finddata);

			finddata = new MsgDataBinary {
				Data = StoredPosnFind == null ? new byte[0] : StoredPosnFind };
			data.PutItem( "StoredPositionFind", finddata);


			// The key is left out when there are no options, and MsgDecode then leaves
			// EncodedOptions at the null that SetDefaults gave it.
			if( EncodedOptions != null) {
				data.PutItem( "EncodedOptions", EncodedOptions);
			}

			// Sections and breaks
			data.EncodeObject( "Breaks", SectionBreakData);

			// Staff1 Special
			MsgDataArray columnArray = new MsgDataArray();
			// Columns are written in list order, and MsgDecode appends them back in that same
			// order.
			foreach( HRColumn column in Columns) {
				columnArray.AddItem( column.MsgEncode());
			}
			data.PutItem( "ColumnArray", columnArray);
			return data;
		}

		/// <summary>
		/// Only SetDefaults runs here, not base.Clear, so inherited state other than
		/// PageSettings.Landscape and Fonts is changed only by base.MsgDecode, and only when a base
		/// entry exists.
		/// </summary>
		public override void MsgDecode(MsgData data) {
			// Initialize the HRReportDocument
			SetDefaults();

			// Cast the data into a MsgDataMap, hopefully successfully
			MsgDataMap mapping = data as MsgDataMap;

			// If the cast failed, throw an exception
			if(mapping == null) {
				throw new MsgDataTypeException( this.GetType().Name);
			}

			//*** Members of ReportDocument ***

			// Decode portion of report that is part of the ReportDocument
			if( mapping.ContainsKey( "base")) {
				base.MsgDecode(mapping.GetItem("Base"));
			}

			//*** Members of HRReportDocument ***

			// Decode any members of the report that are unique to the HRReportDocument
			// If the setting does not exist in the MsgDataMap, then default to false
			this.UsePositionFoundSet = mapping.GetValue( "UsePositionFoundSet", false);
			this.UseEmployeeFoundSet = mapping.GetValue( "UseEmployeeFoundSet", false);
			this.UseAllPositionsOfEmps = mapping.GetValue( "UseAllPositionsOfEmps", false);
			this.UseCurrentAssignment = mapping.GetValue("UseCurrentAssignment", false);
			this.ShowActiveJobsOnly = mapping.GetValue("ShowActiveJobsOnly", false);
			this.ShowAssignedJobsOnly = mapping.GetValue("ShowAssignedJobsOnly", false);
			this.ShowPrimaryJobsOnly = mapping.GetValue("ShowPrimaryJobsOnly", false);
			this.UseStoredFinds = mapping.GetValue("UseStoredFinds", false);

			MsgDataBinary binEmp = mapping.GetBinary("StoredEmployeeFind");
			if( binEmp != null) {
				// Empty data becomes null, a null Data stays null, and any other array is used as
				// it is.
				this.StoredEmpFind = binEmp.Data != null && binEmp.Data.Length == 0 ? null : binEmp.Data;
			} else {
				this.StoredEmpFind = null;
			}

			MsgDataBinary binPosn = mapping.GetBinary("StoredPositionFind");
			if( binPosn != null) {
				this.StoredPosnFind = binPosn.Data != null && binPosn.Data.Length == 0 ? null : binPosn.Data;
			} else {
				this.StoredPosnFind = null;
			}

			if( mapping.ContainsKey( "EncodedOptions")) {
				this.EncodedOptions = mapping.GetItem( "EncodedOptions");
			}

			// Sections and breaks
			mapping.DecodeObject( "Breaks", SectionBreakData);

			// Staff1 Special
			MsgDataArray columnArray = mapping.GetArray( "ColumnArray");
			// A missing column array leaves Columns empty. Each entry gets a fresh HRColumn, whose
			// own MsgDecode throws MsgDataTypeException for an item that is not a map.
			if (columnArray != null) {
				foreach( MsgData item in columnArray) {
					HRColumn column = new HRColumn();
					column.MsgDecode( item);
					this.Columns.Add( column);
				}
			}

		}

		/////////////////////////////////////////////////////////////////////
		// Public Accessors, Mutators
		/////////////////////////////////////////////////////////////////////
		public bool UsePositionFoundSet { get; set; }
		public bool UseEmployeeFoundSet { get; set; }
		public bool UseAllPositionsOfEmps { get; set; }
		public bool UseCurrentAssignment { get; set; }
		public bool ShowActiveJobsOnly { get; set; }
		public bool ShowAssignedJobsOnly { get; set; }
		public bool ShowPrimaryJobsOnly { get; set; }
		public MsgData EncodedOptions { get; set; }
		public bool UseStoredFinds { get; set; }
		public byte[] StoredEmpFind { get; set; }
		public byte[] StoredPosnFind { get; set; }
		public SectionBreakData SectionBreakData { get; set; } = new SectionBreakData();
		public List<HRColumn> Columns { get; set; } = new List<HRColumn>();

		/////////////////////////////////////////////////////////////////////
		// Defaults
		/////////////////////////////////////////////////////////////////////
		public virtual void SetDefaults() {
			PageSettings.Landscape = true;

			this.UsePositionFoundSet = false;
			this.UseEmployeeFoundSet = false;
			this.UseAllPositionsOfEmps = false;

			this.UseCurrentAssignment = false;
			this.ShowActiveJobsOnly = false;
			this.ShowAssignedJobsOnly = false;
			this.ShowPrimaryJobsOnly = false;

			this.UseStoredFinds = false;
			this.StoredEmpFind = null;
			this.StoredPosnFind = null;

			// Clearing these in place keeps the same SectionBreakData and list objects, so
			// references held elsewhere see the reset.
			this.SectionBreakData.Clear();
			this.Columns.Clear();
			this.EncodedOptions = null;

			this.Fonts.Clear();
			this.Fonts.Add( new FontInfo( StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
			this.Fonts.Add( new FontInfo( StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));

		}

	}
}
