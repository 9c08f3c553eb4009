/*
 * Wraps a grid table as a printable report titled "Print". The table goes into a
 * GridReportDocument, then into its view-model, and the view-model becomes the report's document.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// Represents a grid report.
	/// </summary>
	public class GridReport : Report
	{
		private GridReportDocumentViewModel Document
		{
			get
			{
				return document;
			}
			set
			{
				if(object.Equals(document, value))
					return;
					
				document = value;
				OnPropertyChanged(nameof(Document));
			}
		}
		private GridReportDocumentViewModel document;
		
		/// <summary>
		/// Initializes a <see cref="GridReport" />.
		/// </summary>
		public GridReport(ReportType reportType, GridDataTable table) : base(reportType, "Print")
		{
			// Grid export is allowed, but the report cannot be saved.
			CanExportGrid = true;
			IsSaveable = false;
			Document = new GridReportDocumentViewModel(new GridReportDocument()
			{
				DataTable = table
			});

			// The private Document property hides the inherited one, so the base member must be
			// assigned explicitly to reach the Report.
			base.Document = Document;
		}
	}
}
