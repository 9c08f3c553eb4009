/*
 * Models the pay periods of a named set for one year and serializes them. PayPeriod keeps its
 * start and end in one DateRange. StartDate and EndDate replace that whole range on each set
 * rather than changing it. PayPeriodSet copies its periods by cloning each one and finds the
 * period that covers a given date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PayPeriod : IMsgEncodable
	{
		public int				  ID { get; set; }
		public int				  PeriodIndex { get; set; }
		public DateTime StartDate
		{
			get => Dates.StartDate;
			set => Dates = new DateRange(value, Dates.EndDate);
		}
		public DateTime EndDate
		{
			get => Dates.EndDate;
			set => Dates = new DateRange(Dates.StartDate, value);
		}
		public DateRange		  Dates { get; set; } = new DateRange();
		public DateTime			  PayDate { get; set; }
		public string			  PayPeriodSetName { get; set; }

		public					  PayPeriod()
		{
			Clear();
		}
		public virtual void		  Clear()
		{
			PeriodIndex = 0;
			// A cleared period spans from StandardValues.DefaultDate to
			// StandardValues.DefaultMaxDate.
			Dates = new DateRange(StandardValues.DefaultDate, StandardValues.DefaultMaxDate);
			PayDate = StandardValues.DefaultDate;
		}
		public MsgData			  MsgEncode()
		{
			var map = new MsgDataMap();

			map.PutValue("ID", ID);
			map.PutValue("PeriodIndex", PeriodIndex);
			map.PutValue("StartDate", Dates.StartDate);
			map.PutValue("EndDate", Dates.EndDate);
			map.PutValue("PayDate", PayDate);
			// Written with PutNullableValue and read with GetNullableValue, because the set name
			// has no initializer and can be null.
			map.PutNullableValue("PayPeriodSetName", PayPeriodSetName);

			return map;
		}
		public void				  MsgDecode(MsgData data)
		{
			Clear();
			
			if (!(data is MsgDataMap map))
			{
				throw new MsgDataTypeException(GetType().Name);
			}
			ID = map.GetValue("ID", ID);
			PeriodIndex = map.GetValue("PeriodIndex", PeriodIndex);

			var startDate = map.GetValue("StartDate", Dates.StartDate);
			var endDate = map.GetValue("EndDate", Dates.EndDate);

			// Both dates are decoded first and the range is built once, instead of passing through
			// a half-updated range as the two setters would.
			Dates = new DateRange(startDate, endDate);
			PayDate = map.GetValue("PayDate", PayDate);
			PayPeriodSetName = map.GetNullableValue("PayPeriodSetName", PayPeriodSetName);
		}
	}
	public class PayPeriodSet : MsgSerializingObject, IIDObject
	{
		public int				  ID { get; set; }
		public string			  Name { get; set; } = "";
		public int				  Year { get; set; }
		public string			  Type { get; set; }  = "";
		public DateTime?		  Timestamp { get; set; }
		public string			  UserID { get; set; }
		public List<PayPeriod>	  PayPeriods { get; set; } = new List<PayPeriod>();

		public					  PayPeriodSet()
		{
		}
		public					  PayPeriodSet(MsgData data)
		{
			MsgDecode(data);
		}
		public					  PayPeriodSet(PayPeriodSet o)
		{
			CopyFrom(o);
		}

		public override void	  CopyFrom(object o)
		{
			var source = (PayPeriodSet)o;

			ID = source.ID;
			Name = source.Name;
			Year = source.Year;
			Type = source.Type;
			Timestamp = source.Timestamp;
			UserID = source.UserID;
			PayPeriods.Clear();
			// Clones each source period and sorts the clones by PeriodIndex, so the copy is
			// ordered even when the source list is not; periods with equal index keep source
			// order.
			PayPeriods.AddRange(from pp in source.PayPeriods select pp.Clone<PayPeriod>() into x orderby x.PeriodIndex select x);
		}

		/// <summary>
		/// Returns the first period in list order whose Dates contain the date, or null when none
		/// does; with overlapping periods the earlier entry wins.
		/// </summary>
		public PayPeriod	  GetPayPeriodAsOf(DateTime date)
		{
			return PayPeriods.FirstOrDefault(x => x.Dates.ContainsDate(date));
		}
	}
}
