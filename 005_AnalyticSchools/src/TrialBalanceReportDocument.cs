/*
 * Holds the settings of a trial balance report: shown columns, numeric format, date range,
 * accounts, section breaks and the dataset to read. These sit on top of the base report document.
 * SetDefaults restores the initial state on construction, on Clear and before each decode, so keys
 * missing from stored data keep those values. After decoding, the body font is pushed into the
 * section breaks. SetChart supplies the chart that chart-type breaks resolve their fields against.
 */
using System;
using System.Drawing;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class TrialBalanceReportDocument : SSReportDocument
    {
        /// <summary>
        /// Set only through SetChart, which also gives the same chart to BreakData.
        /// </summary>
        private Chart Chart { get; set; }

        public TrialBalanceIDFormat IDFormat { get; set; }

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

        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

        public FinancialSectionBreakData BreakData { get; set; } = new FinancialSectionBreakData();

        public FinancialDatasetValue Dataset { get; set; } = new FinancialDatasetValue();

        public TrialBalanceReportDocument() {
            SetDefaults();
        }

        /// <summary>
        /// Breaks that already have a ChartField keep it. Only chart-type breaks without one are
        /// looked up by ChartFieldCode, so the chart must be non-null whenever such a break exists.
        /// </summary>
        public void SetChart(Chart chart) {
            Chart = chart;
            BreakData.Chart = chart;

            foreach (FinancialSectionBreak breakItem in BreakData.Breaks) {
                if (breakItem.FieldType == FinancialFieldType.Chart && breakItem.ChartField == null) {
                    breakItem.ChartField = Chart.GetChartField(breakItem.ChartFieldCode);
                }
            }
        }

        /// <summary>
        /// The base is cleared first so the defaults below are applied last.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }

        /// <summary>
        /// The bracketed Version and Year values are placeholder text stored as is. The font list
        /// is rebuilt with exactly the body and column heading entries.
        /// </summary>
        private void SetDefaults() {
            PageSettings.Landscape = true;
            PageBorders = PageBorders.ColumnsFooter;
            BreakData.Clear();
            Accounts.Clear();

            IDFormat = TrialBalanceIDFormat.IDLineNo;
            ShowPostDate = true;
            ShowTransactionType = false;
            ShowSubsystem = false;
            ShowReference = false;
            ShowDescription = true;
            ShowFullAccount = false;
            SingleAccountColumn = false;
            ShowRulerLines = false;

            NumericFormat.Clear();
            DateRange.Clear();

            Dataset.Dataset = FinancialDataset.Budget;
            Dataset.Version = "[This Model]";
            Dataset.Year = "[This Year]";
            Dataset.TransactionType = "";
            Dataset.Subsystem = "";

            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// IDFormat is written as its integer and Dataset as its enum name. Some keys differ from
        /// property names, such as FullAccount and RulerLines. Decoding reads the same keys, so
        /// renaming one must change both methods.
        /// </summary>
        public override MsgData MsgEncode()
        {
            MsgDataMap msgData = new MsgDataMap();

            msgData.PutItem("base", base.MsgEncode());
            msgData.EncodeObject("Accounts", Accounts);
            msgData.EncodeObject("Breaks", BreakData);

            msgData.PutValue("IDFormat", (int)this.IDFormat);
            msgData.PutValue("ShowPostDate", this.ShowPostDate);
            msgData.PutValue("ShowTransactionType", this.ShowTransactionType);
            msgData.PutValue("ShowSubsystem", this.ShowSubsystem);
            msgData.PutValue("ShowReference", this.ShowReference);
            msgData.PutValue("ShowDescription", this.ShowDescription);

            msgData.EncodeObject("NumericFormat", NumericFormat);

            msgData.PutValue("FullAccount", this.ShowFullAccount);
            msgData.PutValue("SingleAccountColumn", this.SingleAccountColumn);
            msgData.PutValue("RulerLines", ShowRulerLines);
            msgData.PutValue("Dataset", Dataset.Dataset.ToString());
            msgData.PutValue("DatasetVersion", Dataset.Version);
            msgData.PutValue("DatasetYear", Dataset.Year);
            msgData.PutValue("DatasetSubsystem", Dataset.Subsystem);
            msgData.PutValue("DatasetTransactionType", Dataset.TransactionType);

            msgData.EncodeObject("DateRange", DateRange);

            return msgData;
        }

        public override void MsgDecode(MsgData data)
        {
            // Defaults come first, so any key missing from the stored data keeps its default
            // value.
            SetDefaults();

            MsgDataMap msgData = data as MsgDataMap;
            if (msgData == null) {
                throw new MsgDataTypeException(this.GetType().Name);
            }

            if (msgData.ContainsKey("base")) {
                base.MsgDecode(msgData.GetItem("Base"));
            }
            
            msgData.DecodeObject("Accounts", Accounts);
            msgData.DecodeObject("Breaks", BreakData);

            // Without the key, IDFormat stays IDLineNo from SetDefaults.
            if (msgData.ContainsKey("IDFormat")) {
                IDFormat = (TrialBalanceIDFormat)msgData.GetInt32("IDFormat", 0);
            }
            
            ShowPostDate = msgData.GetValue("ShowPostDate", ShowPostDate);
            ShowTransactionType = msgData.GetValue("ShowTransactionType", ShowTransactionType);
            ShowSubsystem = msgData.GetValue("ShowSubsystem", ShowSubsystem);
            ShowReference = msgData.GetValue("ShowReference", ShowReference);
            ShowDescription = msgData.GetValue("ShowDescription", ShowDescription);

            msgData.DecodeObject("NumericFormat", NumericFormat);
            
            ShowFullAccount = msgData.GetValue("FullAccount", ShowFullAccount);
            SingleAccountColumn = msgData.GetValue("SingleAccountColumn", SingleAccountColumn);
            ShowRulerLines = msgData.GetValue("RulerLines", ShowRulerLines);
            
            this.Dataset.Dataset = msgData.GetEnumValue("Dataset", this.Dataset.Dataset);
            // A stored version of [This Version] is read as [This Model]. A missing version or
            // year keeps these starting placeholders.
            string datasetVersion = "[This Model]";
            string datasetYear = "[This Year]";
            msgData.GetValue("DatasetVersion", ref datasetVersion);
            if (datasetVersion == "[This Version]")
            {
                datasetVersion = "[This Model]";
            }
            msgData.GetValue("DatasetYear", ref datasetYear);
            this.Dataset.Version = datasetVersion;
            this.Dataset.Year = datasetYear;
            this.Dataset.TransactionType = msgData.GetValue("DatasetTransactionType", Dataset.TransactionType);
            this.Dataset.Subsystem = msgData.GetValue("DatasetSubsystem", Dataset.Subsystem);

            msgData.DecodeObject("DateRange", DateRange);

            // This runs after the breaks are decoded so each of them receives the body font. If
            // Fonts holds no body entry, nothing changes.
            PropagateBodyFont(Fonts.FirstOrDefault(x => x.FontID == StandardFontIDs.Body));
        }

        /// <summary>
        /// Every break shares the same body font object as its line font. Only Line breaks also get
        /// a total font, built as a new FontInfo from it. A null font leaves the breaks untouched.
        /// </summary>
        public void PropagateBodyFont(FontInfo bodyFont) {
            if (bodyFont == null) {
                return;
            }

            foreach (FinancialSectionBreak breakItem in BreakData.Breaks) {
                breakItem.DefaultLineFont = bodyFont;

                if (breakItem.BreakType == SectionBreakType.Line) {
                    breakItem.TotalFont = new FontInfo(bodyFont);
                }
            }
        }
    }
}
