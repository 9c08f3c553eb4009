/*
 * Defines the data carried into and out of a payroll computation. PayrollCategorizedAmount is a
 * plain record of one salary amount by position, category and account. PayrollComputationData
 * carries no values: it encodes an empty map and its decode only checks the input type.
 * PayrollComputationResults holds pay period names, employees and positions by ID, and rebuilds
 * all three on decode.
 */
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PayrollCategorizedAmount
	{
		public int PosnID { get; set; }
		public string CategoryKey { get; set; } = "";
		public string RetirementType { get; set; } = "";
		public string PayType { get; set; } = "";
		public string Account { get; set; } = "";
		public decimal Salary { get; set; }
		public decimal Fte { get; set; }
		public decimal Adjustment { get; set; }
		/// <summary>
		/// Matches "Base" ignoring case, the same test PayItemAccount.IsBase uses.
		/// </summary>
		public bool IsBase => string.Compare(RetirementType, "Base", true) == 0;
		public PayrollCategorizedAmount()
		{
		}
	}
	public class PayrollComputationData : IMsgEncodable
	{

		public PayrollComputationData()
		{
		}

		public void Clear()
		{
		}
		public MsgData MsgEncode()
		{
			var                   map = new MsgDataMap();

			return map;
		}
		public void MsgDecode(MsgData data)
		{
			if (!(data is MsgDataMap))
			{
				throw new MsgDataTypeException(GetType().Name);
			}
		}
	}
	public class PayrollComputationResults : IMsgEncodable
	{
		public List<string> PayPeriods { get; set; } = new List<string>();
		public List<PayrollComputationEmployee>
			Employees { get; set; } = new List<PayrollComputationEmployee>();
		/// <summary>
		/// Keyed by Position.ID. MsgEncode writes only the values, and MsgDecode rebuilds the keys
		/// from each decoded ID, so a repeated ID keeps the later entry.
		/// </summary>
		public Dictionary<int, Position> Positions = new Dictionary<int, Position>();

		public PayrollComputationResults()
		{
		}

		public void Clear()
		{
			Positions.Clear();
			PayPeriods.Clear();
			Employees.Clear();
		}
		public MsgData MsgEncode()
		{
			var map = new MsgDataMap();

			map.PutItem("PayPeriodStringArray", PayPeriods.MsgEncode());
			map.PutItem("EmployeeArray", MsgDataArray.CreateFromObjects(Employees));
			map.PutItem("PositionArray", MsgDataArray.CreateFromObjects(Positions.Values));
			return map;
		}
		public void MsgDecode(MsgData data)
		{
			if (!(data is MsgDataMap map))
			{
				throw new MsgDataTypeException(GetType().Name);
			}
			PayPeriods.MsgDecode(map.GetItem("PayPeriodStringArray"));
			Employees.Clear();

			var employeeArray = map.GetArray("EmployeeArray");

			if (employeeArray != null)
			{
				foreach (var employeeData in employeeArray)
				{
					var employee = new PayrollComputationEmployee();

					employee.MsgDecode(employeeData);
					Employees.Add(employee);
				}
			}

			Positions.Clear();
			var posnArray = map.GetArray("PositionArray");
			
			if (posnArray != null)
			{
				// Cast throws InvalidCastException during the loop if an array entry is not a map.
				var maps = posnArray.Cast<MsgDataMap>();

				foreach (var m in maps)
				{
					var p = new Position();

					p.MsgDecode(m);
					Positions[p.ID] = p;
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown ID instead of throwing.
		/// </summary>
		public Position GetPosition(int id)
		{
			if (!Positions.ContainsKey(id))
				return null;
			return Positions[id];
		}
	}
}
