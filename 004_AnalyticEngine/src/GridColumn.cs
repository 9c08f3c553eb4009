/*
 * Extends DataColumn with display settings (decimal places, comma grouping, totals, a dash for
 * zero, header text) and converts them to and from a MsgDataMap. The data type travels as a short
 * name and is restored from its first two letters. Clear sets the display defaults that both
 * constructors and MsgDecode start from.
 */
using System;
using System.Data;

namespace Analytic.Engine
{
	public class GridColumn : DataColumn, ICloneable
	{
		public int DecimalPlaces { get; set; }
		public bool AddCommas { get; set; }
		public bool CanTotal { get; set; }
		/// <summary>
		/// Only decimal, int and double count as numeric; other number types such as long do not.
		/// </summary>
		public bool IsNumeric => DataType == typeof(decimal) || DataType == typeof(int) || DataType == typeof(double);
		public bool SetZeroAsDash { get; set; }
		public string CustomHeaderText { get; set; } = "";

		public GridColumn()
		{
			Clear();
		}

		public GridColumn(string columnName, Type datatype)
		{
			Clear();
			ColumnName = columnName;
			DataType = datatype;
		}

		public void Clear()
		{
			// Defaults are two decimal places, comma grouping on, no totals and no dash for zero.
			DecimalPlaces = 2;
			AddCommas = true;
			CanTotal = false;
			SetZeroAsDash = false;
		}

		public object Clone()
		{
			var col = new GridColumn();
			col.Copy(this);
			return col;
		}
		
		public void Copy(GridColumn column)
		{
			ColumnName = column.ColumnName;
			DataType = column.DataType;
			DecimalPlaces = column.DecimalPlaces;
			AddCommas = column.AddCommas;
			CanTotal = column.CanTotal;
			SetZeroAsDash = column.SetZeroAsDash;
			CustomHeaderText = column.CustomHeaderText;
		}

		public MsgData MsgEncode()
		{
			var map = new MsgDataMap();
			map.PutValue("Title", ColumnName);
			map.PutValue("DecimalPlaces", DecimalPlaces);
			map.PutValue("CustomHeaderText", CustomHeaderText);
			string type;
			// Only bool, DateTime, double, decimal and int keep their type; every other type is
			// sent as "string" and decodes as string.
			if (DataType == typeof(bool)) type = "bool";
			else if (DataType == typeof(DateTime)) type = "datetime";
			else if (DataType == typeof(double)) type = "double";
			else if (DataType == typeof(decimal)) type = "decimal";
			else if (DataType == typeof(int)) type = "int";
			else type = "string";
			map.PutValue("Type", type);
			map.PutValue("Commas", AddCommas);
			map.PutValue("CanTotal", CanTotal);
			map.PutValue("SetZeroAsDash", SetZeroAsDash);
			return map;
		}

		public void MsgDecode(MsgData data)
		{
			Clear();
			if (!(data is MsgDataMap map))
				throw new MsgDataTypeException(this.GetType().Name);
			if (map.ContainsKey("Title"))
				ColumnName = map.GetString("Title", "");
			// Keys missing from the map keep the Clear defaults. Title is read only when present;
			// otherwise ColumnName stays as it was.
			DecimalPlaces = map.GetValue("DecimalPlaces", DecimalPlaces);
			AddCommas = map.GetValue("Commas", AddCommas);
			CanTotal = map.GetValue("CanTotal", CanTotal);
			CustomHeaderText = map.GetValue("CustomHeaderText", CustomHeaderText);
			SetZeroAsDash = map.GetValue("SetZeroAsDash", SetZeroAsDash);
			if (map.ContainsKey("Type"))
			{
				var type = map.GetString("Type", "");
				// Only the first two lowercased letters matter, so "Decimal" and "de" both give
				// decimal, and "datetime" gives DateTime. A Type value shorter than two characters
				// makes Substring throw ArgumentOutOfRangeException.
				switch(type.ToLower().Substring(0, 2))
				{
					case "bo": DataType = typeof(bool); break;
					case "da": DataType = typeof(DateTime); break;
					case "de": DataType = typeof(decimal); break;
					case "do": DataType = typeof(double); break;
					case "in": DataType = typeof(int); break;
					default: DataType = typeof(string); break;
				}
			}
		}
	}
}
