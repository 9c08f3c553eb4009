/*
 * Describes one grouping level in a report layout: its kind, display text, field, spacing, colors,
 * total border and the fonts for its heading and total lines. Clear restores the defaults and runs
 * from the constructor and at the start of MsgDecode. Clear takes the heading and total fonts as
 * copies of DefaultLineFont. SetBreakTypeDefaults sizes them from DefaultLineFont. So that font
 * has to be set first if they are to follow it. Several encoded keys differ from the property
 * names: DisplayCategory is stored as "FieldCategory", TopMargin as "LeadingSpace" and
 * BottomMargin as "TrailingSpace".
 */
using System.Drawing;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SectionBreak
    {
        /// <summary>
        /// A light gray of RGB 220, 220, 220, held in one public static field shared by every
        /// break.
        /// </summary>
        public static ColorData Gray = new ColorData(220, 220, 220);

        public SectionBreak()
        {
            Clear();
        }

        public bool IsGrandTotal
        {
            get; set;
        }

        public SectionBreakType BreakType { get; set; } = SectionBreakType.Line;

        public string DisplayCategory { get; set; } = "";
        public string DisplayName { get; set; } = "";

        public string FieldName { get; set; } = "";
        public bool ShowTotals { get; set; } = true;
        public bool ShowHeading { get; set; } = true;
        public double Indent { get; set; } = 0;
        public double TopMargin { get; set; } = 0;
        public double BottomMargin { get; set; } = 0;

        public ColorData HeadingBackground { get; set; } = new ColorData(Color.White);
        public ColorData TotalBackground { get; set; } = new ColorData(Color.White);
        public bool DrawHeadingBox { get; set; }
        public TotalBorder TotalBorder { get; set; }

        public FontInfo HeadingFont { get; set; } = StandardFonts.DefaultFont;
        public FontInfo TotalFont { get; set; } = StandardFonts.DefaultFont;

        public double BelowHeadingSpace { get; set; }
        public double AboveTotalSpace { get; set; }

        public FontInfo DefaultLineFont { get; set; } = StandardFonts.DefaultFont;

        /// <summary>
        /// Heading and total fonts become new copies of DefaultLineFont, so later in-place edits
        /// such as those in SetBreakTypeDefaults do not touch the line font. DefaultLineFont itself
        /// is not reset here. The background colors also get new white instances.
        /// </summary>
        public virtual void Clear()
        {
            BreakType = SectionBreakType.Line;
            IsGrandTotal = false;

            DisplayCategory = "";
            DisplayName = "";
            FieldName = "";
            ShowTotals = true;
            ShowHeading = true;
            Indent = 0;
            TopMargin = 0;
            BottomMargin = 0;
            BelowHeadingSpace = 0;
            AboveTotalSpace = 0;

            DrawHeadingBox = false;
            TotalBorder = TotalBorder.None;
            HeadingBackground = new ColorData(Color.White);
            TotalBackground = new ColorData(Color.White);

            HeadingFont = new FontInfo(DefaultLineFont);
            TotalFont = new FontInfo(DefaultLineFont);
        }

        public virtual MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("BreakType", (int)BreakType);
            map.PutValue("IsGrandTotal", IsGrandTotal);
            map.PutValue("FieldCategory", DisplayCategory);
            map.PutValue("DisplayName", DisplayName);
            map.PutValue("FieldName", FieldName);
            map.PutValue("ShowTotals", ShowTotals);
            map.PutValue("ShowHeading", ShowHeading);
            map.PutValue("Indent", Indent);
            map.PutValue("LeadingSpace", TopMargin);
            map.PutValue("TrailingSpace", BottomMargin);

            map.EncodeObject("HeadingColor", HeadingBackground);
            map.EncodeObject("TotalColor", TotalBackground);
            map.PutValue("HeadingBox", DrawHeadingBox);
            map.PutValue("TotalBorder", (int)TotalBorder);
            map.EncodeObject("HeadingFont", HeadingFont);
            map.EncodeObject("TotalFont", TotalFont);
            map.PutValue("BelowHeadingSpace", BelowHeadingSpace);
            map.PutValue("AboveTotalSpace", AboveTotalSpace);

            return map;
        }

        public virtual void MsgDecode(MsgData data)
        {
            // Clear runs first, so a missing key falls back to its cleared value. ShowTotals and
            // ShowHeading pass their current value (true after Clear) as the fallback. The two
            // enum keys are cast from integers and are read only when present.
            Clear();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("BreakType"))
                BreakType = (SectionBreakType)map.GetInt32("BreakType");

            IsGrandTotal = map.GetValue("IsGrandTotal", false);
            DisplayCategory = map.GetValue("FieldCategory", "");
            DisplayName = map.GetValue("DisplayName", "");
            FieldName = map.GetValue("FieldName", "");
            ShowTotals = map.GetValue("ShowTotals", ShowTotals);
            ShowHeading = map.GetValue("ShowHeading", ShowHeading);
            Indent = map.GetValue("Indent", 0.0);
            TopMargin = map.GetValue("LeadingSpace", 0.0);
            BottomMargin = map.GetValue("TrailingSpace", 0.0);

            // Colors and fonts are decoded into the instances Clear has just created.
            map.DecodeObject("HeadingColor", HeadingBackground);
            map.DecodeObject("TotalColor", TotalBackground);
            DrawHeadingBox = map.GetValue("HeadingBox", false);

            if (map.ContainsKey("TotalBorder"))
                TotalBorder = (TotalBorder)map.GetInt32("TotalBorder");

            map.DecodeObject("HeadingFont", HeadingFont);
            map.DecodeObject("TotalFont", TotalFont);
            BelowHeadingSpace = map.GetValue("BelowHeadingSpace", 0.0);
            AboveTotalSpace = map.GetValue("AboveTotalSpace", 0.0);
        }

        /// <summary>
        /// The grand total label overrides everything else. Otherwise a category of "Fund" and a
        /// name of "General" give "Fund: General", and an empty category gives just "General".
        /// </summary>
        public override string ToString()
        {
            if (IsGrandTotal)
                return "Grand Total";

            return (DisplayCategory != "" ? DisplayCategory + ": " : "") + DisplayName;
        }

        /// <summary>
        /// Page and Section set heading and total fonts to the line font's size, bold, with the
        /// Section heading also italic. Section and Total set margins of 0.05 at top and bottom, an
        /// indent of zero and a single line above the total. Page uses a double line above the
        /// total and leaves margins unchanged. Line only resets the total font to a copy of the
        /// line font. Page, Section and Total change the existing font objects in place.
        /// </summary>
        public void SetBreakTypeDefaults()
        {
            switch (BreakType)
            {
                case SectionBreakType.Page:
                    HeadingFont.PointSize = DefaultLineFont.PointSize;
                    HeadingFont.Style = FontInfo.FontOptions.Bold;
                    TotalFont.PointSize = DefaultLineFont.PointSize;
                    TotalFont.Style = FontInfo.FontOptions.Bold;
                    TotalBorder = TotalBorder.DoubleLineAbove;
                    break;

                case SectionBreakType.Section:
                    HeadingFont.PointSize = DefaultLineFont.PointSize;
                    HeadingFont.Style = FontInfo.FontOptions.Italic | FontInfo.FontOptions.Bold;
                    TotalFont.PointSize = DefaultLineFont.PointSize;
                    TotalFont.Style = FontInfo.FontOptions.Bold;
                    TopMargin = BottomMargin = .05;
                    Indent = 0;
                    TotalBorder = TotalBorder.SingleLineAbove;
                    break;

                case SectionBreakType.Total:
                    TotalFont.PointSize = DefaultLineFont.PointSize;
                    TotalFont.Style = FontInfo.FontOptions.Bold;
                    TopMargin = BottomMargin = .05;
                    Indent = 0;
                    TotalBorder = TotalBorder.SingleLineAbove;
                    break;

                case SectionBreakType.Line:
                    TotalFont = new FontInfo(DefaultLineFont);
                    break;
            }
        }
    }
}
