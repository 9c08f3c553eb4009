/*
 * Holds the options for a credential report and saves them to and restores them from a MsgDataMap.
 * The options cover whether expired credentials are hidden, whether found sets are used for
 * positions or employees, and which credential details are included. The constructor, Clear and
 * MsgDecode all reset through SetDefaults. SetDefaults turns every include option on and builds a
 * three-entry font list with bold name and title fonts larger than the default.
 */
using System.Drawing;
using Analytic.Engine;


namespace Analytic.Schools
{
	public class CredentialReportDocument : SSReportDocument
	{
		/// <summary>
		/// These initializers give the same values that SetDefaults assigns, and the constructor
		/// runs SetDefaults anyway.
		/// </summary>
		public bool HideExpiredCredentials { get; set; } = true;
		public bool UsePositionFoundSet { get; set; }
		public bool UseEmployeeFoundSet { get; set; }
		public bool IncludeEmpID { get; set; } = true;
		public bool IncludeSSN { get; set; } = true;
		public bool IncludeBasis { get; set; } = true;
		public bool IncludeDocumentID { get; set; } = true;
		public bool IncludeTerm { get; set; } = true;
		public bool IncludeIssueDate { get; set; } = true;
		public bool IncludeExpireDate { get; set; } = true;
		public bool IncludeSubjects { get; set; } = true;
		public bool IncludeRenewals { get; set; } = true;
		public bool IncludeAuthorizations { get; set; } = true;
		public bool IncludeNotes { get; set; } = true;

		public CredentialReportDocument()
		{
			SetDefaults();
		}

		public override void Clear()
		{
			base.Clear();
			// SetDefaults runs after base.Clear, so these option values and the font list are the
			// last ones written.
			SetDefaults();
		}

		private void SetDefaults()
		{
			HideExpiredCredentials = true;
			UsePositionFoundSet = false;
			UseEmployeeFoundSet = false;
			IncludeEmpID = true;
			IncludeSSN = true;
			IncludeBasis = true;
			IncludeDocumentID = true;
			IncludeTerm = true;
			IncludeIssueDate = true;
			IncludeExpireDate = true;
			IncludeSubjects = true;
			IncludeRenewals = true;
			IncludeAuthorizations = true;
			IncludeNotes = true;

			// Default Fonts
			FontInfo baseFont = StandardFonts.DefaultFont;
			// The name font is the default font two points larger and bold, and the title font is
			// one point larger and bold. For a 9-point default, that gives an 11-point name font
			// and a 10-point title font.
			FontInfo nameFont = new FontInfo(baseFont);
			nameFont.PointSize += 2f;
			nameFont.Style = FontInfo.FontOptions.Bold;
			FontInfo titleFont = new FontInfo(baseFont)
			{
				PointSize = baseFont.PointSize + 1f, 
				Style = FontInfo.FontOptions.Bold
			};

			// The font list is rebuilt from empty with the Body ID and the plain IDs 1 and 2, and
			// the body entry uses the same StandardFonts.DefaultFont as baseFont.
			Fonts.Clear();
			Fonts.Add(new FontInfo(StandardFontIDs.Body, "Main Detail Font", StandardFonts.DefaultFont));
			Fonts.Add(new FontInfo(1, "Employee Name Font", nameFont));
			Fonts.Add(new FontInfo(2, "Credential Title Font", titleFont));
		}

		public override MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutItem("base", base.MsgEncode());
			// HideExpiredCredentials is stored under the key "ActiveCredentialsOnly", and
			// MsgDecode reads that same key back into it.
			map.PutValue("ActiveCredentialsOnly", HideExpiredCredentials);
			map.PutValue("UsePositionFoundSet", UsePositionFoundSet);
			map.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
			map.PutValue("IncludeEmpID", IncludeEmpID);
			map.PutValue("IncludeSSN", IncludeSSN);
			map.PutValue("IncludeBasis", IncludeBasis);
			map.PutValue("IncludeDocumentID", IncludeDocumentID);
			map.PutValue("IncludeTerm", IncludeTerm);
			map.PutValue("IncludeIssueDate", IncludeIssueDate);
			map.PutValue("IncludeExpireDate", IncludeExpireDate);
			map.PutValue("IncludeSubjects", IncludeSubjects);
			map.PutValue("IncludeRenewals", IncludeRenewals);
			map.PutValue("IncludeAuthorizations", IncludeAuthorizations);
			map.PutValue("IncludeNotes", IncludeNotes);
			return map;
		}

		public override void MsgDecode(MsgData data)
		{
			// Defaults first, then base state, then this class's flags, with each read passing the
			// value just set as its fallback.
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
			HideExpiredCredentials = map.GetValue("ActiveCredentialsOnly", HideExpiredCredentials);
			UsePositionFoundSet = map.GetValue("UsePositionFoundSet", UsePositionFoundSet);
			UseEmployeeFoundSet = map.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
			IncludeEmpID = map.GetValue("IncludeEmpID", IncludeEmpID);
			IncludeSSN = map.GetValue("IncludeSSN", IncludeSSN);
			IncludeBasis = map.GetValue("IncludeBasis", IncludeBasis);
			IncludeDocumentID = map.GetValue("IncludeDocumentID", IncludeDocumentID);
			IncludeTerm = map.GetValue("IncludeTerm", IncludeTerm);
			IncludeIssueDate = map.GetValue("IncludeIssueDate", IncludeIssueDate);
			IncludeExpireDate = map.GetValue("IncludeExpireDate", IncludeExpireDate);
			IncludeSubjects = map.GetValue("IncludeSubjects", IncludeSubjects);
			IncludeRenewals = map.GetValue("IncludeRenewals", IncludeRenewals);
			IncludeAuthorizations = map.GetValue("IncludeAuthorizations", IncludeAuthorizations);
			IncludeNotes = map.GetValue("IncludeNotes", IncludeNotes);
		}
	}
}
