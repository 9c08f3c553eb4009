/*
 * Holds the settings for a landscape roll-up report on top of the shared SSReportDocument
 * settings: a year string, an account selection, financial section breaks and an ordered list of
 * column data sources. The constructor, Clear and MsgDecode all go through SetDefaults, so each
 * one starts from empty collections and the two standard fonts. MsgEncode nests the base encoding
 * under "base" and writes its own keys beside it. MsgDecode reads those keys back, rebuilds the
 * columns one at a time and then passes the body font to every section break. SetChart is a
 * separate call, and it is what links chart fields to chart-typed breaks.
 */
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class RollupReportDocument : SSReportDocument
    {
        private FinancialSectionBreakData _sectionBreaks = new FinancialSectionBreakData();
        private List<FinancialDataSource> _columns = new List<FinancialDataSource>();
        private AccountSelectionCollection _accounts = new AccountSelectionCollection();
        private string _year = "";

        /// <summary>
        /// Kept here as well as in the break data, so that SetChart can look up chart fields by
        /// code.
        /// </summary>
        private Chart? _chart = null;

        public RollupReportDocument()
        {
            SetDefaults();
        }

        public string Year
        {
            get { return _year; }
            set { _year = value; }
        }

        public AccountSelectionCollection Accounts
        {
            get { return _accounts; }
            set { _accounts = value; }
        }

        public FinancialSectionBreakData BreakData
        {
            get { return _sectionBreaks; }
            set { _sectionBreaks = value; }
        }


        public List<FinancialDataSource> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        /// <summary>
        /// Stores the chart here and in the break data. It then fills ChartField on each
        /// chart-typed break that has none, looking the field up by the break's ChartFieldCode.
        /// Breaks that already have a field are left as they are, and a null chart fills nothing.
        /// </summary>
        public void SetChart(Chart? chart)
        {
            _chart = chart;
            _sectionBreaks.Chart = chart;

            foreach (FinancialSectionBreak brk in _sectionBreaks.Breaks)
            {
                if (brk.FieldType == FinancialFieldType.Chart)
                {
                    if (brk.ChartField == null && _chart != null)
                    {
                        brk.ChartField = _chart.GetChartField(brk.ChartFieldCode);
                    }
                }
            }
        }

        public override void Clear()
        {
            base.Clear();

            SetDefaults();
        }

        /// <summary>
        /// Empties the collections in place instead of replacing them, so any list a caller got
        /// from Columns before a Clear or decode is still this document's list. Fonts are reset to
        /// Body (ID 0) and Column Heading (ID 1000) only.
        /// </summary>
        private void SetDefaults()
        {
            PageSettings.Landscape = true;

            _sectionBreaks.Clear();
            _columns.Clear();
            _accounts.Clear();
            _year = "";

            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
         
        }

        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("base", base.MsgEncode());

            map.PutValue("Year", _year);
            map.EncodeObject("Accounts", _accounts);
            map.EncodeObject("Breaks", _sectionBreaks);

            MsgDataArray arr = new MsgDataArray();

            // Columns are encoded in list order, so decoding appends them back in the same order.
            foreach (FinancialDataSource col in _columns)
            {
                arr.AddItem(col.MsgEncode());
            }

            map.PutItem("Columns", arr);

            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            // Resetting first means a key missing from the data leaves its default in place rather
            // than an old value, and the columns list is empty before decoded columns are
            // appended.
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }
            
            map.GetValue("Year", ref _year);
            map.DecodeObject("Accounts", _accounts);
            map.DecodeObject("Breaks", _sectionBreaks);

            MsgDataArray? arr = map.GetArray("Columns");

            if (arr != null)
            {
                foreach (MsgData item in arr)
                {
                    FinancialDataSource col = new FinancialDataSource();

                    col.MsgDecode(item);
                    _columns.Add(col);
                }
            }

            // The body font is looked up after decoding. If no font has the Body ID,
            // PropagateBodyFont receives null and does nothing.
            PropagateBodyFont(Fonts.FirstOrDefault(x => x.FontID == StandardFontIDs.Body));
        }

        /// <summary>
        /// Sets the given font as every break's default line font. Breaks of type Line also take it
        /// as their total font. Other break types keep their own total font.
        /// </summary>
        public void PropagateBodyFont(FontInfo? bodyFont)
        {
            if (bodyFont == null)
                return;

            foreach (FinancialSectionBreak brk in _sectionBreaks.Breaks)
            {
                brk.DefaultLineFont = bodyFont;

                if (brk.BreakType == SectionBreakType.Line)
                {
                    brk.TotalFont = bodyFont;
                }
            }
        }
    }
}
