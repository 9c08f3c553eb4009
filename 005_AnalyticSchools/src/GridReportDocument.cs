/*
 * A report document whose content is a GridDataTable. It is serialized as the base encoding under
 * "base" plus the table's own encoding under "Grid". Clear resets the base and then rebuilds the
 * font list with only the body and column heading fonts. The constructor adds nothing beyond the
 * base constructor.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class GridReportDocument: SSReportDocument
    {
        //*--
        //*-- Fields
        //*--
        private GridDataTable _table = new GridDataTable();
        
        //*--
        //*-- Properties
        //*--
        public GridDataTable DataTable { get => _table; set => _table = value; }


        //*---------------------------------
        //*-- constructor
        //*---------------------------------
        public GridReportDocument() : base()
        {
            // nothing to do here
        }   // constructor


        //*---------------------------
        //*-- Clear
        //*---------------------------
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }   // Clear


        //*---------------------------
        //*-- SetDefaults
        //*---------------------------
        private void SetDefaults()
        {
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }   // SetDefaults


        //*-----------------------------
        //*-- MsgDecode
        //*-----------------------------
        public override void MsgDecode(MsgData data)
        {
            // Unlike the other documents, this one applies no defaults before decoding, and it
            // reads the base and grid entries without checking that they exist. The table decodes
            // into the existing instance.
            var map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(this.GetType().Name);

            base.MsgDecode(map.GetItem("Base"));

            _table.MsgDecode(map.GetItem("Grid"));
        }   // MsgDecode


        //******************************************************
        //*-- MsgEncode
        //******************************************************
        public override MsgData MsgEncode()
        {
            // Writes the base encoding and then the table's encoding, each as a nested item of one
            // map.
            MsgDataMap data = new MsgDataMap();
            data.PutItem("base", base.MsgEncode());
            data.PutItem("Grid", _table.MsgEncode());

            return data;
        }   // MsgEncode
    }   // class GridReportDocument
}   // namespace Analytic.Schools
