/*
 * Holds the settings for a financial detail report: the account selection, how lines break into
 * sections, which columns and numeric formats to show, the date range, and the dataset to draw
 * from (kind, version, year, transaction type, subsystem). The constructor, Clear and MsgDecode
 * reset through SetDefaults. MsgEncode and MsgDecode keep the base encoding under "base" beside
 * the document's own keys. SetChart links a chart to the break data and resolves chart fields by
 * code. MsgDecode ends by pushing the body font onto each section break through PropagateBodyFont.
 */
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Groups the dataset selection. Version and Year start as the placeholder strings "[This
    /// Model]" and "[This Year]", and the document stores all four strings as plain values.
    /// </summary>
    public class FinancialDatasetValue
    {
        public FinancialDataset Dataset { get; set; }
        public string Version { get; set; } = "[This Model]";
        public string Year { get; set; } = "[This Year]";
        public string TransactionType { get; set; } = "";
        public string Subsystem { get; set; } = "";
    }   // class FinancialDatasetValue


    public class FinancialDetailReportDocument: SSReportDocument
    {
        //*--
        //*-- Fields
        Chart? _chart;


        //*--
        //*-- Properties
        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();
        /// <summary>
        /// BreakData has no setter, so it is cleared and decoded in place. SetChart and
        /// PropagateBodyFont always work on this same instance.
        /// </summary>
        public FinancialSectionBreakData BreakData { get; } = new FinancialSectionBreakData();
        public DetailIDFormat IDFormat { get; set; }
        public bool ShowPostDate { get; set; }
        public bool ShowTransactionType { get; set; }
        public bool ShowSubsystem { get; set; }
        public bool ShowReference { get; set; }
        public bool ShowDescription { get; set; }
        public NumericFormat BudgetNumericFormat { get; set; } = new NumericFormat();
        public NumericFormat FteNumericFormat { get; set; } = new NumericFormat();
        public bool ShowFullAccount { get; set; }
        public bool SingleAccountColumn { get; set; }
        public bool ShowRulerLines { get; set; }
        public FinancialAliasedDateRange DateRange { get; set; } = new FinancialAliasedDateRange();
        public FinancialDatasetValue Dataset { get; set; } = new FinancialDatasetValue();


        //*--
        //*-- constructor
        public FinancialDetailReportDocument()
        {
            SetDefaults();
        }   // constructor


        /// <summary>
        /// Stores the chart here and on BreakData. It then fills ChartField, looked up by
        /// ChartFieldCode, for each Chart-type break in BreakData.Breaks that has none yet. Breaks
        /// already resolved, and everything in BreakData.Sort, are left untouched. BreakData keeps
        /// the chart through its own Clear, so breaks decoded afterwards are resolved as they are
        /// read.
        /// </summary>
        public void SetChart(Chart chart)
        {
            _chart = chart;
            BreakData.Chart = chart;

            foreach (FinancialSectionBreak breakData in BreakData.Breaks)
                if (breakData.FieldType == FinancialFieldType.Chart && breakData.ChartField == null)
                    breakData.ChartField = _chart.GetChartField(breakData.ChartFieldCode);
        }   // SetChart


        //*----------------------------------
        //*-- Clear
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }   // Clear


        //*---------------------------------
        //*-- SetDefaults
        private void SetDefaults()
        {
            // set page stuff
            PageSettings.Landscape = true;
            PageBorders = Analytic.Schools.PageBorders.ColumnsFooter;

            // Both are cleared rather than replaced. BreakData's Clear leaves its Chart in place,
            // so a chart set earlier still applies to later decoding.
            BreakData.Clear();
            Accounts.Clear();

            IDFormat = DetailIDFormat.IDLineNo;
            ShowPostDate = true;
            ShowTransactionType = false;
            ShowSubsystem = false;
            ShowReference = false;
            ShowDescription = true;
            // Budget amounts default to 2 decimal places and FTE values to 4. Both show zero as
            // zero and negatives with a minus sign.
            BudgetNumericFormat.DecimalPlaces = 2;
            BudgetNumericFormat.ZeroFormat = ZeroFormat.Zero;
            BudgetNumericFormat.NegativeFormat = NegativeFormat.MinusSign;
            FteNumericFormat.DecimalPlaces = 4;
            FteNumericFormat.ZeroFormat = ZeroFormat.Zero;
            FteNumericFormat.NegativeFormat = NegativeFormat.MinusSign;
            ShowFullAccount = false;
            SingleAccountColumn = false;
            ShowRulerLines = false;
            DateRange.Clear();

            Dataset.Dataset = FinancialDataset.Budget;
            Dataset.Version = "[This Model]";
            Dataset.Year = "[This Year]";
            Dataset.TransactionType = "";
            Dataset.Subsystem = "";

            // This document's font list has only the body and column heading fonts.
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }   // SetDefaults


        //*----------------------------
        //*-- MsgEncode
        public override MsgData MsgEncode()
        {
            // The two enums are stored differently. IDFormat is stored as its integer value and
            // read back with GetInt32. Dataset.Dataset is stored by name via ToString and read
            // back with GetEnumValue. So renumbering DetailIDFormat, or renaming a
            // FinancialDataset member, changes how stored documents decode.
            MsgDataMap data = new MsgDataMap();
            data.PutItem("base", base.MsgEncode());

            data.EncodeObject("Accounts", Accounts);
            data.EncodeObject("Breaks", BreakData);
            data.PutValue("IDFormat", (int)IDFormat);
            data.PutValue("ShowPostDate", ShowPostDate);
            data.PutValue("ShowTransactionType", ShowTransactionType);
            data.PutValue("ShowSubsystem", ShowSubsystem);
            data.PutValue("ShowReference", ShowReference);
            data.PutValue("ShowDescription", ShowDescription);
            data.EncodeObject("BudgetNumericFormat", BudgetNumericFormat);
            data.EncodeObject("FTENumericFormat", FteNumericFormat);
            // ShowFullAccount and ShowRulerLines use the keys "FullAccount" and "RulerLines", and
            // FteNumericFormat uses "FTENumericFormat". MsgDecode must use the same strings.
            data.PutValue("FullAccount", ShowFullAccount);
            data.PutValue("SingleAccountColumn", SingleAccountColumn);
            data.PutValue("RulerLines", ShowRulerLines);
            data.PutValue("Dataset", Dataset.Dataset.ToString());
            data.PutValue("DatasetYear", Dataset.Year);
            data.PutValue("DatasetVersion", Dataset.Version);
            data.PutValue("DatasetSubsystem", Dataset.Subsystem);
            data.PutValue("DatasetTransactionType", Dataset.TransactionType);
            data.EncodeObject("DateRange", DateRange);
            return data;
        }   // MsgEncode


        //*--------------------------------
        //*-- MsgDecode
        public override void MsgDecode(MsgData data)
        {
            // Resetting first makes missing keys leave default values. It also clears BreakData
            // and Accounts before they are decoded into.
            SetDefaults();

            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(this.GetType().Name);

            if (map.ContainsKey("base"))
                base.MsgDecode(map.GetItem("Base"));

            map.DecodeObject("Accounts", Accounts);
            map.DecodeObject("Breaks", BreakData);

            // IDFormat is replaced only when its key exists; otherwise it stays IDLineNo from
            // SetDefaults.
            if (map.ContainsKey("IDFormat"))
                IDFormat = (DetailIDFormat)map.GetInt32("IDFormat", 0);

            ShowPostDate = map.GetValue("ShowPostDate", ShowPostDate);
            ShowTransactionType = map.GetValue("ShowTransactionType", ShowTransactionType);
            ShowSubsystem = map.GetValue("ShowSubsystem", ShowSubsystem);
            ShowReference = map.GetValue("ShowReference", ShowReference);
            ShowDescription = map.GetValue("ShowDescription", ShowDescription);
            map.DecodeObject("BudgetNumericFormat", BudgetNumericFormat);
            map.DecodeObject("FTENumericFormat", FteNumericFormat);
            ShowFullAccount = map.GetValue("FullAccount", ShowFullAccount);
            SingleAccountColumn = map.GetValue("SingleAccountColumn", SingleAccountColumn);
            ShowRulerLines = map.GetValue("RulerLines", ShowRulerLines);
            Dataset.Dataset = map.GetEnumValue("Dataset", Dataset.Dataset);
            // A stored version of "[This Version]" is read as "[This Model]". Any other stored
            // string passes through unchanged, and a missing version or year falls back to "[This
            // Model]" or "[This Year]".
            string version = "[This Model]";
            string year = "[This Year]";
            version = map.GetValue("DatasetVersion", version);
            year = map.GetValue("DatasetYear", year);
            if (version == "[This Version]")
                version = "[This Model]";

            Dataset.Version = version;
            Dataset.Year = year;
            Dataset.Subsystem = map.GetValue("DatasetSubsystem", Dataset.Subsystem);
            Dataset.TransactionType = map.GetValue("DatasetTransactionType", Dataset.TransactionType);
            map.DecodeObject("DateRange", DateRange);

            // This runs last, so it takes the Body font from whatever the base decoding left in
            // Fonts and applies it to the breaks just decoded. If no font has the Body ID, nothing
            // changes.
            PropagateBodyFont(Fonts.FirstOrDefault(x => x.FontID == StandardFontIDs.Body));
        }   // MsgDecode


        /// <summary>
        /// Sets each break's DefaultLineFont to bodyFont. For Line-type breaks only, it also sets
        /// TotalFont to a new FontInfo built from bodyFont; other break types keep their TotalFont.
        /// A null font returns at once, and only BreakData.Breaks is visited, not BreakData.Sort.
        /// </summary>
        public void PropagateBodyFont(FontInfo? bodyFont)
        {
            if (bodyFont == null)
                return;

            foreach (FinancialSectionBreak breakInfo in BreakData.Breaks)
            {
                breakInfo.DefaultLineFont = bodyFont;

                if (breakInfo.BreakType == SectionBreakType.Line)
                    breakInfo.TotalFont = new FontInfo(bodyFont);
            }
        }   // PropagateBodyFont
    }   // class FinancialDetailReportDocument
}   // namespace Analytic.Schools
