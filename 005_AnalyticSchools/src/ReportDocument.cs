/*
 * Holds a report's fonts, header, footer and page settings, and converts them to and from a
 * MsgDataMap. The constructor, Clear and MsgDecode all start from SetDefaults: no fonts, a cleared
 * header and footer, portrait Letter paper and equal margins. MsgEncode flattens PageSettings into
 * separate scalar keys, and MsgDecode rebuilds PaperSize and Margins from those keys.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ReportDocument : IMsgEncodable
    {
        public List<FontInfo> Fonts { get; set; } = new List<FontInfo>();
        public Header Header { get; set; } = new Header();
        public Header Footer { get; set; } = new Header();
        public PageSettings PageSettings { get; set; } = new PageSettings();

        public ReportDocument()
        {
            SetDefaults();
        }

        public virtual void Clear()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            Fonts.Clear();
            Header.Clear();
            Footer.Clear();
            PageSettings.Landscape = false;
            // System.Drawing.Printing sizes are in hundredths of an inch, so 850 by 1100 is 8.5 by
            // 11 inches, and each margin below is one inch.
            PageSettings.PaperSize = new PaperSize("Letter", 850, 1100);
            PageSettings.Margins = new Margins(100, 100, 100, 100);
        }

        public virtual MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("Fonts", MsgDataArray.CreateFromObjects(Fonts));
            map.EncodeObject("Header", Header);
            map.EncodeObject("Footer", Footer);
            map.PutValue("Landscape", PageSettings.Landscape);
            map.PutValue("PaperName", PageSettings.PaperSize.PaperName);
            map.PutValue("PaperWidth", PageSettings.PaperSize.Width);
            map.PutValue("PaperHeight", PageSettings.PaperSize.Height);
            map.PutValue("LeftMargin", PageSettings.Margins.Left);
            map.PutValue("RightMargin", PageSettings.Margins.Right);
            map.PutValue("TopMargin", PageSettings.Margins.Top);
            map.PutValue("BottomMargin", PageSettings.Margins.Bottom);

            return map;
        }

        public virtual void MsgDecode(MsgData data)
        {
            // Null or any other non-map throws, naming the runtime type, so a subclass reports its
            // own name.
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            // Each fallback below is the just-reset default, not a value left from before the
            // decode.
            SetDefaults();

            // Without a Fonts array the cleared list stays; with one, Fonts becomes a new list.
            Fonts = map.GetArray("Fonts")?.DecodeToList<FontInfo>() ?? Fonts;
            map.DecodeObject("Header", Header);
            map.DecodeObject("Footer", Footer);
            PageSettings.Landscape = map.GetValue("Landscape", PageSettings.Landscape);
            PageSettings.PaperSize = new PaperSize(map.GetValue("PaperName", PageSettings.PaperSize.PaperName),
                map.GetValue("PaperWidth", PageSettings.PaperSize.Width), map.GetValue("PaperHeight", PageSettings.PaperSize.Height));
            PageSettings.Margins = new Margins(map.GetValue("LeftMargin", PageSettings.Margins.Left), map.GetValue("RightMargin", PageSettings.Margins.Right),
                map.GetValue("TopMargin", PageSettings.Margins.Top), map.GetValue("BottomMargin", PageSettings.Margins.Bottom));
        }
    }
}
