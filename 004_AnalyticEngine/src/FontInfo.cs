/*
 * Describes a font by typeface, point size, style flags, color and display name, and converts it
 * to and from a MsgDataMap. Clear supplies the defaults (Calibri, 10 pt, regular, black, empty
 * display name) that constructors and MsgDecode start from, so keys missing from a message keep
 * those values. Style is stored as flags but sent as three separate booleans, which MsgDecode
 * combines again.
 */
using System;
using System.Drawing;

namespace Analytic.Engine
{
	/// <summary>
	/// Encapsulation of typeface, style, and size with MsgEncode/Decode for easy remoting
	/// </summary>
	public class FontInfo : IMsgEncodable
	{
		public int FontID { get; set; }

		/// <summary>
		/// The values are powers of two so they can be combined: Bold | Italic is 5. Bold, Italics
		/// and Underline each test a single bit.
		/// </summary>
		[Flags]
		public enum FontOptions { Regular = 0, Bold = 1, Underline = 2, Italic = 4 }

		public FontOptions Style { get; set; }

		public bool Bold { get { return (Style & FontOptions.Bold) != 0; } }
		public bool Italics { get { return (Style & FontOptions.Italic) != 0; } }
		public bool Underline { get { return (Style & FontOptions.Underline) != 0; } }

		/// <summary>
		/// Builds text such as "Calibri, 10 pt, Bold, Italics", appending the set styles in a fixed
		/// order.
		/// </summary>
		public string FontDescription
		{
			get
			{
				string s = string.Format("{0}, {1} pt", Typeface, PointSize);
				if (Bold) s += ", Bold";
				if (Italics) s += ", Italics";
				if (Underline) s += ", Underline";
				return s;
			}
		}

		public string Typeface { get; set; } = "Calibri";
		public float PointSize { get; set; } = 10f;
		public ColorData Color { get; set; } = new ColorData(System.Drawing.Color.Black);
		public string DisplayName { get; set; } = "";

		public FontInfo()
		{
			Clear();
		}

		public FontInfo(FontInfo font)
		{
			Clear();
			CopyFrom(font);
		}

		/// <summary>
		/// Does not call Clear; Color and DisplayName keep their initializer values, black and "".
		/// </summary>
		public FontInfo(string typeface, float pointSize, FontOptions style)
		{
			this.Typeface = typeface;
			this.PointSize = pointSize;
			this.Style = style;
		}

		public FontInfo(int id, string displayName, string typeface, float pointSize, FontOptions style = FontOptions.Regular)
		{
			this.FontID = id;
			this.DisplayName = displayName;
			this.Typeface = typeface;
			this.PointSize = pointSize;
			this.Style = style;
		}

		public FontInfo(int id, string typeface, float pointSize, FontOptions style = FontOptions.Regular)
		{
			this.FontID = id;
			this.Typeface = typeface;
			this.PointSize = pointSize;
			this.Style = style;
		}

		/// <summary>
		/// CopyFrom runs first, so the given id and display name replace the copied ones.
		/// </summary>
		public FontInfo(int id, string displayName, FontInfo font)
		{
			CopyFrom(font);
			this.FontID = id;
			this.DisplayName = displayName;
		}

		public void Clear()
		{
			PointSize = 10f;
			Typeface = "Calibri";
			this.Style = FontOptions.Regular;
			this.Color = new ColorData(System.Drawing.Color.Black);
			DisplayName = "";
		}

		public void CopyFontSpecs(FontInfo font)
		{
			this.PointSize = font.PointSize;
			this.Typeface = font.Typeface;
			this.Style = font.Style;
			this.Color = font.Color;
		}

		/// <summary>
		/// An empty DisplayName on the source leaves this font's name unchanged. FontID and the
		/// font specs are always copied.
		/// </summary>
		public void CopyFrom(FontInfo font)
		{
			this.FontID = font.FontID;
			if (font.DisplayName != "") this.DisplayName = font.DisplayName;
			this.PointSize = font.PointSize;
			this.Typeface = font.Typeface;
			this.Style = font.Style;
			this.Color = font.Color;
		}

		public MsgData MsgEncode()
		{
			var map = new MsgDataMap();
			map.PutValue("ID", FontID);
			map.PutValue("Typeface", Typeface);
			map.PutValue("PointSize", (double)PointSize);
			map.PutValue("Bold", Bold);
			map.PutValue("Italics", Italics);
			map.PutValue("Underline", Underline);
			map.PutValue("DisplayName", DisplayName);
			map.EncodeObject("Color", Color);
			return map;
		}

		public void MsgDecode(MsgData data)
		{
			// The reset happens before the type check, so even a rejected message leaves the font
			// at its defaults. Clear does not touch FontID, so it keeps its old value when the
			// message has no ID.
			Clear();
			if (data.Type != MsgDataType.Map) throw new MsgDataTypeException(GetType().Name);
			var map = (MsgDataMap)data;
			FontID = map.GetValue("ID", FontID);
			Typeface = map.GetValue("Typeface", Typeface);
			// PointSize travels as a double and is narrowed back to float, so a size such as 10.5
			// comes back unchanged.
			PointSize = (float)map.GetValue("PointSize", (double)PointSize);
			var bold = map.GetValue("Bold", false);
			var under = map.GetValue("Underline", false);
			var italic = map.GetValue("Italics", false);
			var o = FontOptions.Regular;
			if (bold) o |= FontOptions.Bold;
			if (under) o |= FontOptions.Underline;
			if (italic) o |= FontOptions.Italic;
			Style = o;
			// Color is decoded into the ColorData object that Clear just created.
			map.DecodeObject("Color", Color);
			DisplayName = map.GetValue("DisplayName", DisplayName);
		}
	}
}
