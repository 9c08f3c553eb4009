/*
 * Models a proration grid: rows keyed by account strings, one column per header, and a parallel
 * list of integer statistics per column. SetDefaults seeds one empty header and one zero
 * statistic, so a fresh sheet has exactly one column. InitializeNewWorksheet then fills that
 * header from the listed chart fields and adds a first row whose account covers the remaining
 * fields. Encode and Decode move the whole grid through a message map, with rows handled by
 * ProratedAllocWorksheetRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class ProratedAllocWorksheet : Worksheet
	{
		/// <summary>
		/// Headers and statistics are separate lists that can differ in length, and the shorter one
		/// bounds the usable columns: 3 headers and 2 statistics give 2.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return Math.Min(this.FieldHeaders.Count, this.StatisticList.Count);
			}
		}

		public int DecimalPlaces { get; set; }

		public List<string> ListedChartFieldNames { get; set; } = new List<string>();

		public List<string> FieldHeaders { get; set; } = new List<string>();

		public List<int> StatisticList { get; set; } = new List<int>();

		public List<ProratedAllocWorksheetRow> Rows { get; set; } = new List<ProratedAllocWorksheetRow>();

		public string StatisticDescription { get; set; } = "";

		public ProratedAllocWorksheet()
            => this.SetDefaults();

		public override void Clear()
		{
			base.Clear();
			this.SetDefaults();
		}

		/// <summary>
		/// Used by the constructor, Clear and Decode. Headers must start non-empty because
		/// InitializeNewWorksheet writes FieldHeaders[0].
		/// </summary>
		private void SetDefaults()
		{
			this.ListedChartFieldNames.Clear();
			this.FieldHeaders.Clear();
			this.StatisticList.Clear();
			this.Rows.Clear();
			this.DecimalPlaces = 0;
			this.FieldHeaders.Add("");
			this.StatisticList.Add(0);
			this.StatisticDescription = "Student";
		}

		/// <summary>
		/// The account is a run of zeros for each chart field not listed as a column, joined with
		/// no separator: fields Fund (2) and Object (4) with Fund listed give "0000". The row gets
		/// one read-only zero cell per header, so headers must be added before rows.
		/// </summary>
		public void AddRow(Chart chart)
		{
			ProratedAllocWorksheetRow prorateAllocWorksheetRow = new ProratedAllocWorksheetRow()
			{
				Account = ""
			};
			foreach (ChartField chartField in chart.AccountFields)
			{
				if (!this.ListedChartFieldNames.Contains(chartField.Name))
				{
					string pattern = "";
					pattern = pattern.PadRight(chartField.Length, '0');
					prorateAllocWorksheetRow.Account += pattern;
				}
			}
			for (int index = 0; index < this.FieldHeaders.Count; ++index)
                prorateAllocWorksheetRow.Cells.Add(new ProratedAllocWorksheetCell()
                    {
                        Editable = false,
                        Value = 0.0M
                    });
			this.Rows.Add(prorateAllocWorksheetRow);
		}

		/// <summary>
		/// Builds the first header from the listed fields' zero patterns joined with '-': listed
		/// Fund (2) and Goal (4) give "00-0000". Each listed name must exist in
		/// chart.AccountFields.
		/// </summary>
		public override void InitializeNewWorksheet(Chart chart)
		{
			string str1 = "";
			foreach (string fieldName in this.ListedChartFieldNames)
			{
				string name = fieldName;
				ChartField chartField = chart.AccountFields.FirstOrDefault(x => x.Name == name);
				if (str1 != "")
					str1 += "-";
				string str2 = "";
				string str3 = str2.PadRight(chartField.Length, '0');
				str1 += str3;
			}
			// AddRow counts FieldHeaders, which still holds only the single seeded header, so this
			// row gets one cell.
			this.AddRow(chart);
			this.FieldHeaders[0] = str1;
		}

		public override MsgDataMap Encode()
		{
			MsgDataMap msgDataMap = new MsgDataMap();
			msgDataMap.PutItem("ChartFields", this.ListedChartFieldNames.MsgEncode());
			msgDataMap.PutItem("FieldHeaders", this.FieldHeaders.MsgEncode());
			msgDataMap.PutValue("StatisticDescription", this.StatisticDescription);
			msgDataMap.PutValue("DecimalPlaces", this.DecimalPlaces);
			MsgDataArray msgDataArray1 = new MsgDataArray();
			// Statistics are written as text scalars and parsed back with int.TryParse in Decode.
			foreach (int number in this.StatisticList)
				msgDataArray1.AddItem(new MsgDataScalar(number.ToString()));
			msgDataMap.PutItem("StatisticArray", msgDataArray1);
			MsgDataArray msgDataArray2 = new MsgDataArray();
			foreach (ProratedAllocWorksheetRow row in this.Rows)
				msgDataArray2.AddItem(row.MsgEncode());
			msgDataMap.PutItem("RowArray", msgDataArray2);
			return msgDataMap;
		}

		public override void Decode(MsgDataMap data)
		{
			// Resetting first means a null map yields a default sheet rather than keeping the old
			// content.
			this.SetDefaults();
			if (data == null)
				return;
			this.ListedChartFieldNames.MsgDecode(data.GetItem("ChartFields"));
			this.FieldHeaders.MsgDecode(data.GetItem("FieldHeaders"));
			this.StatisticDescription = data.GetValue(nameof(StatisticDescription), this.StatisticDescription);
			this.DecimalPlaces = data.GetValue(nameof(DecimalPlaces), this.DecimalPlaces);
			// Drops the seeded zero statistic, so a decoded sheet holds exactly the stored values,
			// or none if StatisticArray is absent.
			this.StatisticList.Clear();
			if (data.GetArray("StatisticArray") is MsgDataArray msgDataArray1)
			{
				foreach (var dataScalar in msgDataArray1.Cast<MsgDataScalar>())
				{
					int result;
					// A value that does not parse becomes 0 rather than failing the decode.
					int.TryParse(dataScalar.Data, out result);
					this.StatisticList.Add(result);
				}
			}
			this.Rows.Clear();
			// Without RowArray the sheet ends up with no rows.
			if (!(data.GetArray("RowArray") is MsgDataArray msgDataArray2))
				return;
			foreach (MsgData data1 in msgDataArray2)
			{
				ProratedAllocWorksheetRow allocWorksheetRow = new ProratedAllocWorksheetRow();
				allocWorksheetRow.MsgDecode(data1);
				this.Rows.Add(allocWorksheetRow);
			}
		}
	}

	public class ProratedAllocWorksheetCell
	{
		public bool Editable { get; set; }

		public Decimal Value { get; set; }
	}
}
