/*
 * Holds a named leave category with its list of LeaveReason entries, built empty or decoded from
 * message data.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class LeaveCategory : MsgSerializingObject
	{
		public int ID { get; set; }
		public string Name { get; set; } = "";
		public DateTime? Timestamp { get; set; }
		public string UserID { get; set; } = "";

		public List<LeaveReason> Reasons { get; set; } = new List<LeaveReason>();

		public LeaveCategory()
		{ }

		public LeaveCategory(MsgData msgData)
		{
			MsgDecode(msgData);
		}

		public override void CopyFrom(object o)
		{
			LeaveCategory cat = (LeaveCategory)o;

			ID = cat.ID;
			Name = cat.Name;

			// Each reason is copied through the LeaveReason copy constructor, so the two
			// categories never share reason objects. Only ID, Name and Reasons are copied;
			// Timestamp and UserID are not.
			Reasons.Clear();
			foreach (LeaveReason reason in cat.Reasons)
			{
				Reasons.Add(new LeaveReason(reason));
			}
		}
	}
}
