/*
 * Holds one manager record: title, department, optional superior and employee IDs, account
 * selections, task and report-group names, and audit fields. Clone makes an independent copy and
 * Clear resets everything. MsgEncode and MsgDecode move the record through a MsgDataMap, with the
 * two name lists as arrays and Accounts as a nested object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class Manager : IMsgEncodable
	{
		public int ManagerID { get; set; }
		public string Title { get; set; } = "";
		public string Department { get; set; } = "";
		public int? SuperiorID { get; set; }
		public int? EmpID { get; set; }
		public string EmployeeName { get; set; } = "";
		public int PositionCount { get; set; }
		public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();
		public DateTime Timestamp { get; set; }
		public string UserID { get; set; } = "";
		public string SuperiorTitle { get; set; } = "";
		public string Type { get; set; } = "";

		public List<string> Tasks { get; set; } = new List<string>();
		public List<string> ReportGroups { get; set; } = new List<string>();

		public Manager()
		{
			Clear();
		}

		public override string ToString()
		{
			// For ManagerID 12 and Title "Principal" this gives "12 - Principal". A non-empty
			// EmployeeName is appended in parentheses.
			return ManagerID.ToString() + " - " + Title + ((EmployeeName != "") ? " (" + EmployeeName + ")" : "");
		}

		public object Clone()
		{
			Manager clone = new Manager()
			{
				ManagerID = ManagerID,
				Title = Title,
				Department = Department,
				SuperiorID = SuperiorID,
				EmpID = EmpID,
				EmployeeName = EmployeeName,
				PositionCount = PositionCount,
				Timestamp = Timestamp,
				UserID = UserID,
				SuperiorTitle = SuperiorTitle,
				Type = Type,
			};

			// Accounts is filled through Copy, and the two name lists are rebuilt as new lists.
			// Changing the clone's lists therefore leaves this manager's lists unchanged.
			clone.Accounts.Copy(Accounts);
			clone.Tasks = new List<string>(Tasks);
			clone.ReportGroups = new List<string>(ReportGroups);

			return clone;
		}

		public void Clear()
		{
			ManagerID = 0;
			Title = "";
			Department = "";
			SuperiorID = null;
			EmployeeName = "";
			EmpID = null;
			PositionCount = 0;
			Accounts.Clear();
			Timestamp = StandardValues.DefaultDate;
			UserID = "";
			SuperiorTitle = "";
			Type = "";
			Tasks.Clear();
			ReportGroups.Clear();
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("Timestamp", Timestamp);
			map.PutValue("UserID", UserID);
			map.PutValue("ManagerID", ManagerID);
			map.PutValue("Title", Title);
			map.PutValue("SuperiorID", SuperiorID);
			map.PutValue("Department", Department);
			map.PutValue("EmployeeName", EmployeeName);
			map.PutValue("EmpID", EmpID);
			map.PutValue("PositionCount", PositionCount);
			map.PutValue("SuperiorTitle", SuperiorTitle);
			map.PutValue("Type", Type);
			// Both lists are sorted only for encoding. The message carries them in sorted order,
			// while the in-memory lists keep their own order.
			map.PutItem("TaskArray", Tasks.OrderBy(x => x).MsgEncode());
			map.PutItem("GroupArray", ReportGroups.OrderBy(x => x).MsgEncode());
			map.EncodeObject("Accounts", Accounts);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			// MsgDecode does not call Clear, so each scalar's fallback is the value this instance
			// already holds.
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			Timestamp = map.GetValue("Timestamp", Timestamp);
			UserID = map.GetValue("UserID", UserID);
			ManagerID = map.GetValue("ManagerID", ManagerID);
			Title = map.GetValue("Title", Title);
			SuperiorID = map.GetValue("SuperiorID", SuperiorID);
			Department = map.GetValue("Department", Department);
			EmployeeName = map.GetValue("EmployeeName", EmployeeName);
			EmpID = map.GetValue("EmpID", EmpID);
			PositionCount = map.GetValue("PositionCount", PositionCount);
			SuperiorTitle = map.GetValue("SuperiorTitle", SuperiorTitle);
			Type = map.GetValue("Type", Type);

			// The name lists are decoded only when their keys exist; otherwise Tasks and
			// ReportGroups are left as they were.
			if (map.ContainsKey("TaskArray"))
				Tasks.MsgDecode(map.GetItem("TaskArray"));
			if (map.ContainsKey("GroupArray"))
				ReportGroups.MsgDecode(map.GetItem("GroupArray"));

			// Accounts is decoded last, into the existing collection instead of a new one.
			map.DecodeObject("Accounts", Accounts);
		}
	}
}
