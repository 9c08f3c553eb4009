/*
 * Describes one HR report column and converts it to and from a MsgDataMap keyed by property name,
 * with the base ReportColumn part nested under "Base". Clear resets the base part and then this
 * class's fields, and MsgDecode starts from that cleared state, so any key missing from the map
 * leaves the default from SetDefaults. The SQL data type travels as a short lowercase word rather
 * than the enum name. The custom field group is written as its enum name but read back by its
 * first three letters.
 */
namespace Analytic.Schools {
	using System;
	using System.Data;
	using System.Reflection;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// HRColumn
	/////////////////////////////////////////////////////////////////////////////
	public class HRColumn: ReportColumn {
		/////////////////////////////////////////////////////////////////////
		// Constructor, Destructor
		/////////////////////////////////////////////////////////////////////
		public HRColumn() {
		}

		/////////////////////////////////////////////////////////////////////
		// Public Methods
		/////////////////////////////////////////////////////////////////////
		public override void Clear() {
			// base.Clear runs first and SetDefaults last, so this class's defaults are the values
			// left after a clear.
			base.Clear();

			SetDefaults();
		}

		/// <summary>
		/// Defaults are empty names, VarChar, not custom, the Employee group and number 0;
		/// MsgDecode relies on these for absent or unrecognised entries.
		/// </summary>
		private void SetDefaults() {
			this.DisplayCategory = "";
			this.DisplayName = "";
			this.FieldName = "";
			this.Datatype = SqlDbType.VarChar;;
			this.IsCustomField = false;
			this.CustomFieldGroup = CustomFieldGroup.Employee;
			this.CustomFieldNumber = 0;
		}

		[ObfuscationAttribute(Exclude = true)]
		public override MsgData MsgEncode() {
			MsgDataMap data = new MsgDataMap();
			data.PutItem( "Base", base.MsgEncode());

			data.PutValue( "DisplayCategory", this.DisplayCategory);
			data.PutValue( "DisplayName", this.DisplayName);
			data.PutValue( "FieldName", this.FieldName);
			data.PutValue( "IsCustomField", this.IsCustomField);
			data.PutValue( "CustomFieldGroup", this.CustomFieldGroup.ToString());
			data.PutValue( "CustomFieldNumber", this.CustomFieldNumber);

			// Any SqlDbType other than the five handled here is written as "string", so it decodes
			// back as VarChar; for example, Money would come back as VarChar.
			string s = "string";
			if( this.Datatype == SqlDbType.VarChar) {
				s = "string";
			} else if( this.Datatype == SqlDbType.Int) {
				s = "int";
			} else if( this.Datatype == SqlDbType.Decimal) {
				s = "decimal";
			} else if( this.Datatype == SqlDbType.Bit) {
				s = "bool";
			} else if( this.Datatype == SqlDbType.DateTime) {
				s = "date";
			}
			data.PutValue( "DataType", s);

			return data;
		}

		[ObfuscationAttribute(Exclude = true)]
		public override void MsgDecode(MsgData data) {
			// Clearing first means a partial map yields defaults for everything it lacks,
			// including the base part when "Base" is absent.
			this.Clear();

			MsgDataMap mapping = data as MsgDataMap;
			if(mapping == null) {
				throw new MsgDataTypeException( this.GetType().Name);
			}

			if( mapping.ContainsKey( "Base")) {
				base.MsgDecode( mapping.GetItem( "Base"));
			}

			this.DisplayCategory = mapping.GetValue( "DisplayCategory", "");
			this.DisplayName = mapping.GetValue( "DisplayName", "");
			this.FieldName = mapping.GetValue( "FieldName", "");
			this.IsCustomField = mapping.GetValue( "IsCustomField", false);
			this.CustomFieldNumber = mapping.GetValue( "CustomFieldNumber", 0);

			// Only the first three letters matter and case is ignored, so "Position" and
			// "POSITIONS" both give Position; a shorter string or an unknown prefix keeps Employee
			// from Clear.
			string s = mapping.GetValue( "CustomFieldGroup", "");
			if( s.Length >= 3) {
				switch( s.Substring( 0, 3).ToLower()) {
					case "emp": this.CustomFieldGroup = CustomFieldGroup.Employee; break;
					case "pos": this.CustomFieldGroup = CustomFieldGroup.Position; break;
					case "job": this.CustomFieldGroup = CustomFieldGroup.Job; break;
					case "ide": this.CustomFieldGroup = CustomFieldGroup.Identification; break;
				}
			}

			// Matching here is case-sensitive. "double" becomes Decimal and so is re-encoded as
			// "decimal", and an unknown word leaves VarChar from Clear.
			string datatype = "string";
			mapping.GetValue( "DataType", ref datatype);

			switch( datatype) {
				case "string":	Datatype = SqlDbType.VarChar; break;
				case "int":		Datatype = SqlDbType.Int; break;
				case "bool":	Datatype = SqlDbType.Bit; break;
				case "double":	Datatype = SqlDbType.Decimal; break;
				case "decimal":	Datatype = SqlDbType.Decimal; break;
				case "date":	Datatype = SqlDbType.DateTime; break;
			}
		}

		/////////////////////////////////////////////////////////////////////
		// Public Accessors, Mutators
		/////////////////////////////////////////////////////////////////////
		public SqlDbType Datatype { get; set; }
		public bool IsCustomField { get; set; }
		public int CustomFieldNumber { get; set; }
		public CustomFieldGroup CustomFieldGroup { get; set; }
		public string DisplayCategory { get; set; } = "";
		public string FieldName { get; set; } = "";
		public string DisplayName { get; set; } = "";
	}
}
