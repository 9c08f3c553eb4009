/*
 * Holds one group's headcount, FTE, and salary and benefit amounts for a salary projection
 * summary, derives totals and per-FTE averages from them, and maps the stored fields to and from a
 * MsgDataMap.
 */
using Analytic.Engine;

namespace Analytic.Schools
	{
	public class SalaryProjectionSummaryLine : IMsgEncodable
		{
		public string Group { get; set; } = "";
		public int Count { get; set; }
		public double Fte { get; set; }
		public double BaseSalary { get; set; }
		public double ExtraPay { get; set; }
		public double Statutory { get; set; }
		public double Retirement { get; set; }
		public double HW { get; set; }
		public double TotalSalary { get => BaseSalary + ExtraPay; }
		public double AverageSalary
			{
			get
				{
				// Averages divide by Fte, not Count, and return 0 when Fte is 0; for example,
				// 50000 base plus 5000 extra over 0.5 FTE averages 110000.
				if ( Fte == 0.0 )
					return 0.0;
				else
					return TotalSalary / Fte;
				}
			}
		public double TotalBenefits { get => Retirement + HW + Statutory; }
		public double TotalCost { get => TotalSalary + TotalBenefits; }
		public double AverageCost
			{
			get
				{
				if ( Fte == 0.0 )
					return 0.0;
				else
					return TotalCost / Fte;
				}
			}
		public void Clear()
			{
			Group = "";
			Count = 0;
			Fte = 0.0;
			BaseSalary = 0.0;
			ExtraPay = 0.0;
			Statutory = 0.0;
			Retirement = 0.0;
			HW = 0.0;
			}
		public MsgData MsgEncode()
			{
			var data = new MsgDataMap();
			// Group is stored under the key Family, which MsgDecode reads back; the derived totals
			// and averages are not stored.
			data.PutValue( "Family", Group );
			data.PutValue( "Count", Count );
			data.PutValue( "FTE", Fte );
			data.PutValue( "BaseSalary", BaseSalary );
			data.PutValue( "ExtraPay", ExtraPay );
			data.PutValue( "Statutory", Statutory );
			data.PutValue( "Retirement", Retirement );
			data.PutValue( "HW", HW );
			return data;
			}
		public void MsgDecode( MsgData data )
			{
			Clear();

			if ( ! (data is MsgDataMap) )
				throw new MsgDataTypeException( GetType().Name );

			var map = (MsgDataMap) data;

			Group = map.GetValue( "Family", Group );
			Count = map.GetValue( "Count", Count );
			Fte = map.GetValue( "FTE", Fte );
			BaseSalary = map.GetValue( "BaseSalary", BaseSalary );
			ExtraPay = map.GetValue( "ExtraPay", ExtraPay );
			Statutory = map.GetValue( "Statutory", Statutory );
			Retirement = map.GetValue( "Retirement", Retirement );
			HW = map.GetValue( "HW", HW );
			}
		}
	}
