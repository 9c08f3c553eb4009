/*
 * Describes a badge's front and back element layouts, its bounds, its scale and a set of named
 * images, and converts them to and from a MsgDataMap. MsgDecode first calls Clear, so any key
 * absent from the map yields the reset value rather than the previous one. MsgEncode writes Bounds
 * as four doubles and writes the images as an array of maps, each holding an ID and a binary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class BadgeLayout : IMsgEncodable
	{
		public System.Drawing.RectangleF Bounds { get; set; }

		public List<LayoutElement> FrontLayoutElements { get; set; } = new List<LayoutElement>();

		public List<LayoutElement> BackLayoutElements { get; set; } = new List<LayoutElement>();

		public double Scale { get; set; } = 1.0;

		/// <summary>
		/// Image keys compare without regard to case, so IDs that differ only in case share one
		/// entry, and the one decoded later wins.
		/// </summary>
		public Dictionary<string, byte[]> Images { get; set; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		public BadgeLayout()
		{
			this.Clear();
		}

		public void Clear()
		{
			this.FrontLayoutElements.Clear();
			this.BackLayoutElements.Clear();
			this.Images.Clear();
			this.Bounds = new System.Drawing.RectangleF();
			this.Scale = 1.0;
		}

		//
		// IMsgEncodable
		//

		public void MsgDecode(MsgData data)
		{
			this.Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			// A missing coordinate defaults to 0; each value is read as a double and narrowed to
			// float.
			this.Bounds = new System.Drawing.RectangleF(
				(float)map.GetValue("Left", 0.0),
				(float)map.GetValue("Top", 0.0),
				(float)map.GetValue("Width", 0.0),
				(float)map.GetValue("Height", 0.0));

			this.Scale = map.GetValue("Scale", this.Scale);

			// If the map holds both ElementArray and FrontElementArray, the later assignment from
			// FrontElementArray wins; MsgEncode only ever writes FrontElementArray and
			// BackElementArray.
			if (map.ContainsKey("ElementArray"))
				this.FrontLayoutElements = map.GetArray("ElementArray")?.DecodeToList<LayoutElement>() ?? new List<LayoutElement>();

			if (map.ContainsKey("FrontElementArray"))
				this.FrontLayoutElements = map.GetArray("FrontElementArray")?.DecodeToList<LayoutElement>() ?? new List<LayoutElement>();

			if (map.ContainsKey("BackElementArray"))
				this.BackLayoutElements = map.GetArray("BackElementArray")?.DecodeToList<LayoutElement>() ?? new List<LayoutElement>();

			if (map.ContainsKey("ImageArray"))
			{
				// Cast throws InvalidCastException if any element of ImageArray is not a
				// MsgDataMap.
				foreach (var imageMap in map.GetArray("ImageArray").Cast<MsgDataMap>())
				{
					// An image without an ID is stored under the empty string, and one without
					// ImageBinary is stored as null.
					string id = imageMap.GetValue("ID", "");
					byte[] data1 = imageMap.GetBinary("ImageBinary")?.Data;
					this.Images[id] = data1;
				}
			}
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			map.PutValue("Left", (double)this.Bounds.Left);
			map.PutValue("Top", (double)this.Bounds.Top);
			map.PutValue("Width", (double)this.Bounds.Width);
			map.PutValue("Height", (double)this.Bounds.Height);
			map.PutValue("Scale", this.Scale);
			map.PutItem("FrontElementArray", MsgDataArray.CreateFromObjects(this.FrontLayoutElements));
			map.PutItem("BackElementArray", MsgDataArray.CreateFromObjects(this.BackLayoutElements));

			MsgDataArray imageArray = new MsgDataArray();
			// Null images are skipped, so an entry that was decoded with no binary is dropped on
			// the next encode.
			foreach (var kvp in this.Images.Where(x => x.Value != null))
			{
				MsgDataMap imageMap = new MsgDataMap();
				imageMap.PutValue("ID", kvp.Key);
				imageMap.PutItem("ImageBinary", new MsgDataBinary(kvp.Value));
				imageArray.AddItem(imageMap);
			}

			map.PutItem("ImageArray", imageArray);

			return map;
		}
	}
}
