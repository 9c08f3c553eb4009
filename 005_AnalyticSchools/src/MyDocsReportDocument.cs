using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the MyDocs report
    /// </summary>
    public class MyDocsReportDocument : SSReportDocument
    {
        public const string CurrentUserValue = "#CURRENTUSER";

        private string _userID = "";

        #region Properties

        public string UserID
        {
            get => _userID;
            set => _userID = value;
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MyDocsReportDocument()
        {
            SetDefaults();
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
        private void SetDefaults()
        {
            _userID = "";
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.PutValue("UserID", _userID);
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
            val.GetValue("UserID", ref _userID);
        }
    }
}
