/*
 * Describes one positioned, styled text element of a layout and round-trips it through a
 * MsgDataMap. Encoding writes each property under its own key. Enums are stored as names, the
 * color as an ARGB integer, the font style as an int, and floats as doubles. Decoding reads each
 * key back, using the current value as the fallback.
 */
using System;
using System.Drawing;
using Analytic.Engine;

namespace Analytic.Schools {
	/// <summary>
	/// Represents a single element of a badge layout or a certificate layout.
	/// </summary>
	public class LayoutElement : IMsgEncodable {
		//Structure
		public LayoutElementType Type { get; set; }
		public Color Color { get; set; } = Color.Black;
		public RectangleF Bounds { get; set; }
		public string Text { get; set; } = "";
		public string FontTypeface { get; set; } = "Arial";
		public float FontSize { get; set; } = 12;
		public FontStyle FontStyle { get; set; }
		public ContentAlignment Alignment { get; set; } = ContentAlignment.TopLeft;
		public bool AllCaps { get; set; }
		public AutoFitOrientation AutoFitOrientation { get; set; } = AutoFitOrientation.X;

		public LayoutElement() {
			Clear();
		}
		/// <summary>
		/// Resets the bounds, text, font face and size, alignment and caps, but leaves Type, Color,
		/// FontStyle and AutoFitOrientation as they are.
		/// </summary>
		public virtual void Clear() {
			Bounds = new RectangleF();
			Text = "";
			FontTypeface = "Arial";
			FontSize = 12;
			Alignment = ContentAlignment.TopLeft;
			AllCaps = false;
		}
		/// <summary>
		/// Decoding starts from the object as it is, so fields absent from the map keep their
		/// existing values.
		/// </summary>
		public virtual void MsgDecode(MsgData data) {
			MsgDataMap encoded = data as MsgDataMap;
			if (encoded == null) {
				throw new MsgDataTypeException(GetType().Name);
			}

			LayoutElementType type;
			// An enum name that is missing or does not parse keeps the current value, and the same
			// holds for Alignment and AutoFitOrientation below.
			if (Enum.TryParse<LayoutElementType>(encoded.GetValue("Type", Type.ToString()), out type)) {
				Type = type;
			}
			Color = Color.FromArgb(encoded.GetValue("Color", Color.ToArgb()));
			// Unlike the other fields, missing bound keys fall back to zero rather than to the
			// current Bounds.
			Bounds = new RectangleF((float)encoded.GetValue("Left", (double)0), (float)encoded.GetValue("Top", (double)0), 
				(float)encoded.GetValue("Width", (double)0), (float)encoded.GetValue("Height", (double)0));
            Text = encoded.GetValue("Text", Text);
			AllCaps = encoded.GetValue("AllCaps", AllCaps);
			FontTypeface = encoded.GetValue("FontTypeface", FontTypeface);
            FontSize = (float)encoded.GetValue("FontSize", (double)FontSize);
            FontStyle = (FontStyle)encoded.GetValue("FontStyle", (int)FontStyle);
			ContentAlignment alignment;
			if (Enum.TryParse<ContentAlignment>(encoded.GetValue("Alignment", Alignment.ToString()), out alignment)) {
				Alignment = alignment;
			}

			AutoFitOrientation aforientation;
			if (Enum.TryParse<AutoFitOrientation>(encoded.GetValue("AutoFitOrientation", AutoFitOrientation.ToString()), out aforientation)) {
				AutoFitOrientation = aforientation;
			}
		}
		public virtual MsgData MsgEncode() {
			MsgDataMap encoded = new MsgDataMap();

			encoded.PutValue("Type", Type.ToString());
			encoded.PutValue("Color", Color.ToArgb());
			encoded.PutValue("Left", (double)Bounds.Left);
			encoded.PutValue("Top", (double)Bounds.Top);
			encoded.PutValue("Width", (double)Bounds.Width);
			encoded.PutValue("Height", (double)Bounds.Height);
			encoded.PutValue("Text", Text);
			encoded.PutValue("AllCaps", AllCaps);
			encoded.PutValue("FontTypeface", FontTypeface);
			encoded.PutValue("FontSize", (double)FontSize);
			encoded.PutValue("FontStyle", (int)FontStyle);
			encoded.PutValue("Alignment", Alignment.ToString());
			encoded.PutValue("AutoFitOrientation", AutoFitOrientation.ToString());

			return encoded;
		}
	}
}
