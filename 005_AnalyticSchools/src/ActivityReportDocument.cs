/*
 * Holds the settings for a landscape activity report: dataset year, actuals and budget versions,
 * account selection, section breaks, column toggles, numeric format and date range. It writes
 * these to a MsgDataMap and reads them back. The constructor, Clear and MsgDecode all start from
 * SetDefaults, so every path begins from the same baseline before saved values are applied.
 * MsgDecode maps an older key name and the "[This Version]" token onto current values, then pushes
 * the decoded body font into every section break. SetChart is a separate step that hands the chart
 * to the break data and fills in chart fields that breaks only name by code.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class ActivityReportDocument : SSReportDocument
	{
		/// <summary>
		/// Private, and assigned only in SetChart, which sets BreakData.Chart to the same chart in
		/// the same call.
		/// </summary>
		private Chart Chart { get; set; }

		public string Year { get; set; } = "";

		public string ActualsVersion { get; set; } = "";
		public string BudgetVersion { get; set; } = "";
		public string Subsystem { get; set; } = "";
		public string TransactionType { get; set; } = "";
		public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();
		public FinancialSectionBreakData BreakData { get; set; } = new FinancialSectionBreakData();
		public ActivityIDFormat IDFormat { get; set; }
		public bool ShowPostDate { get; set; }
		public bool ShowTransactionType { get; set; }
		public bool ShowSubsystem { get; set; }
		public bool ShowReference { get; set; }
		public bool ShowDescription { get; set; }
		public NumericFormat NumericFormat { get; set; } = new NumericFormat();
		public bool SingleAccountColumn { get; set; }
		public bool ShowFullAccount { get; set; }
		public bool ShowRulerLines { get; set; }

		public FinancialAliasedDateRange DateRange { get; set; } = new FinancialAliasedDateRange();

		public ActivityReportDocument()
		{
			SetDefaults();
		}

		/// <summary>
		/// Only breaks of chart type whose ChartField is still null are looked up by
		/// ChartFieldCode. Fields already resolved are left as they are, so calling this again does
		/// no repeat lookups for them.
		/// </summary>
		public void SetChart(Chart chart)
		{
			Chart = chart;
			BreakData.Chart = chart;
			foreach (FinancialSectionBreak fsBreak in BreakData.Breaks)
			{
				if (fsBreak.FieldType == FinancialFieldType.Chart && fsBreak.ChartField == null)
				{
					fsBreak.ChartField = Chart.GetChartField(fsBreak.ChartFieldCode);
				}
			}
		}


		public override void Clear()
		{
			// SetDefaults runs after base.Clear, so this class's landscape, border and font
			// choices are the last ones written.
			base.Clear();
			SetDefaults();
		}

		private void SetDefaults()
		{
			PageSettings.Landscape = true;
			PageBorders = PageBorders.ColumnsFooter;
			BreakData.Clear();
			Accounts.Clear();
			Year = "[This Year]";
			ActualsVersion = "[This Model]";
			BudgetVersion = "[This Model]";
			Subsystem = "";
			TransactionType = "";
			IDFormat = ActivityIDFormat.IDLineNo;
			ShowPostDate = true;
			ShowTransactionType = false;
			ShowSubsystem = false;
			ShowReference = false;
			ShowDescription = true;
			NumericFormat.DecimalPlaces = 0;
			ShowFullAccount = false;
			SingleAccountColumn = false;
			ShowRulerLines = false;
			DateRange.Clear();

			// The font list is rebuilt from empty, so after SetDefaults it holds just the body and
			// column-heading entries.
			Fonts.Clear();
			Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
			Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
		}


		/// <summary>
		/// Key names must match MsgDecode. Year is stored as "DatasetYear", ShowFullAccount as
		/// "FullAccount" and ShowRulerLines as "RulerLines", and IDFormat is written as its integer
		/// value.
		/// </summary>
		public override MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutItem("base", base.MsgEncode());
			map.PutValue("ActualsVersion", ActualsVersion);
			map.PutValue("BudgetVersion", BudgetVersion);
			map.PutValue("DatasetYear", Year);
			map.PutValue("DatasetTransactionType", TransactionType);
			map.PutValue("DatasetSubsystem", Subsystem);
			map.EncodeObject("Accounts", Accounts);
			map.EncodeObject("Breaks", BreakData);
			map.PutValue("IDFormat", (int)IDFormat);
			map.PutValue("ShowPostDate", ShowPostDate);
			map.PutValue("ShowTransactionType", ShowTransactionType);
			map.PutValue("ShowSubsystem", ShowSubsystem);
			map.PutValue("ShowReference", ShowReference);
			map.PutValue("ShowDescription", ShowDescription);
			map.EncodeObject("NumericFormat", NumericFormat);
			map.PutValue("FullAccount", ShowFullAccount);
			map.PutValue("SingleAccountColumn", SingleAccountColumn);
			map.PutValue("RulerLines", ShowRulerLines);
			map.EncodeObject("DateRange", DateRange);
			return map;
		}

		public override void MsgDecode(MsgData data)
		{
			// Defaults come first, so each read below passes the default value as its fallback
			// argument, and base.MsgDecode then runs on top of them.
			SetDefaults();
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
			{
				throw new MsgDataTypeException(GetType().Name);
			}

			if (map.ContainsKey("base"))
			{
				base.MsgDecode(map.GetItem("base"));
			}

			// Data carrying the single key "DatasetVersion" sets only ActualsVersion, and
			// BudgetVersion keeps its "[This Model]" default. In both branches the token "[This
			// Version]" is rewritten to "[This Model]".
			if (map.ContainsKey("DatasetVersion"))
			{
				ActualsVersion = map.GetValue("DatasetVersion", ActualsVersion);
				if (ActualsVersion == "[This Version]")
				{
					ActualsVersion = "[This Model]";
				}
			}
			else
			{
				ActualsVersion = map.GetValue("ActualsVersion", ActualsVersion);
				if (ActualsVersion == "[This Version]")
				{
					ActualsVersion = "[This Model]";
				}

				BudgetVersion = map.GetValue("BudgetVersion", BudgetVersion);
				if (BudgetVersion == "[This Version]")
				{
					BudgetVersion = "[This Model]";
				}
			}
			Year = map.GetValue("DatasetYear", Year);
			TransactionType = map.GetValue("DatasetTransactionType", TransactionType);
			Subsystem = map.GetValue("DatasetSubsystem", Subsystem);
			map.DecodeObject("Accounts", Accounts);
			map.DecodeObject("Breaks", BreakData);
			// Guarded so that a map without this key keeps the IDLineNo default, rather than
			// taking whatever GetInt32 returns with its fallback of 0.
			if (map.ContainsKey("IDFormat"))
			{
				IDFormat = (ActivityIDFormat)map.GetInt32("IDFormat", 0);
			}
			ShowPostDate = map.GetValue("ShowPostDate", ShowPostDate);
			ShowTransactionType = map.GetValue("ShowTransactionType", ShowTransactionType);
			ShowSubsystem = map.GetValue("ShowSubsystem", ShowSubsystem);
			ShowReference = map.GetValue("ShowReference", ShowReference);
			ShowDescription = map.GetValue("ShowDescription", ShowDescription);
			map.DecodeObject("NumericFormat", NumericFormat);
			ShowFullAccount = map.GetValue("FullAccount", ShowFullAccount);
			SingleAccountColumn = map.GetValue("SingleAccountColumn", SingleAccountColumn);
			ShowRulerLines = map.GetValue("RulerLines", ShowRulerLines);
			map.DecodeObject("DateRange", DateRange);

			// Runs last, after base.MsgDecode and the break data have been decoded, so the breaks
			// pick up the body font from the decoded font list. If no font carries the Body ID,
			// PropagateBodyFont returns without changing anything.
			PropagateBodyFont(Fonts.FirstOrDefault(x => x.FontID == StandardFontIDs.Body));
		}


		/// <summary>
		/// Every break receives the same bodyFont instance as its default line font. Line breaks
		/// also get a new FontInfo built from it as their total font, so that total font is a
		/// separate object from the shared one.
		/// </summary>
		public void PropagateBodyFont(FontInfo bodyFont)
		{
			if (bodyFont == null)
			{
				return;
			}
			foreach (FinancialSectionBreak fsBreak in BreakData.Breaks)
			{
				fsBreak.DefaultLineFont = bodyFont;
				if (fsBreak.BreakType == SectionBreakType.Line)
				{
					fsBreak.TotalFont = new FontInfo(bodyFont);
				}
			}
		}
	}
}
