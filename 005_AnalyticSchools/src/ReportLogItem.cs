/*
 * Records one generated report, with its title, type, folder, document ID and time, round-tripped
 * through a flat message map.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class ReportLogItem : IMsgEncodable
	{
		public string Title { get; set; } = "";

		public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;

		public string ReportType { get; set; } = "";

		public string FolderName { get; set; } = "";

		public int DocumentID { get; set; }

		public ReportLogItem()
		{
		}

		/// <summary>
		/// Throws on anything but a map. Otherwise each key falls back to the current value, so
		/// decoding onto a reused object keeps the fields the map omits.
		/// </summary>
		public void MsgDecode(MsgData data)
		{
			if (!(data is MsgDataMap msgDataMap))
				throw new MsgDataTypeException(this.GetType().Name);
			this.Title = msgDataMap.GetValue("Title", this.Title);
			this.Timestamp = msgDataMap.GetValue("Timestamp", this.Timestamp);
			this.ReportType = msgDataMap.GetValue("ReportType", this.ReportType);
			this.FolderName = msgDataMap.GetValue("FolderName", this.FolderName);
			this.DocumentID = msgDataMap.GetValue("DocumentID", this.DocumentID);
		}

		public MsgData MsgEncode()
		{
			MsgDataMap msgDataMap = new MsgDataMap();
			msgDataMap.PutValue("Title", this.Title);
			msgDataMap.PutValue("Timestamp", this.Timestamp);
			msgDataMap.PutValue("ReportType", this.ReportType);
			msgDataMap.PutValue("FolderName", this.FolderName);
			msgDataMap.PutValue("DocumentID", this.DocumentID);
			return msgDataMap;
		}
	}
}
