/*
 * Report-document view-model that holds a grid table. Clear always creates a new, empty table
 * first, so Table is never null after construction. Data moves between this view-model and a
 * GridReportDocument by encoding one table and decoding it into the other. MsgEncode and MsgDecode
 * reuse those same copy methods through a temporary document.
 */
using System;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
	internal class GridReportDocumentViewModel : ObservableReportDocument
	{
		private GridDataTable Table
		{
			get
			{
				return table;
			}
			set
			{
				if(object.Equals(table, value))
					return;
					
				table = value;
				OnPropertyChanged(nameof(Table));
			}
		}
		private GridDataTable table;

		/// <summary>
		/// Initializes a blank <see cref="GridReportDocumentViewModel" />.
		/// </summary>
		public GridReportDocumentViewModel()
		{
			Clear();
		}

		/// <summary>
		/// Initializes a <see cref="GridReportDocumentViewModel" />.
		/// </summary>
		public GridReportDocumentViewModel(GridReportDocument o)
		{
			Clear();
			// Clear has to run first so that CopyFromSource has a table to decode into.
			CopyFromSource(o);
		}

		/// <summary>
		/// Clears the viewmodel data without notification.
		/// </summary>
		public override void Clear()
		{
			Table = new GridDataTable();
		}

		/// <summary>
		/// Copies the data source object into the viewmodel.
		/// </summary>
		public void CopyFromSource(GridReportDocument o)
		{
			// Base document fields are copied before the table.
			base.CopyFromSource(o);

			if(Table == null)
				throw new InvalidNullStateException(nameof(Table));

			// The source table is encoded and decoded into this view-model's own table instance,
			// not assigned by reference.
			Table.MsgDecode(o.DataTable.MsgEncode());
		}

		/// <summary>
		/// Copies viewmodel data into the data source object.
		/// </summary>
		public GridReportDocument CopyToSource(GridReportDocument o)
		{
			base.CopyToSource(o);

			if(Table == null)
				throw new InvalidNullStateException(nameof(Table));

			// The reverse direction writes into the target document's existing DataTable, and the
			// same document is returned so calls can be chained.
			o.DataTable.MsgDecode(Table.MsgEncode());

			return o;
		}

		/// <summary>
		/// Encodes the class.
		/// </summary>
		public override MsgData MsgEncode()
		{
			// A new document collects the current state, so the encoded form is the
			// GridReportDocument layout.
			var data = new GridReportDocument();
			CopyToSource(data);
			return data.MsgEncode();
		}
		
		
		/// <summary>
		/// Decodes the class.
		/// </summary>
		public override void MsgDecode(MsgData data)
		{
			var o = new GridReportDocument();
			o.MsgDecode(data);

			// Goes through CopyFromSource, so base fields and the table are refreshed in the same
			// order as in the constructor.
			CopyFromSource(o);
		}
	}
}
