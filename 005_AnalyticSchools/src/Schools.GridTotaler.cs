/*
 * Builds a summary table with one row per run of equal grouping values, summing the totalable
 * numeric columns within each run. CreateTotalsData sorts a copy of the data by the grouping
 * columns and picks which columns to keep. It then walks the sorted rows once, emitting a row
 * through CreateTotalRow whenever a grouping value changes and once more after the last row.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Analytic.Schools {
	public static class GridTotaler {
		public static GridDataTable CreateTotalsData(GridDataTable table, string[] groupingColumns) {
			List<int> totalizerColumnIndices = new List<int>();
			List<bool> groupingColumnFlags = new List<bool>();

			GridDataTable totalsTable = new GridDataTable();
			DataView view = new DataView(table);

			string sortString = "";

			//Sort data by grouping columns
			foreach (string groupingColumn in groupingColumns) {
				if (sortString != "") {
					sortString += ", ";
				}
				sortString += groupingColumn;
			}
			// Columns are joined as "A, B" in DataView sort syntax. With no grouping columns the
			// string is empty, nothing is sorted, and every row falls into one group.
			view.Sort = sortString;

			DataTable sortedTable = view.ToTable();

			// Where both columns are GridColumn, the sorted copy takes the source column's
			// settings through Copy, so values such as CanTotal are read from the copy below.
			for (int i = 0; i < table.Columns.Count; i++) {
				GridColumn sourceGridColumn = table.Columns[i] as GridColumn;
				if (sourceGridColumn != null) {
					GridColumn destGridColumn = sortedTable.Columns[i] as GridColumn;
					if (destGridColumn != null) {
						destGridColumn.Copy(sourceGridColumn);
					}
				}
			}

			int pos = 0;
			// Kept columns stay in table order. A column named in groupingColumns (compared
			// case-insensitively) becomes a grouping column, an Int32 or Double column with
			// CanTotal becomes a total, and the rest are dropped.
			foreach (GridColumn column in sortedTable.Columns) {
				bool found = false;
				foreach (string groupingColumn in groupingColumns) {
					if (string.Compare(groupingColumn, column.ColumnName, true) == 0) {
						totalizerColumnIndices.Add(pos);
						groupingColumnFlags.Add(true);
						found = true;
						break;
					}
				}
				if (!found) {
					if (column.DataType == typeof(Double) || column.DataType == typeof(Int32)) {
						if (column.CanTotal) {
							totalizerColumnIndices.Add(pos);
							groupingColumnFlags.Add(false);
						}
					}
				}

				pos++;
			}

			int[] groupingIndices = totalizerColumnIndices.ToArray();
			bool[] groupingColumnFlagArray = groupingColumnFlags.ToArray();

			//Table for holding totals
			int colCount = groupingIndices.Length;
			for (int i = 0; i < colCount; i++) {
				int destIndex = groupingIndices[i];
				GridColumn gridColumn = sortedTable.Columns[destIndex] as GridColumn;
				if (gridColumn != null) {
					totalsTable.Columns.Add(gridColumn.Clone() as GridColumn);		
				}
			}

			//Arrays for calculation
			double[] totals = new double[colCount];
			object[] groupingValues = new object[colCount];
			bool firstRow = true;

			//Initialize arrays
			for (int i = 0; i < totals.Length; i++) {
				totals[i] = 0;
			}
			
			//Sum tables, generating new table row when data changes the total row should reflect
			foreach (DataRow row in sortedTable.Rows) {
				bool changed = false;

				if (!firstRow) {
					for (int i = 0; i < colCount; i++) {
						int srcIndex = groupingIndices[i];

						if (groupingColumnFlagArray[i]) {
							// Values are compared by their ToString text, so only a change in that
							// text starts a new group.
							if (groupingValues[i].ToString() != row[srcIndex].ToString()) {
								changed = true;
								break;
							}
						}
					}
				}
					
				//If old columns changed, generate a new total row
				if (changed) {
					// For example, sorted rows (East, 5), (East, 3), (West, 2) emit (East, 8) here
					// on reaching West. The totals then restart at zero, and West's 2 is added.
					CreateTotalRow(totalsTable, groupingColumnFlagArray, totals, groupingValues);

					for (int i = 0; i < totals.Length; i++) {
						totals[i] = 0;
					}
				}

				//Save the old grouping values.
				if (firstRow || changed) {
					for (int i = 0; i < colCount; i++) {
						int srcIndex = groupingIndices[i];

						if (groupingColumnFlagArray[i]) {
							groupingValues[i] = row[srcIndex];
						}
					}
				}

				//Add data to totals
				for (int i = 0; i < colCount; i++) {
					int srcIndex = groupingIndices[i];

					// Null cells add nothing, and Int32 cells are summed as double and cast back
					// to int when the row is written.
					if (!groupingColumnFlagArray[i] && !row.IsNull(srcIndex)) {
						if (totalsTable.Columns[i].DataType == typeof(Int32)) {
							totals[i] += (int)row[srcIndex];
						} else {
							totals[i] += (double)row[srcIndex];
						}
					}
				}

				firstRow = false;
			}

			//No data so no need to add any new data
			if (sortedTable.Rows.Count == 0) {
				return totalsTable;
			}

			//Generate last total row
			CreateTotalRow(totalsTable, groupingColumnFlagArray, totals, groupingValues);

			return totalsTable;
		}
		private static void CreateTotalRow(DataTable table, bool[] groupingColumnFlagArray, double[] totals, object[] groupingValues) {
			DataRow newRow = table.NewRow();
			for (int j = 0; j < groupingValues.Length; j++) {
				if (groupingColumnFlagArray[j]) {
					newRow[j] = groupingValues[j];
				} else {
					if (table.Columns[j].DataType == typeof(Int32)) {
						newRow[j] = (int)totals[j];
					} else {
						newRow[j] = totals[j];
					}
				}
			}

			table.Rows.Add(newRow);
		}
	}
}
