/*
 * Holds one job group's step-move policy and converts it to and from a MsgDataMap keyed by field
 * name. MsgEncode writes every property. MsgDecode reads each one back, passing the object's
 * current value as the fallback, so the property initializers or Clear set the starting point.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class JobStepMovePolicyItem : IMsgEncodable
	{
		public string JobGroup { get; set; } = "";
		public bool IsDisabled { get; set; } = false;
		public MoveDateOption MoveDate { get; set; } = MoveDateOption.FirstOfYear;
		public decimal PercentAssignedYear { get; set; } = Decimal.One;
		public decimal MinimumFte { get; set; }
		public Month CutoffMonth { get; set; } = Month.January;
		public int CutoffDay { get; set; } = 1;
		public string MaxStep { get; set; } = "";
		public bool CheckOutOfSync { get; set; } = true;

		public void Clear()
		{
			JobGroup = "";
			IsDisabled = false;
			MoveDate = MoveDateOption.FirstOfYear;
			PercentAssignedYear = Decimal.One;
			CutoffMonth = Month.January;
			CutoffDay = 1;
			MaxStep = "";
			CheckOutOfSync = true;
		}

		/// <summary>
		/// This does not call Clear first, so every fallback is whatever this instance already
		/// holds. Decode into a fresh or cleared instance to get predictable defaults.
		/// </summary>
		public void MsgDecode(MsgData data)
		{
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			JobGroup = map.GetValue("JobGroup", JobGroup);
			IsDisabled = map.GetValue("IsDisabled", IsDisabled);
			// MoveDate travels as the enum name. If the stored text does not parse, TryParse
			// returns false and MoveDate keeps its current value.
			if (Enum.TryParse(map.GetValue("MoveDate", MoveDate.ToString()), out MoveDateOption md))
				MoveDate = md;
			PercentAssignedYear = map.GetValue("PercentAssignedYear", PercentAssignedYear);
			// The key is spelled MinimumFTE, not the property name, so it must match MsgEncode.
			MinimumFte = map.GetValue("MinimumFTE", MinimumFte);
			CutoffMonth = (Month)map.GetValue("CutoffMonth", (int)CutoffMonth);
			CutoffDay = map.GetValue("CutoffDay", CutoffDay);
			MaxStep = map.GetValue("MaxStep", MaxStep);
			CheckOutOfSync = map.GetValue("CheckOutOfSync", CheckOutOfSync);
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("JobGroup", JobGroup);
			map.PutValue("IsDisabled", IsDisabled);
			map.PutValue("MoveDate", MoveDate.ToString());
			map.PutValue("PercentAssignedYear", PercentAssignedYear);
			map.PutValue("MinimumFTE", MinimumFte);
			map.PutValue("CutoffMonth", (int)CutoffMonth);
			map.PutValue("CutoffDay", CutoffDay);
			map.PutValue("MaxStep", MaxStep);
			map.PutValue("CheckOutOfSync", CheckOutOfSync);

			return map;
		}
	}
}
