/*
 * Describes a selectable HR report field, including its database column name and prefix, its type
 * and its number formatting, and converts it to and from a MsgDataMap. Unlike HRColumn, MsgDecode
 * does not clear first: each key falls back to the object's current value, so decoding into an
 * existing field overwrites only what the map contains. Only Type is reset on every decode.
 */
namespace Analytic.Schools {
	using System;
	using System.Data;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// HRReportField
	/////////////////////////////////////////////////////////////////////////////
	public class HRReportField: IMsgEncodable {
		public HRReportField() {}

		/// <summary>
		/// Sets every naming and formatting property from the arguments; IsCustomField,
		/// CustomFieldGroup and CustomFieldNumber keep their initial values.
		/// </summary>
		public HRReportField( string displayCategory, string displayName, string fieldName, string dbFieldName,
			string dbPrefix, SqlDbType type, int decimalPlaces, bool enableCommas, bool canTotal) {
			this.DisplayCategory		= displayCategory;
			this.DisplayName			= displayName;
			this.FieldName				= fieldName;
			this.DbFieldName			= dbFieldName;
			this.DbPrefix				= dbPrefix;
			this.Type					= type;
			this.DecimalPlaces			= decimalPlaces;
			this.EnableCommas			= enableCommas;
			this.CanTotal				= canTotal;
		}

		/// <summary>
		/// CanTotal is true after Clear but false on a newly constructed object, because its
		/// property has no initializer.
		/// </summary>
		public void Clear() {
			this.DisplayCategory		= "";
			this.DisplayName			= "";
			this.FieldName				= "";
			this.DbFieldName			= "";
			this.DbPrefix				= "";
			this.Type					= SqlDbType.VarChar;
			this.DecimalPlaces			= 2;
			this.EnableCommas			= true;
			this.CanTotal				= true;
		}

		public MsgData MsgEncode() {
			MsgDataMap data = new MsgDataMap();

			data.PutValue( "DisplayCategory", this.DisplayCategory);
			data.PutValue( "DisplayName", this.DisplayName);
			data.PutValue( "FieldName", this.FieldName);
			data.PutValue( "DbFieldName", this.DbFieldName);
			data.PutValue( "DbPrefix", this.DbPrefix);
			data.PutValue( "DecimalPlaces", this.DecimalPlaces);
			// EnableCommas is stored under the key "AddCommas", and MsgDecode reads that same key.
			data.PutValue( "AddCommas", this.EnableCommas);
			data.PutValue( "CanTotal", this.CanTotal);

			// SqlDbType values outside the five cases are written as "string".
			string type = "string";
			switch( this.Type) {
				case SqlDbType.VarChar:
					type = "string";
					break;
				case SqlDbType.Int:
					type = "int";
					break;
				case SqlDbType.Bit:
					type = "bool";
					break;
				case SqlDbType.Decimal:
					type = "decimal";
					break;
				case SqlDbType.DateTime:
					type = "date";
					break;
			}
			data.PutValue( "Type", type);

			return data;
		}

		public void MsgDecode( MsgData data) {
			MsgDataMap mapping = data as MsgDataMap;

			if(mapping == null) {
				throw new MsgDataTypeException( this.GetType().Name);
			}

			this.DisplayCategory		= mapping.GetValue( "DisplayCategory", this.DisplayCategory);
			this.DisplayName			= mapping.GetValue( "DisplayName", this.DisplayName);
			this.FieldName				= mapping.GetValue( "FieldName", this.FieldName);
			this.DbFieldName			= mapping.GetValue( "DbFieldName", this.DbFieldName);
			this.DbPrefix				= mapping.GetValue( "DbPrefix", this.DbPrefix);
			this.DecimalPlaces			= mapping.GetValue( "DecimalPlaces", this.DecimalPlaces);
			this.EnableCommas			= mapping.GetValue( "AddCommas", this.EnableCommas);
			this.CanTotal				= mapping.GetValue( "CanTotal", this.CanTotal);

			// Type is reset before the switch, so an unrecognised or absent word gives VarChar
			// rather than the previous type. Matching ignores case: "Int" gives Int, "image" gives
			// VarChar, and "double" gives Decimal, which re-encodes as "decimal".
			this.Type = SqlDbType.VarChar;
			switch( mapping.GetValue( "Type", "string").ToLower()) {
				case "string":	this.Type = SqlDbType.VarChar;	break;
				case "int":		this.Type = SqlDbType.Int;		break;
				case "bool":	this.Type = SqlDbType.Bit;		break;
				case "double":	this.Type = SqlDbType.Decimal;	break;
				case "decimal":	this.Type = SqlDbType.Decimal;	break;
				case "image":	this.Type = SqlDbType.VarChar;	break;
				case "date":	this.Type = SqlDbType.DateTime;	break;
			}
		}

		public string DisplayCategory { get; set; } = "";
		public string DisplayName { get; set; } = "";
		public string FieldName { get; set; } = "";
		public string DbFieldName { get; set; } = "";
		public string DbPrefix { get; set; } = "";
		public SqlDbType Type { get; set; } = SqlDbType.VarChar;
		public int DecimalPlaces { get; set; } = 2;
		public bool EnableCommas { get; set; } = true;
		public bool CanTotal { get; set; }
		/// <summary>
		/// These three are set only directly; MsgEncode and MsgDecode leave them out.
		/// </summary>
		public bool IsCustomField { get; set; }
		public CustomFieldGroup CustomFieldGroup { get; set; }
		public int CustomFieldNumber { get; set; }
	}
}
