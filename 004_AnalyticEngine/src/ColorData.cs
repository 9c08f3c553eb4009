using System.Drawing;

namespace Analytic.Engine {
	public class ColorData : IMsgEncodable {
		public ColorData(int r, int g, int b) {
			Color = Color.FromArgb(r, g, b);
		}

		public ColorData(Color color) {
			Color = color;
		}

		/// <summary>
		/// Gets or sets the red color value.
		/// </summary>
		public int R {
			get {
				return Color.R;
			}
			set {
				Color = Color.FromArgb(value, G, B);
			}
		}

		/// <summary>
		/// Gets or sets the green color value.
		/// </summary>
		public int G {
			get {
				return Color.G;
			}
			set {
				Color = Color.FromArgb(R, value, B);
			}
		}

		/// <summary>
		/// Gets or sets the blue color value.
		/// </summary>
		public int B {
			get {
				return Color.B;
			}
			set {
				Color = Color.FromArgb(R, G, value);
			}
		}

		/// <summary>
		/// Gets the converted color.
		/// </summary>
		public Color Color { get; private set; }

		/// <summary>
		/// Resets the color to black.
		/// </summary>
		public void Clear() {
			Color = Color.Black;
		}

		#region MsgEncode / MsgDecode

		/// <summary>
		/// Fills this instance with the data from the passed in <see cref="Analytic.Engine.MsgData"/> object.
		/// </summary>
		/// <exception cref="Analytic.Engine.MsgDataTypeException">An invalid data type was passed in. Must be of type MsgDataObject.</exception>
		public void MsgDecode(MsgData data) {
			Clear();

			MsgDataMap obj = data as MsgDataMap;

			if (obj == null) {
				throw new MsgDataTypeException(GetType().Name);
			}

			int r = obj.GetInt32("R", 0);
			int g = obj.GetInt32("G", 0);
			int b = obj.GetInt32("B", 0);
			Color = Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Creates a <see cref="Analytic.Engine.MsgData"/> object from this instance.
		/// </summary>
		/// <returns>A <see cref="Analytic.Engine.MsgData"/> containing the member variable values of this instance.</returns>
		public MsgData MsgEncode() {
			MsgDataMap map = new MsgDataMap();
			map.PutValue("R", R);
			map.PutValue("G", G);
			map.PutValue("B", B);
			return map;
		}

		#endregion MsgEncode / MsgDecode

		/// <summary>
		/// Determines whether this color matches the comparison color.
		/// </summary>
		public bool Matches(Color color) {
			return R == color.R && G == color.G && B == color.B;
		}
	}
}
