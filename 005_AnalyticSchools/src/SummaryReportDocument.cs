/*
 * Holds the settings for a landscape summary report: account groups, financial data sources, a
 * numeric format, beginning-balance options, page-header display and five fonts. SetDefaults runs
 * from the constructor, Clear and MsgDecode, and clears the collections in place. Account groups
 * are stored under "ColumnArray" and data sources under "DataSourceArray". MsgDecode also accepts
 * a single source under "DataSource" and appends it after any array entries.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SummaryReportDocument : SSReportDocument
    {
        public List<SummaryReportAccountGroup> AccountGroups  { get; set; } = new();
        public List<FinancialDataSource> DataSources  { get; set; } = new();

        public bool DataSourcesByPage  { get; set; } = false;

        public NumericFormat NumericFormat { get; set; } = new NumericFormat();

        public bool ItemizeBeginningBalance { get; set; } = false;
        public bool BeginningBalanceFirst { get; set; } = false;
        public bool ComputeFutureBegBalance { get; set; } = false;

        public bool ShowPageHeaders { get; set; } = true;

        public SummaryReportDocument()
        {
            SetDefaults();
        }

        public override void Clear()
        {
            base.Clear();

            SetDefaults();
        }

        /// <summary>
        /// Resets the flags, clears the numeric format and both lists, and rebuilds the font list
        /// with Body (0), Total (1), Section Heading (2), Title (3) and Column Heading (1000).
        /// Apart from Body, each font is derived from a bold copy of the default font.
        /// </summary>
        private void SetDefaults()
        {
            PageSettings.Landscape = true;

            DataSourcesByPage = false;
            ItemizeBeginningBalance = false;
            BeginningBalanceFirst = false;
            ComputeFutureBegBalance = false;
            ShowPageHeaders = true;

            NumericFormat.Clear();
            AccountGroups.Clear();
            DataSources.Clear();

            Fonts.Clear();

            // Copied so that making it bold does not change the Body font, which is built from a
            // separate read of DefaultFont.
            FontInfo? basefont = new FontInfo(StandardFonts.DefaultFont);
            basefont.Style = FontInfo.FontOptions.Bold;

            FontInfo? totalFont = new FontInfo(basefont);

            FontInfo? titleFont = new FontInfo(basefont);
            // The title is two points larger than the base font, so an 8-point default gives a
            // 10-point title.
            titleFont.PointSize += 2;
            titleFont.Style = FontInfo.FontOptions.Bold;

            FontInfo? colheadfont = new FontInfo(basefont);

            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(1, "Total Font", basefont));
            Fonts.Add(new FontInfo(2, "Section Heading Font", totalFont));
            Fonts.Add(new FontInfo(3, "Title Font", titleFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", colheadfont));

        }

        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("base", base.MsgEncode());

            map.PutValue("DataSourcesByPage", DataSourcesByPage);

            // Account groups are written under "ColumnArray", in list order.
            MsgDataArray col = new MsgDataArray();
            foreach (SummaryReportAccountGroup grp in AccountGroups)
            {
                col.AddItem(grp.MsgEncode());
            }
            map.PutItem("ColumnArray", col);

            MsgDataArray src = new MsgDataArray();
            foreach (FinancialDataSource ds in DataSources)
            {
                src.AddItem(ds.MsgEncode());
            }
            map.PutItem("DataSourceArray", src);

            map.EncodeObject("NumericFormat", NumericFormat);

            map.PutValue("ItemizeBeginningBalance", ItemizeBeginningBalance);
            map.PutValue("BeginningBalanceFirst", BeginningBalanceFirst);
            map.PutValue("ComputeFutureBegBalance", ComputeFutureBegBalance);
            map.PutValue("ShowPageHeaders", ShowPageHeaders);

            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            // Defaults are set first, so each GetValue below falls back to the default value when
            // its key is absent.
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            DataSourcesByPage = map.GetValue("DataSourcesByPage", DataSourcesByPage);

            // A missing array leaves AccountGroups empty. Each item decodes into a new group, and
            // list order is kept.
            MsgDataArray? col = map.GetArray("ColumnArray");
            if (col != null)
            {
                foreach (MsgData item in col)
                {
                    SummaryReportAccountGroup grp = new SummaryReportAccountGroup();
                    grp.MsgDecode(item);
                    AccountGroups.Add(grp);
                }
            }

            MsgDataArray? src = map.GetArray("DataSourceArray");
            if (src != null)
            {
                foreach (MsgData item in src)
                {
                    FinancialDataSource? ds = new FinancialDataSource();
                    ds.MsgDecode(item);
                    DataSources.Add(ds);
                }
            }

            // A single object stored under "DataSource", if present, is decoded and added after
            // any array entries, so both forms can appear together.
            if (map.ContainsKey("DataSource"))
            {
                FinancialDataSource? ds = new FinancialDataSource();
                map.DecodeObject("DataSource", ds);
                DataSources.Add(ds);
            }

            // Decoded into the existing NumericFormat instance, which SetDefaults has just
            // cleared.
            map.DecodeObject("NumericFormat", NumericFormat);

            ItemizeBeginningBalance = map.GetValue("ItemizeBeginningBalance", ItemizeBeginningBalance);
            BeginningBalanceFirst = map.GetValue("BeginningBalanceFirst", BeginningBalanceFirst);
            ComputeFutureBegBalance = map.GetValue("ComputeFutureBegBalance", ComputeFutureBegBalance);
            ShowPageHeaders = map.GetValue("ShowPageHeaders", ShowPageHeaders);
        }
    }
}
