/*
 * Describes one leave reason and converts its LeaveReasonType to and from a one-letter code.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class LeaveReason : MsgSerializingObject
	{
		public int ID { get; set; }
		public string Name { get; set; } = "";
		public string Category { get; set; } = "";
		public LeaveReasonType Type { get; set; } = LeaveReasonType.Balance;
		public decimal? MaxTaken { get; set; }

		/// <summary>
		/// True for any ID of zero or less, including the default 0.
		/// </summary>
		public bool IsNewReason => (ID <= 0);

		public LeaveReason()
		{ }

		public LeaveReason(MsgData data)
		{
			MsgDecode(data);
		}

		public LeaveReason(LeaveReason o)
		{
			CopyFrom(o);
		}
		
		public override void CopyFrom(object o)
		{
			LeaveReason reason = (LeaveReason)o;

			ID = reason.ID;
			Name = reason.Name;
			Category = reason.Category;
			Type = reason.Type;
			MaxTaken = reason.MaxTaken;
		}

		public static string ConvertType(LeaveReasonType type)
		{
			// The code is the first letter of the enum name: Balance gives "B", Earned "E" and
			// Taken "T".
			return type.ToString().Substring(0, 1);
		}

		public static LeaveReasonType ConvertType(string type)
		{
			// Only the first character counts, upper-cased, so "taken" and "T" both give Taken.
			// Any other letter gives None. The string must be non-null and non-empty, or Substring
			// throws.
			switch (type.Substring(0, 1).ToUpper())
			{
				case "B": return LeaveReasonType.Balance;
				case "E": return LeaveReasonType.Earned;
				case "T": return LeaveReasonType.Taken;
			}

			return LeaveReasonType.None;
		}
	}
}
