/*
 * An IDateRange paired with a list of PositionBudgetRecord, empty by default.
 */
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
	public class PositionBudgetDateSet : IDateRange
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public List<PositionBudgetRecord> BudgetRecords { get; set; } = new List<PositionBudgetRecord>();
	}
}
