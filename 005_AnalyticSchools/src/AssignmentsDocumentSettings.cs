/*
 * Holds the options for an assignments document on top of the shared DocumentSettings and converts
 * them to and from a MsgDataMap. MsgEncode starts from the map built by the base class and adds
 * this class's keys. MsgDecode reads its own keys first and then hands the same map to the base
 * decoder. A key absent from the map leaves the property at its current value, so a fresh instance
 * keeps its initializer defaults, such as ShowStatus, ShowSteps and ShowDepartment being true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class AssignmentsDocumentSettings : DocumentSettings
	{
		public int Year { get; set; }

		public bool ShowAssignmentDates { get; set; }

		public bool ShowMonthlyPayrollAmount { get; set; }

		public bool ShowHourlyBaseSalary { get; set; }

		public bool ShowStipends { get; set; }

		public bool ShowStatus { get; set; } = true;

		public bool ShowSteps { get; set; } = true;

		public bool ShowDepartment { get; set; } = true;

		public List<ExtraPayType> StipendTypes { get; set; } = new List<ExtraPayType>();

		public AssignmentsDocumentSettings()
			: base()
		{
			// Only the parameterless constructor seeds this one employee entry; the MsgData
			// constructor does not add it.
			this.Participants = new List<DocumentParticipant>()
			{
				new DocumentParticipant() { Type = DocumentParticipantType.Employee, Action = DocumentParticipantAction.None }
			};
		}

		public AssignmentsDocumentSettings(MsgData data)
		{
			this.MsgDecode(data);
		}

		//
		// IMsgEncodable
		//

		public override MsgData MsgEncode()
		{
			MsgDataMap map = base.MsgEncode() as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			map.PutValue("Year", this.Year);
			map.PutValue("ShowStatus", this.ShowStatus);
			map.PutValue("ShowSteps", this.ShowSteps);
			map.PutValue("ShowAssignmentDates", this.ShowAssignmentDates);
			map.PutValue("ShowMonthlyPayrollAmount", this.ShowMonthlyPayrollAmount);
			// The property is stored under the key ShowHourlyBasePay, and MsgDecode reads that
			// same key, so both sides must change together.
			map.PutValue("ShowHourlyBasePay", this.ShowHourlyBaseSalary);
			map.PutValue("ShowStipends", this.ShowStipends);
			map.PutValue("ShowDepartment", this.ShowDepartment);

			// Stipend types are written as their enum names, as an array of strings.
			map.PutItem("StipendTypeArray", this.StipendTypes.Select(x => x.ToString()).MsgEncode());

			return map;
		}

		public override void MsgDecode(MsgData data)
		{
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			this.Year = map.GetValue("Year", this.Year);
			this.ShowStatus = map.GetValue("ShowStatus", this.ShowStatus);
			this.ShowSteps = map.GetValue("ShowSteps", this.ShowSteps);
			this.ShowAssignmentDates = map.GetValue("ShowAssignmentDates", this.ShowAssignmentDates);
			this.ShowMonthlyPayrollAmount = map.GetValue("ShowMonthlyPayrollAmount", this.ShowMonthlyPayrollAmount);
			this.ShowHourlyBaseSalary = map.GetValue("ShowHourlyBasePay", this.ShowHourlyBaseSalary);
			this.ShowStipends = map.GetValue("ShowStipends", this.ShowStipends);
			this.ShowDepartment = map.GetValue("ShowDepartment", this.ShowDepartment);
			
			// Cleared even when the key is missing, so a decode without StipendTypeArray leaves an
			// empty list rather than the previous selection.
			this.StipendTypes.Clear();
			if (map.ContainsKey("StipendTypeArray"))
			{
				var list = new List<string>();
				list.MsgDecode(map.GetItem("StipendTypeArray"));
				foreach (var str in list)
				{
					// Names that do not parse as an ExtraPayType are dropped silently; an array
					// holding one valid name and one unknown string decodes to a single type.
					if (Enum.TryParse(str, out ExtraPayType value))
						this.StipendTypes.Add(value);
				}
			}

			// The base decode runs after this class's fields are set.
			base.MsgDecode(map);
		}
	}
}
