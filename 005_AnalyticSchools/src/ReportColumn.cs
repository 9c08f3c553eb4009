/*
 * Holds a report column's title, alignments, width, type, date and numeric formats, style flags
 * and side lines, along with its message-map encoding. Defaults live only in SetDefaults: the
 * constructor, Clear and MsgDecode all call it, so a decoded column starts from defaults. Enums
 * are written as ints, and NumericFormat is written as a nested object under its own key.
 */
using System.Drawing;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ReportColumn : IMsgEncodable
    {
        public string Title { get; set; } = "";
        public StringAlignment TitleAlignment { get; set; }
        public StringAlignment Alignment { get; set; }
        /// <summary>
        /// Width in inches
        /// </summary>
        public double ColumnWidth { get; set; }
        public SpecialColumnType ColumnType { get; set; }
        public DateFormat DateFormat { get; set; }
        public string DateSeparator { get; set; } = "/";
        public NumericFormat NumericFormat { get; set; } = new NumericFormat();
        public bool Bold { get; set; }
        public bool Italics { get; set; }
        public bool NegativeRed { get; set; }
        public bool GrayBackground { get; set; }
        public bool Hidden { get; set; }
        public bool EnableTotalling { get; set; }
        public bool DrawLeftLine { get; set; }
        public bool DrawRightLine { get; set; }

        /// <summary>
        /// Calls the private SetDefaults, not the virtual Clear, so no subclass override runs
        /// before the subclass constructor has.
        /// </summary>
        public ReportColumn()
        {
            SetDefaults();
        }

        public virtual void Clear()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            Title = "";
            TitleAlignment = StringAlignment.Near;
            Alignment = StringAlignment.Near;
            ColumnWidth = 1.0;
            ColumnType = SpecialColumnType.Normal;
            DateFormat = DateFormat.MM_DD_YY;
            DateSeparator = "/";
            // Replaces the NumericFormat with a new instance instead of resetting the old one, so
            // an object handed out earlier through the property is not altered.
            NumericFormat = new NumericFormat();
            Bold = false;
            Italics = false;
            NegativeRed = false;
            GrayBackground = false;
            Hidden = false;
            EnableTotalling = false;
            DrawLeftLine = false;
            DrawRightLine = false;
        }

        /// <summary>
        /// Each key matches its property name, and MsgDecode reads the same keys back, so renaming
        /// a key here needs the same change there.
        /// </summary>
        public virtual MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Title", Title);
            map.PutValue("TitleAlignment", (int)TitleAlignment);
            map.PutValue("Alignment", (int)Alignment);
            map.PutValue("ColumnWidth", ColumnWidth);
            map.PutValue("ColumnType", (int)ColumnType);
            map.PutValue("DateFormat", (int)DateFormat);
            map.PutValue("DateSeparator", DateSeparator);
            map.EncodeObject("NumericFormat", NumericFormat);
            map.PutValue("Bold", Bold);
            map.PutValue("Italics", Italics);
            map.PutValue("NegativeRed", NegativeRed);
            map.PutValue("GrayBackground", GrayBackground);
            map.PutValue("Hidden", Hidden);
            map.PutValue("EnableTotalling", EnableTotalling);
            map.PutValue("DrawLeftLine", DrawLeftLine);
            map.PutValue("DrawRightLine", DrawRightLine);

            return map;
        }

        public virtual void MsgDecode(MsgData data)
        {
            // Reset first so each GetValue below gets a default as its fallback, such as width
            // 1.0, Near alignments and separator "/" for a map holding only Title. Data that is
            // not a map still throws after this reset, leaving the column at its defaults.
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            Title = map.GetValue("Title", Title);
            TitleAlignment = (StringAlignment)map.GetValue("TitleAlignment", (int)TitleAlignment);
            Alignment = (StringAlignment)map.GetValue("Alignment", (int)Alignment);
            ColumnWidth = map.GetValue("ColumnWidth", ColumnWidth);
            ColumnType = (SpecialColumnType)map.GetValue("ColumnType", (int)ColumnType);
            DateFormat = (DateFormat)map.GetValue("DateFormat", (int)DateFormat);
            DateSeparator = map.GetValue("DateSeparator", DateSeparator);
            // Fills the NumericFormat that SetDefaults just created, in place, rather than
            // assigning a new one.
            map.DecodeObject("NumericFormat", NumericFormat);
            Bold = map.GetValue("Bold", Bold);
            Italics = map.GetValue("Italics", Italics);
            NegativeRed = map.GetValue("NegativeRed", NegativeRed);
            GrayBackground = map.GetValue("GrayBackground", GrayBackground);
            Hidden = map.GetValue("Hidden", Hidden);
            EnableTotalling = map.GetValue("EnableTotalling", EnableTotalling);
            DrawLeftLine = map.GetValue("DrawLeftLine", DrawLeftLine);
            DrawRightLine = map.GetValue("DrawRightLine", DrawRightLine);
        }
    }
}
