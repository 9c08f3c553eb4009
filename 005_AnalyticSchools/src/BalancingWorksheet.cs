/*
 * Keeps a balancing worksheet: the chart field names to balance on, a decimal-place setting, a
 * list of account rows and an account selection. Encode and Decode convert the worksheet to and
 * from a MsgDataMap. Each row carries a final balance, income and expense, and converts itself
 * through its own MsgEncode and MsgDecode.
 */
using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class BalancingWorksheet : Worksheet
	{
		public List<string> BalancingChartFieldNames { get; set; } = new List<string>();

		public int DecimalPlaces { get; set; }

		public List<BalancingWorksheetRow> Rows { get; set; } = new List<BalancingWorksheetRow>();

		public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

		public BalancingWorksheet()
		{
			this.SetDefaults();
		}

		public override void Clear()
		{
			base.Clear();

			this.SetDefaults();
		}

		/// <summary>
		/// Shared by the constructor, Clear and Decode. It resets the field names, the rows and
		/// DecimalPlaces (to 2), but it does not touch Accounts.
		/// </summary>
		private void SetDefaults()
		{
			this.BalancingChartFieldNames.Clear();
			this.Rows.Clear();
			this.DecimalPlaces = 2;
		}

		public void AddRow()
		{
			var row = new BalancingWorksheetRow();
			this.Rows.Add(row);
		}

		/// <summary>
		/// A new worksheet starts with one blank row.
		/// </summary>
		public override void InitializeNewWorksheet(Chart chart)
		{
			this.AddRow();
		}

		public override MsgDataMap Encode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutItem("ChartFields", this.BalancingChartFieldNames.MsgEncode());
			map.PutValue("DecimalPlaces", this.DecimalPlaces);

			var array = new MsgDataArray();
			foreach (var row in this.Rows)
			{
				array.AddItem(row.MsgEncode());
			}
			map.PutItem("RowArray", array);

			map.EncodeObject("Accounts", this.Accounts);

			return map;
		}

		public override void Decode(MsgDataMap data)
		{
			this.SetDefaults();

			// A null map leaves the worksheet at its defaults and leaves Accounts as it was.
			if (data == null)
				return;

			this.BalancingChartFieldNames.MsgDecode(data.GetItem("ChartFields"));
			// A missing key keeps the value 2 that SetDefaults set just above.
			this.DecimalPlaces = data.GetValue("DecimalPlaces", this.DecimalPlaces);

			this.Rows.Clear();
			var array = data.GetArray("RowArray");
			if (array != null)
			{
				foreach (MsgData item in array)
				{
					var row = new BalancingWorksheetRow();
					row.MsgDecode(item);
					this.Rows.Add(row);
				}
			}

			// Passes the existing Accounts object to DecodeObject instead of assigning a new one.
			data.DecodeObject("Accounts", this.Accounts);
		}
	}

	/// <summary>
	/// Represents one account line. MsgDecode calls Clear first, so a key missing from the map
	/// gives an empty account or a zero amount, not the row's earlier value.
	/// </summary>
	public class BalancingWorksheetRow : IMsgEncodable
	{
		public string Account { get; set; } = "";

		public decimal FinalBalance { get; set; }

		public decimal Income { get; set; }

		public decimal Expense { get; set; }

		public void Clear()
		{
			this.Account = "";
			this.FinalBalance = 0;
			this.Income = 0;
			this.Expense = 0;
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			map.PutValue("Account", this.Account);
			map.PutValue("FinalBalance", this.FinalBalance);
			map.PutValue("Income", this.Income);
			map.PutValue("Expense", this.Expense);
			return map;
		}

		public void MsgDecode(MsgData data)
		{
			this.Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			this.Account = map.GetValue("Account", this.Account);
			this.FinalBalance = map.GetValue("FinalBalance", this.FinalBalance);
			this.Income = map.GetValue("Income", this.Income);
			this.Expense = map.GetValue("Expense", this.Expense);
		}
	}
}
