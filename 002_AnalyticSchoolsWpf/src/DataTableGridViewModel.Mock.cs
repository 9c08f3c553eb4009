/*
 * Gives designers a filled view-model: a two-column, two-row table is assigned through the Table
 * setter, which fills the view and the column lists. Its report service throws on every Run, so
 * printing from a preview fails.
 */
using System;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// Provides mock data for the data table grid view-model.
	/// </summary>
	internal class DataTableGridViewModelMockData : DataTableGridViewModel
	{
		/// <summary>
		/// Initializes a <see cref="DataTableGridViewModelMockData"/>.
		/// </summary>
		public DataTableGridViewModelMockData() : base(new MockReportService())
		{
			var table = new GridDataTable();
			// Col1 carries three decimal places, which CreateViewTable keeps when it clones the
			// column.
			table.Columns.Add(new GridColumn("Col1", typeof(decimal))
			{
				DecimalPlaces = 3
			});
			table.Columns.Add(new GridColumn("Col2", typeof(string)));
			table.Rows.Add(1, "a");
			table.Rows.Add(2, "b");
			
			Table = table;
		}

		private class MockReportService : IReportService
		{
			public event EventHandler? ReportRan;
		
			public void Run(Report report)
			{
				// Both Run overloads throw NotSupportedException, so Print on the mock always
				// fails. ReportRan is never raised.
				throw new NotSupportedException();
			}
		
			public void Run(Report report, int? autoloadId)
			{
				throw new NotSupportedException();
			}
		}
	}
}
