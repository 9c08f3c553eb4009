using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the Position Budget Report
    /// </summary>
    public class PositionBudgetReportDocument : HRReportDocument
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="chart">Chart of accounts</param>
        public PositionBudgetReportDocument(Chart chart)
        {
            SetDefaults();
            if (chart != null)
            {
                Accounts.AddDefaultAccount(chart);
            }
        }

        /// <summary>
        /// Clear the document
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }

        /// <summary>
        /// Set up the default values
        /// </summary>
        public override void SetDefaults()
        {
            base.SetDefaults();
            Accounts.Clear();
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.EncodeObject("Accounts", Accounts);
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                base.MsgDecode(val.GetItem("Base"));
            }
            val.DecodeObject("Accounts", Accounts);
        }
    }
}
