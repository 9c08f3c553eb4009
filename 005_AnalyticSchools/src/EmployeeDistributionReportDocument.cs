/*
 * Holds the options for a landscape employee distribution report: whether position or employee
 * found sets are used, and whether SSNs are shown and masked. The options sit in private fields
 * behind plain properties and are saved and restored through a MsgDataMap. The constructor, Clear
 * and MsgDecode each reset them through SetDefaults, which also builds a four-entry font list.
 */
using System.Drawing;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class EmployeeDistributionReportDocument : SSReportDocument
	{
		private bool _usePositionFoundSet;
		public bool UsePositionFoundSet { get => _usePositionFoundSet; set => _usePositionFoundSet = value; }

		private bool _useEmployeeFoundSet;
		public bool UseEmployeeFoundSet { get => _useEmployeeFoundSet; set => _useEmployeeFoundSet = value; }

		private bool _showSSN;
		public bool ShowSSN { get => _showSSN; set => _showSSN = value; }

		private bool _maskSSN;
		public bool MaskSSN { get => _maskSSN; set => _maskSSN = value; }


		public EmployeeDistributionReportDocument()
		{
			SetDefaults();
		}

		public override void Clear()
		{
			base.Clear();
			SetDefaults();
		}

		private void SetDefaults()
		{
			_usePositionFoundSet = false;
			_useEmployeeFoundSet = false;
			_showSSN = false;
			_maskSSN = false;
			PageSettings.Landscape = true;

			FontInfo baseFont = StandardFonts.DefaultFont;
			// The name font is the default font in bold italic. The total font starts from it but
			// resets to the default point size and to bold alone, dropping the italic.
			FontInfo nameFont = new FontInfo(baseFont) { Style = FontInfo.FontOptions.Bold | FontInfo.FontOptions.Italic };
			FontInfo totalFont = new FontInfo(nameFont) { PointSize = baseFont.PointSize, Style = FontInfo.FontOptions.Bold};

			// The font list is rebuilt from empty, so after SetDefaults it holds exactly these
			// four fonts.
			Fonts.Clear();
			Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
			Fonts.Add(new FontInfo(1, "Name Font", nameFont));
			Fonts.Add(new FontInfo(2, "Total Font", totalFont));
			Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
		}

		public override MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutItem("base", base.MsgEncode());
			map.PutValue("UsePositionFoundSet", _usePositionFoundSet);
			map.PutValue("UseEmployeeFoundSet", _useEmployeeFoundSet);
			map.PutValue("ShowSSN", _showSSN);
			map.PutValue("MaskSSN", _maskSSN);
			return map;
		}

		public override void MsgDecode(MsgData data)
		{
			SetDefaults();
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
			{
				throw new MsgDataTypeException(GetType().Name);
			}

			if (map.ContainsKey("base"))
			{
				base.MsgDecode(map.GetItem("base"));
			}

			// The ref overloads pass the backing fields directly, and those fields already hold
			// the SetDefaults values when the reads start.
			map.GetValue("UsePositionFoundSet", ref _usePositionFoundSet);
			map.GetValue("UseEmployeeFoundSet", ref _useEmployeeFoundSet);
			map.GetValue("ShowSSN", ref _showSSN);
			map.GetValue("MaskSSN", ref _maskSSN);
		}
	}
}
