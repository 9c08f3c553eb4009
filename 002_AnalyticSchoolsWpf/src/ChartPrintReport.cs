using System;
using System.Collections.Generic;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// Report that shows a chart full size, suitable for printing
	/// </summary>
	public class ChartPrintReport : Report
	{
		#region Private vars

		private ObservableReportDocument? _document;
		private string _chartFieldCode = "";

		#endregion
		#region Public properties

		/// <summary>
		/// The report document for the chart
		/// </summary>
		private ObservableReportDocument? Document 
		{
			get => _document;
			set
			{
				if (Equals(_document, value)) return;
				_document = value;
				OnPropertyChanged(nameof(Document));
			}
		}

		/// <summary>
		/// The chart to show (field code)
		/// </summary>
		private string ChartFieldCode
		{
			get => _chartFieldCode;
			set
			{
				if (string.Equals(_chartFieldCode, value, StringComparison.Ordinal)) return;
				_chartFieldCode = value;
				OnPropertyChanged(nameof(ChartFieldCode));
			}
		}
		#endregion

		#region ctor

		/// <summary>
		/// Constructor
		/// </summary>
		public ChartPrintReport() : base(ReportType.FieldChartPrint, "Chart Field Print")
		{
			IsSaveable = false;
			Document = new ObservableReportDocument();
			base.Document = Document;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Set the chart settings for the report
		/// </summary>
		/// <param name="chartFieldCode">The chart field code to print</param>
		public void SetSettings(string chartFieldCode)
		{
			ChartFieldCode = chartFieldCode;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Get any extra message parameters to add to the report generation message
		/// This is optional, and only relevant to some reports
		/// </summary>
		public override Dictionary<string, object?>? GetExtraReportMsgParameters()
		{
			return new Dictionary<string, object?>()
			{
				[nameof(ChartFieldCode)] = ChartFieldCode,
			};
		}
		#endregion
	}
}
