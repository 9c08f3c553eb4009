/*
 * Describes one table column and converts it to and from a SQL Server column definition. Parse
 * reads text such as "[Price] numeric(10, 2) NOT NULL" into name, type, length, scale and
 * nullability. ToString writes the properties back out, adding identity, nullability and a named
 * default constraint.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace Analytic.Engine {
	public class DbField {
		public string FieldName { get; set; } = "";
		public string TableName { get; set; } = "";
		public SqlDbType Type { get; set; } = SqlDbType.VarChar;
		public int Length { get; set; } = 0;
		public int Scale { get; set; } = 0;
		public bool IsNullable { get; set; } = true;
		public string DefaultValue { get; set; } = "";
		public string DefaultConstraintName { get; set; } = "";
		public bool IsIdentity { get; set; } = false;

		/// <summary>
		/// Resets the parsed properties but leaves TableName and DefaultConstraintName untouched.
		/// Returns false for blank text, an unclosed bracket, or an unbracketed name with no space
		/// after it. Parse never sets identity or a default value from the text.
		/// </summary>
		public bool Parse(string fieldString) {
			FieldName = "";
			Type = SqlDbType.VarChar;
			Length = 0;
			Scale = 0;
			IsNullable = true;
			DefaultValue = "";
			IsIdentity = false;

			fieldString = fieldString.Trim();
			if(fieldString.Length == 0) {
				return false;
			}

			if(fieldString[0] == '[') {
				int rightBracket = fieldString.IndexOf(']');
				if(rightBracket == -1) {
					return false;
				}

				FieldName = fieldString.Substring(1, rightBracket - 1);
				fieldString = fieldString.Substring(rightBracket + 1).Trim();
			}
			else {
				int space = fieldString.IndexOf(' ');
				if(space == -1) {
					return false;
				}

				FieldName = fieldString.Substring(0, space);
				fieldString = fieldString.Substring(space + 1).Trim();
			}

			// Anchored at the start, so there is at most one match. If the rest doesn't match, the
			// defaults stay and Parse still returns true. For "numeric(10, 2) NOT NULL" the match
			// gives datatype numeric, length 10, scale 2 and nullable " NOT NULL".
			foreach(Match match in Regex.Matches(fieldString, @"^\s*(?<datatype>\w+)\s*(?:\(\s*(?<length>\d+|max)\s*,?\s*(?<scale>\d+)?\s*\))?(?<nullable>\s*(?:NOT )?NULL)?", RegexOptions.IgnoreCase)) {
				string datatype = match.Groups["datatype"].Value;
				// SqlDbType has no Numeric member, so the synonym is mapped to Decimal before the
				// enum name is parsed.
				if(datatype.EqualsNoCase("numeric")) {
					datatype = "decimal";
				}

				if(!Enum.TryParse(datatype, true, out SqlDbType outType)) {
					throw new ArgumentException("Field specification \"" + fieldString + "\" is invalid.");
				}

				Type = outType;

				string length = match.Groups["length"].Value;
				// MAX is stored as int.MaxValue, which ToString turns back into (MAX).
				if(length.Trim().EqualsNoCase("max")) {
					Length = int.MaxValue;
				}
				else {
					Length = match.Groups["length"].Value.ToInt();
				}

				Scale = match.Groups["scale"].Value.ToInt();

				string nullable = match.Groups["nullable"].Value;
				IsNullable = !nullable.ToLower().Contains("not null");
				break;
			}

			return true;
		}

		public override string ToString() {
			return ToString(false);
		}

		public string ToString(bool excludeDefault) {
			string str = Type.ToString();
			switch(Type) {
				case SqlDbType.VarChar:
				case SqlDbType.NVarChar:
				case SqlDbType.Char:
				case SqlDbType.NChar:
				case SqlDbType.VarBinary:
				case SqlDbType.Binary:
					if(Length == int.MaxValue || Length < 0) {
						str += "(MAX)";
					}
					else {
						str += $"({Length})";
					}
					break;
				case SqlDbType.Decimal:
					// Decimal with Length 0 is written without precision, e.g. "[Qty] Decimal".
					if(Length > 0) {
						str += $"({Length}, {Scale})";
					}
					break;
				case SqlDbType.Time:
					str += "(4)"; // SQL Server not allowing precision > 4, linq2db expecting precision == 7
					break;
				case SqlDbType.DateTime2:
					str += "(4)";// SQL Server not allowing precision > 4, linq2db expecting precision == 7
					break;
			}

			if(IsIdentity) {
				str += " IDENTITY(1, 1)";
			}

			if(!IsNullable) {
				str += " NOT NULL";
			}

			// A default needs both a value and a table name, because the constraint is named
			// DF_Table_Field; table Orders, field Status, default 0 gives CONSTRAINT
			// [DF_Orders_Status] DEFAULT (0).
			if(!excludeDefault && DefaultValue != "" && TableName != "") {
				str += " CONSTRAINT [DF_" + TableName + "_" + FieldName + "] DEFAULT (" + DefaultValue + ")";
			}

			return "[" + FieldName + "] " + str;
		}
	}
}
