/*
 * Holds one position type: a name, on/off flags for pay, funding and exclusions, a retirement
 * type, and who changed it and when. It is stored as a flat message map whose keys mostly match
 * the property names. The exceptions are TimesheetPaid and ContractObligated, which drop the Is
 * prefix. MsgEncode and MsgDecode must stay in step key by key, because renaming a key breaks maps
 * that were already encoded.
 */
using System;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PositionType : IMsgEncodable
	{
		/// <summary>
		/// Clear, not the property initializers, sets the real defaults, so a new instance is
		/// contract-obligated and stamped with the current local time.
		/// </summary>
		public PositionType()
		{
			this.Clear();
		}

		/// <summary>
		/// Skips Clear, so fields missing from the map keep the initializer values. Here
		/// IsContractObligated is false and Timestamp is DateTime.MinValue, unlike the
		/// parameterless constructor.
		/// </summary>
		public PositionType(MsgData data)
		{
			this.MsgDecode(data);
		}

		public string Name { get; set; } = "";

		public bool IsTimesheetPaid { get; set; }

		public bool IsContractObligated { get; set; }

		public bool ExcludeRetirement { get; set; }

		public bool ExcludeHW { get; set; }

		public bool ExcludeStatutory { get; set; }

		public bool FederalFunded { get; set; }

		public bool StateFunded { get; set; }

		public bool ExcludeProfGrowth { get; set; }

		public bool ExcludeDegrees { get; set; }

		public bool ExcludeVacation { get; set; }

		public string RetirementType { get; set; } = "";

        public DateTime Timestamp { get; set; }

        public string UserID { get; set; } = "";

		public override string ToString()
		{
			return this.Name;
		}

		public void Clear()
		{
			this.Name = "";
			this.IsTimesheetPaid = false;
			// The only flag that defaults to true; decoding a map without ContractObligated keeps
			// whatever value this held.
			this.IsContractObligated = true;
			this.ExcludeRetirement = false;
			this.ExcludeHW = false;
			this.ExcludeStatutory = false;
			this.FederalFunded = false;
			this.StateFunded = false;
			this.ExcludeProfGrowth = false;
			this.ExcludeDegrees = false;
			this.ExcludeVacation = false;
			this.RetirementType = "";
			this.Timestamp = DateTime.Now;
			this.UserID = "";
		}

		public MsgData MsgEncode()
		{
			MsgDataMap msgDataMap = new MsgDataMap();
			msgDataMap.PutValue("Name", this.Name);
			msgDataMap.PutValue("TimesheetPaid", this.IsTimesheetPaid);
			msgDataMap.PutValue("ContractObligated", this.IsContractObligated);
			msgDataMap.PutValue("ExcludeRetirement", this.ExcludeRetirement);
			msgDataMap.PutValue("ExcludeHW", this.ExcludeHW);
			msgDataMap.PutValue("ExcludeStatutory", this.ExcludeStatutory);
			msgDataMap.PutValue("FederalFunded", this.FederalFunded);
			msgDataMap.PutValue("StateFunded", this.StateFunded);
			msgDataMap.PutValue("ExcludeProfGrowth", this.ExcludeProfGrowth);
			msgDataMap.PutValue("ExcludeDegrees", this.ExcludeDegrees);
			msgDataMap.PutValue("ExcludeVacation", this.ExcludeVacation);
			msgDataMap.PutValue("RetirementType", this.RetirementType);
			msgDataMap.PutValue("Timestamp", this.Timestamp);
			msgDataMap.PutValue("UserID", this.UserID);
			return msgDataMap;
		}

		public void MsgDecode(MsgData data)
		{
			// Anything other than a map is rejected with an exception naming this type, before any
			// property has been changed.
			if (!(data is MsgDataMap msgDataMap))
			{
				throw new MsgDataTypeException(this.GetType().Name);
			}
			// Each read passes the current value as its fallback and nothing is cleared first, so
			// decoding a partial map updates only the keys it holds.
			this.Name = msgDataMap.GetValue("Name", this.Name);
			this.IsTimesheetPaid = msgDataMap.GetValue("TimesheetPaid", this.IsTimesheetPaid);
			this.IsContractObligated = msgDataMap.GetValue("ContractObligated", this.IsContractObligated);
			this.ExcludeRetirement = msgDataMap.GetValue("ExcludeRetirement", this.ExcludeRetirement);
			this.ExcludeHW = msgDataMap.GetValue("ExcludeHW", this.ExcludeHW);
			this.ExcludeStatutory = msgDataMap.GetValue("ExcludeStatutory", this.ExcludeStatutory);
			this.FederalFunded = msgDataMap.GetValue("FederalFunded", this.FederalFunded);
			this.StateFunded = msgDataMap.GetValue("StateFunded", this.StateFunded);
			this.ExcludeProfGrowth = msgDataMap.GetValue("ExcludeProfGrowth", this.ExcludeProfGrowth);
			this.ExcludeDegrees = msgDataMap.GetValue("ExcludeDegrees", this.ExcludeDegrees);
			this.ExcludeVacation = msgDataMap.GetValue("ExcludeVacation", this.ExcludeVacation);
			this.RetirementType = msgDataMap.GetValue("RetirementType", this.RetirementType);
			this.Timestamp = msgDataMap.GetValue("Timestamp", this.Timestamp);
			this.UserID = msgDataMap.GetValue("UserID", this.UserID);
		}
	}
}
