/*
 * Holds the options for an employee assignment letter report: which employees and positions to
 * include, optional text before and after the body, a long set of section toggles, and the stipend
 * types to list. SetDefaults sets the baseline of an empty header and footer, margins of 100 on
 * each side, most sections switched on, six stipend types and a three-entry font list. The
 * constructor, Clear and MsgDecode all start from that baseline. MsgEncode and MsgDecode write and
 * read the same keys, several of which differ from the property names. Stipend types travel as a
 * list of enum names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class AssignmentLetterReportDocument : SSReportDocument
	{
		public bool CurrentEmployeeOnly { get; set; }
		public bool UsePositionFoundSet { get; set; }
		public bool FilterPositions { get; set; }
		public bool UseEmployeeFoundSet { get; set; }
		public bool UseLetterLayout { get; set; }
		public string BeforeBody { get; set; } = "";
		public string AfterBody { get; set; } = "";
		// Report Options
		public bool ShowPrimaryJobOnly { get; set; }
		public bool ShowAssignments { get; set; }
		public bool ShowAssignmentDates { get; set; }
		public bool ShowStipends { get; set; }
		public bool ShowStatus { get; set; }
		public bool ShowSteps { get; set; }
		public bool ShowEmails { get; set; }
		public bool ShowSalary { get; set; }
		public bool ShowMonthlyPayrollAmount { get; set; }
		public bool ShowHourlyBaseSalary { get; set; }
		public bool ShowHourlyExtraPay { get; set; }
		public bool ShowHourlyTotalSalary { get; set; }
		public bool ShowFTE { get; set; }
		public bool ShowEvaluations { get; set; }
		public bool ShowBenefits { get; set; }
		public bool ShowRetirement { get; set; }
		public bool ShowStatutory { get; set; }
		public bool ShowHW { get; set; }
		public bool ShowEmployeeBenefits { get; set; }
		public bool ShowEmployerBenefits { get; set; }
		public bool ShowTier { get; set; }
		public bool ShowTotalCompensation { get; set; }
		public bool ShowCompensationHistory { get; set; }
		public bool ShowCompensationSummary { get; set; }
		public bool ShowHireDate { get; set; }
		public bool ShowManager { get; set; }
		public bool ShowSupervisor { get; set; }
		public List<ExtraPayType> StipendTypeList { get; set; } = new List<ExtraPayType>();

		public AssignmentLetterReportDocument()
		{
			SetDefaults();
		}

		public override void Clear()
		{
			base.Clear();
			// SetDefaults runs after base.Clear, so the header and footer end up empty and the
			// margins and fonts set there are the last ones written.
			SetDefaults();
		}

		private void SetDefaults()
		{
			// Header and footer start empty for this report.
			Header.Clear();
			Footer.Clear();
			CurrentEmployeeOnly = true;
			UsePositionFoundSet = false;
			UseEmployeeFoundSet = false;
			FilterPositions = false;
			AfterBody = "";
			BeforeBody = "";
			UseLetterLayout = false;
			// Among the Show flags, ShowPrimaryJobOnly, ShowHireDate, ShowBenefits,
			// ShowCompensationHistory and ShowCompensationSummary start false, and every other one
			// starts true.
			ShowPrimaryJobOnly = false;
			ShowAssignments = true;
			ShowAssignmentDates = true;
			ShowStipends = true;
			ShowStatus = true;
			ShowSteps = true;
			ShowEmails = true;
			ShowSalary = true;
			ShowMonthlyPayrollAmount = true;
			ShowHourlyBaseSalary = true;
			ShowHourlyExtraPay = true;
			ShowHourlyTotalSalary = true;
			ShowFTE = true;
			ShowEvaluations = true;
			ShowManager = true;
			ShowSupervisor = true;
			ShowHireDate = false;
			ShowBenefits = false;
			ShowStatutory = true;
			ShowRetirement = true;
			ShowHW = true;
			ShowEmployeeBenefits = true;
			ShowEmployerBenefits = true;
			ShowTier = true;
			ShowTotalCompensation = true;
			ShowCompensationHistory = false;
			ShowCompensationSummary = false;
			PageSettings.Margins.Left = 100;
			PageSettings.Margins.Right = 100;
			PageSettings.Margins.Top = 100;
			PageSettings.Margins.Bottom = 100;
			// Cleared before adding, so repeated SetDefaults calls leave exactly these six types
			// rather than appending duplicates.
			StipendTypeList.Clear();
			StipendTypeList.Add(ExtraPayType.Degree);
			StipendTypeList.Add(ExtraPayType.EmpStipend);
			StipendTypeList.Add(ExtraPayType.Longevity);
			StipendTypeList.Add(ExtraPayType.ProfessionalGrowth);
			StipendTypeList.Add(ExtraPayType.Stipend);
			StipendTypeList.Add(ExtraPayType.Vacation);

			// Default Fonts
			FontInfo baseFont = new FontInfo("Arial", 10f, FontInfo.FontOptions.Regular);
			FontInfo dataFont = new FontInfo("Arial", 8f, FontInfo.FontOptions.Regular);
			// The name font starts from the 10-point Arial body font and becomes 10 + 3 = 13-point
			// bold. The data font is a separate 8-point regular Arial.
			FontInfo nameFont = new FontInfo(baseFont);
			nameFont.PointSize += 3f;
			nameFont.Style = FontInfo.FontOptions.Bold;

			// Rebuilt from empty, so after SetDefaults the list holds exactly three fonts: Body,
			// plus the plain IDs 1 for name and address and 2 for data.
			Fonts.Clear();
			Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", baseFont));
			Fonts.Add(new FontInfo(1, "Name/Address Font", nameFont));
			Fonts.Add(new FontInfo(2, "Data Font", dataFont));
		}

		/// <summary>
		/// Key names differ from property names in three places: ShowMonthlyPayrollAmount is
		/// written as "ShowMonthlyAmount", ShowManager as "ShowEvalManager" and ShowSupervisor as
		/// "ShowEvalSupervisor". MsgDecode must use the same strings.
		/// </summary>
		public override MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutItem("base", base.MsgEncode());
			map.PutValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
			map.PutValue("UsePositionFoundSet", UsePositionFoundSet);
			map.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
			map.PutValue("FilterPositions", FilterPositions);
			map.PutValue("BeforeBody", BeforeBody);
			map.PutValue("AfterBody", AfterBody);
			map.PutValue("UseLetterLayout", UseLetterLayout);
			map.PutValue("ShowPrimaryJobOnly", ShowPrimaryJobOnly);
			map.PutValue("ShowAssignments", ShowAssignments);
			map.PutValue("ShowAssignmentDates", ShowAssignmentDates);
			map.PutValue("ShowStipends", ShowStipends);
			map.PutValue("ShowStatus", ShowStatus);
			map.PutValue("ShowSteps", ShowSteps);
			map.PutValue("ShowSalary", ShowSalary);
			map.PutValue("ShowMonthlyAmount", ShowMonthlyPayrollAmount);
			map.PutValue("ShowHourlyBaseSalary", ShowHourlyBaseSalary);
			map.PutValue("ShowHourlyExtraPay", ShowHourlyExtraPay);
			map.PutValue("ShowHourlyTotalSalary", ShowHourlyTotalSalary);
			map.PutValue("ShowFTE", ShowFTE);
			map.PutValue("ShowEmails", ShowEmails);
			map.PutValue("ShowEvaluations", ShowEvaluations);
			map.PutValue("ShowHireDate", ShowHireDate);
			map.PutValue("ShowBenefits", ShowBenefits);
			map.PutValue("ShowStatutory", ShowStatutory);
			map.PutValue("ShowRetirement", ShowRetirement);
			map.PutValue("ShowHW", ShowHW);
			map.PutValue("ShowEmployerBenefits", ShowEmployerBenefits);
			map.PutValue("ShowEmployeeBenefits", ShowEmployeeBenefits);
			map.PutValue("ShowTier", ShowTier);
			map.PutValue("ShowTotalCompensation", ShowTotalCompensation);
			map.PutValue("ShowCompensationHistory", ShowCompensationHistory);
			map.PutValue("ShowCompensationSummary", ShowCompensationSummary);
			map.PutValue("ShowEvalManager", ShowManager);
			map.PutValue("ShowEvalSupervisor", ShowSupervisor);
			// Stipend types are stored by enum name through ToString, so saved data depends on the
			// member names rather than their numeric values. For example, the default list is
			// written as "Degree", "EmpStipend", "Longevity", "ProfessionalGrowth", "Stipend",
			// "Vacation".
			List<string> stipendList = new List<string>();
			foreach (ExtraPayType type in StipendTypeList)
			{
				stipendList.Add(type.ToString());
			}
			map.PutItem("StipendTypeArray", stipendList.MsgEncode());
			return map;
		}

		public override void MsgDecode(MsgData data)
		{
			// Defaults first, so each read below passes the value just set as its fallback, and
			// base.MsgDecode then applies saved base state on top.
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
			CurrentEmployeeOnly = map.GetValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
			UsePositionFoundSet = map.GetValue("UsePositionFoundSet", UsePositionFoundSet);
			UseEmployeeFoundSet = map.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
			FilterPositions = map.GetValue("FilterPositions", FilterPositions);
			BeforeBody = map.GetValue("BeforeBody", BeforeBody);
			AfterBody = map.GetValue("AfterBody", AfterBody);
			UseLetterLayout = map.GetValue("UseLetterLayout", UseLetterLayout);
			ShowPrimaryJobOnly = map.GetValue("ShowPrimaryJobOnly", ShowPrimaryJobOnly);
			ShowAssignments = map.GetValue("ShowAssignments", ShowAssignments);
			ShowAssignmentDates = map.GetValue("ShowAssignmentDates", ShowAssignmentDates);
			ShowStipends = map.GetValue("ShowStipends", ShowStipends);
			ShowStatus = map.GetValue("ShowStatus", ShowStatus);
			ShowSteps = map.GetValue("ShowSteps", ShowSteps);
			ShowSalary = map.GetValue("ShowSalary", ShowSalary);
			ShowMonthlyPayrollAmount = map.GetValue("ShowMonthlyAmount", ShowMonthlyPayrollAmount);
			ShowHourlyBaseSalary = map.GetValue("ShowHourlyBaseSalary", ShowHourlyBaseSalary);
			ShowHourlyExtraPay = map.GetValue("ShowHourlyExtraPay", ShowHourlyExtraPay);
			ShowHourlyTotalSalary = map.GetValue("ShowHourlyTotalSalary", ShowHourlyTotalSalary);
			ShowFTE = map.GetValue("ShowFTE", ShowFTE);
			ShowEmails = map.GetValue("ShowEmails", ShowEmails);
			ShowEvaluations = map.GetValue("ShowEvaluations", ShowEvaluations);
			ShowHireDate = map.GetValue("ShowHireDate", ShowHireDate);
			ShowBenefits = map.GetValue("ShowBenefits", ShowBenefits);
			ShowStatutory = map.GetValue("ShowStatutory", ShowStatutory);
			ShowRetirement = map.GetValue("ShowRetirement", ShowRetirement);
			ShowHW = map.GetValue("ShowHW", ShowHW);
			ShowEmployerBenefits = map.GetValue("ShowEmployerBenefits", ShowEmployerBenefits);
			ShowEmployeeBenefits = map.GetValue("ShowEmployeeBenefits", ShowEmployeeBenefits);
			ShowTier = map.GetValue("ShowTier", ShowTier);
			ShowTotalCompensation = map.GetValue("ShowTotalCompensation", ShowTotalCompensation);
			ShowCompensationHistory = map.GetValue("ShowCompensationHistory", ShowCompensationHistory);
			ShowCompensationSummary = map.GetValue("ShowCompensationSummary", ShowCompensationSummary);
			ShowManager = map.GetValue("ShowEvalManager", ShowManager);
			ShowSupervisor = map.GetValue("ShowEvalSupervisor", ShowSupervisor);
			// The defaults just set are discarded here, so the decoded array fully replaces the
			// stipend list, and an empty array leaves no types selected.
			StipendTypeList.Clear();
			List<string> stipendList = new List<string>();
			stipendList.MsgDecode(map.GetItem("StipendTypeArray"));
			foreach (string stipendName in stipendList)
			{
				// Enum.Parse as called here is case-sensitive and throws ArgumentException for a
				// name no ExtraPayType member has. That aborts the decode after all the earlier
				// properties have already been assigned.
				ExtraPayType type = (ExtraPayType)Enum.Parse(typeof(ExtraPayType), stipendName);
				StipendTypeList.Add(type);
			}
		}


	}
}
