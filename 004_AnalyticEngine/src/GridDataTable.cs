/*
 * Serializes a DataTable whose columns are all GridColumns into a map: the encoded columns, the
 * column and row counts, and a stream of cell texts written row by row. MsgDecode rebuilds the
 * columns first, then reads exactly ColumnCount × RowCount strings in the same order and converts
 * each back by its column's type.
 */
using System;
using System.Data;

namespace Analytic.Engine
{
	public class GridDataTable : DataTable, IMsgEncodable
	{
		public GridDataTable()
		{
		}
		
		public MsgData MsgEncode()
		{
			var map = new MsgDataMap();
			var cols = new MsgDataArray();
			// Each column is cast to GridColumn, so a plain DataColumn in the table throws
			// InvalidCastException.
			foreach (GridColumn column in Columns)
				cols.AddItem(column.MsgEncode());
			map.PutItem("Columns", cols);
			map.PutValue("ColumnCount", Columns.Count);
			map.PutValue("RowCount", Rows.Count);
			var stream = new MsgDataStream();
			var writer = new MsgDataStreamWriter(stream);
			// Cells are written as ToString text, so DBNull becomes "". A 2×3 table writes six
			// strings: row 0, columns 0–2, then row 1.
			for (int i = 0; i < Rows.Count; i++)
				for (int j = 0; j < Columns.Count; j++)
					writer.Write(Rows[i][j].ToString());
			map.PutItem("Data", stream);
			return map;
		}

		public void MsgDecode(MsgData data)
		{
			// DataTable.Clear removes rows only, so existing columns stay and the decoded columns
			// are appended after them. Decode into a table with no columns so that index j matches
			// the decoded columns.
			Clear();
			var map = (MsgDataMap)data;
			var cols = (MsgDataArray)map.GetItem("columns");
			foreach (MsgData item in cols)
			{
				var column = new GridColumn();
				column.MsgDecode(item);
				Columns.Add(column);
			}
			int columnCount = map.GetInt32("ColumnCount", 0);
			int rowCount = map.GetInt32("RowCount", 0);
			var stream = (MsgDataStream)map.GetItem("data");
			var reader = new MsgDataStreamReader(stream);
			for (int i = 0; i < rowCount; i++)
			{
				var row = NewRow();
				for (int j = 0; j < columnCount; j++)
				{
					string data2 = reader.ReadString();
					// Both empty text and the #NULL# marker count as null. Typed columns store
					// DBNull for them, and string columns keep the text as it is.
					bool isNullOrEmpty = data2 == "" || data2 == "#NULL#";
					// Non-empty text is parsed with Parse for numbers and bools, which throws
					// FormatException on text such as "abc", or on "1" for a bool. Dates go
					// through ToDateTime, which falls back to a default date instead of throwing.
					var type = Columns[j].DataType;
					if (type == typeof(DateTime))
					{
						if (isNullOrEmpty)
							row[j] = DBNull.Value;
						else
							row[j] = data2.ToDateTime();
					}
					else if (type == typeof(double))
					{
						if (isNullOrEmpty)
							row[j] = DBNull.Value;
						else
							row[j] = double.Parse(data2);
					}
					else if (type == typeof(int))
					{
						if (isNullOrEmpty)
							row[j] = DBNull.Value;
						else
							row[j] = int.Parse(data2);
					}
					else if (type == typeof(bool))
					{
						if (isNullOrEmpty)
							row[j] = DBNull.Value;
						else
							row[j] = bool.Parse(data2);
					}
					else if (type == typeof(decimal))
					{
						if (isNullOrEmpty)
							row[j] = DBNull.Value;
						else
							row[j] = decimal.Parse(data2);
					}
					else
						row[j] = data2;
				}
				Rows.Add(row);
			}
		}
	}
}
