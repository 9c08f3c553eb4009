/*
 * Describes one race entry with a name, a description, a numeric state code and a change stamp,
 * and moves it to and from a flat message map with one key per property.
 */
using System;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class Race : IMsgEncodable
	{
		/// <summary>
		/// Clear sets Timestamp to StandardValues.DefaultDate. The decoding constructor skips
		/// Clear, so there Timestamp stays DateTime.MinValue unless the map has a Timestamp key.
		/// </summary>
		public Race()
		{
			this.Clear();
		}

		public Race(MsgData data)
		{
			this.MsgDecode(data);
		}

		public string Name { get; set; } = "";

		public string Description { get; set; } = "";

		public DateTime Timestamp { get; set; }

		public string UserID { get; set; } = "";

		public int StateCode { get; set; }

		public override string ToString()
		{
			return this.Name;
		}

		public void Clear()
		{
			this.Name = "";
			this.Description = "";
			this.Timestamp = StandardValues.DefaultDate;
			this.UserID = "";
			this.StateCode = 0;
		}

		public Analytic.Engine.MsgData MsgEncode()
		{
			Analytic.Engine.MsgDataMap msgDataMap = new Analytic.Engine.MsgDataMap();
			msgDataMap.PutValue("Name", this.Name);
			msgDataMap.PutValue("Description", this.Description);
			msgDataMap.PutValue("Timestamp", this.Timestamp);
			msgDataMap.PutValue("UserID", this.UserID);
			msgDataMap.PutValue("StateCode", this.StateCode);
			return msgDataMap;
		}

		public void MsgDecode(Analytic.Engine.MsgData data)
		{
			if (!(data is Analytic.Engine.MsgDataMap msgDataMap))
				throw new Analytic.Engine.MsgDataTypeException(this.GetType().Name);
			// Nothing is reset before reading: each key falls back to the current value, so absent
			// keys keep what the object already held.
			this.Name = msgDataMap.GetValue("Name", this.Name);
			this.Description = msgDataMap.GetValue("Description", this.Description);
			this.Timestamp = msgDataMap.GetValue("Timestamp", this.Timestamp);
			this.UserID = msgDataMap.GetValue("UserID", this.UserID);
			this.StateCode = msgDataMap.GetValue("StateCode", this.StateCode);
		}
	}
}
