/*
 * Holds the state behind a data grid: a source table, the sorted DataView that is shown, the
 * ordered list of visible column names, and the picker lists used while the user edits columns or
 * sort order. Assigning Table resets the view and every column list to the table's columns. The
 * Show, Submit and Cancel commands then open a picker, copy its result into VisibleColumns or
 * DataView.Sort, and close it. Printing builds a new table from the current view, limited to the
 * visible columns in their order, and passes it to the report service. Employee links are passed
 * on through ViewEmployeeRequested and are not handled here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Data;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// A view-model for data table grids.
	/// </summary>
	internal partial class DataTableGridViewModel : ObservableObject
	{
		private string title = "";

		/// <summary>
		/// Gets or sets the document title.
		/// </summary>
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				// Ordinal comparison, so a change in letter case alone still counts as a new title
				// and raises a notification.
				if(string.Equals(title, value, StringComparison.Ordinal))
					return;

				title = value;
				OnPropertyChanged(nameof(Title));
			}
		}

		/// <summary>
		/// Gets or sets whether column reordering is to be disabled in the grid control..
		/// </summary>
		public bool DisableColumnReordering
		{
			get
			{
				return disableColumnReordering;
			}
			set
			{
				if(disableColumnReordering == value)
					return;

				disableColumnReordering = value;
				OnPropertyChanged(nameof(DisableColumnReordering));
			}
		}
		private bool disableColumnReordering;

		/// <summary>
		/// Gets or sets whether going to an employee is enabled in the grid control.
		/// </summary>
		public bool EnableGoToEmployee
		{
			get
			{
				return enableGoToEmployee;
			}
			set
			{
				if(enableGoToEmployee == value)
					return;

				enableGoToEmployee = value;
				OnPropertyChanged(nameof(EnableGoToEmployee));
			}
		}
		private bool enableGoToEmployee;
		private IReportService ReportService
		{
			get
			{
				return reportService;
			}
			set
			{
				if(object.Equals(reportService, value))
					return;

				reportService = value;
				// Also raises a notification under the print command's name, so bindings on that
				// command are re-read when the service changes.
				OnPropertyChanged(nameof(PrintCommand));
				OnPropertyChanged(nameof(ReportService));
			}
		}
		private IReportService reportService;

		/// <summary>
		/// Is raised when the sort should be reset.
		/// </summary>
		public event EventHandler? SortReset;

		/// <summary>
		/// Gets or sets whether the viewmodel is currently selecting columns.
		/// </summary>
		public bool IsSelectingColumns
		{
			get
			{
				return isSelectingColumns;
			}
			set
			{
				if(isSelectingColumns == value)
					return;

				isSelectingColumns = value;
				OnPropertyChanged(nameof(IsSelectingColumns));
			}
		}
		private bool isSelectingColumns;

		/// <summary>
		/// Gets or sets whether the viewmodel is currently selecting sort columns.
		/// </summary>
		public bool IsSelectingSort
		{
			get
			{
				return isSelectingSort;
			}
			set
			{
				if(isSelectingSort == value)
					return;

				isSelectingSort = value;
				OnPropertyChanged(nameof(IsSelectingSort));
			}
		}
		private bool isSelectingSort;

		/// <summary>
		/// Gets or sets whether newly added sort columns are sorted descending.
		/// </summary>
		public bool IsSortDescending
		{
			get
			{
				return isSortDescending;
			}
			set
			{
				if(isSortDescending == value)
					return;

				isSortDescending = value;
				// Only items added after this point use the new direction; HandleSortAdded stamps
				// each item's direction once, when it is added.
				OnPropertyChanged(nameof(HandleSortAddedCommand));
				OnPropertyChanged(nameof(IsSortDescending));
			}
		}
		private bool isSortDescending;

		/// <summary>
		/// Gets or sets the "picker" (user selectable) entities.
		/// </summary>
		public Dictionary<string, IEnumerable<object>> PickerColumns
		{
			get
			{
				return pickerColumns;
			}
			set
			{
				if(pickerColumns == value)
					return;

				pickerColumns = value;
				OnPropertyChanged(nameof(PickerColumns));
			}
		}
		/// <summary>
		/// The empty-string key is the single category the Table setter fills; it matches the empty
		/// Category given to every PickerItem.
		/// </summary>
		private Dictionary<string, IEnumerable<object>> pickerColumns = new Dictionary<string, IEnumerable<object>>();

		/// <summary>
		/// Gets or sets the selected (currently being edited) columns.
		/// </summary>
		public ObservableCollection<PickerItem> PickerSelectedColumns
		{
			get
			{
				return pickerSelectedColumns;
			}
			set
			{
				if(pickerSelectedColumns == value)
					return;

				pickerSelectedColumns = value;
				OnPropertyChanged(nameof(ShowColumnsCommand));
				OnPropertyChanged(nameof(SubmitColumnsCommand));
				OnPropertyChanged(nameof(PickerSelectedColumns));
			}
		}
		private ObservableCollection<PickerItem> pickerSelectedColumns = new ObservableCollection<PickerItem>();

		/// <summary>
		/// Gets or sets the selected (currently being edited) sort columns.
		/// </summary>
		public ObservableCollection<PickerItem> PickerSelectedSort
		{
			get
			{
				return pickerSelectedSort;
			}
			set
			{
				if(pickerSelectedSort == value)
					return;

				pickerSelectedSort = value;
				OnPropertyChanged(nameof(SubmitSortCommand));
				OnPropertyChanged(nameof(PickerSelectedSort));
			}
		}
		private ObservableCollection<PickerItem> pickerSelectedSort = new ObservableCollection<PickerItem>();

		/// <summary>
		/// Gets or sets the data view.
		/// </summary>
		public DataView? DataView
		{
			get
			{
				return dataView;
			}
			set
			{
				if(dataView == value)
					return;

				dataView = value;
				OnPropertyChanged(nameof(SubmitSortCommand));
				OnPropertyChanged(nameof(PrintCommand));
				OnPropertyChanged(nameof(DataView));
			}
		}
		private DataView? dataView;


		/// <summary>
		/// Gets or sets the vislble columns.
		/// </summary>
		public ObservableCollection<string> VisibleColumns
		{
			get
			{
				return visibleColumns;
			}
			set
			{
				if(visibleColumns == value)
					return;

				visibleColumns = value;
				OnPropertyChanged(nameof(ShowColumnsCommand));
				OnPropertyChanged(nameof(PrintCommand));
				OnPropertyChanged(nameof(SubmitColumnsCommand));
				OnPropertyChanged(nameof(VisibleColumns));
			}
		}

		/// <summary>
		/// Is raised when an employee should be viewed.
		/// </summary>
		public event ViewEmployeeEventHandler? ViewEmployeeRequested;
		private ObservableCollection<string> visibleColumns = new ObservableCollection<string>();

		/// <summary>
		/// Gets or sets the view employee command.
		/// </summary>
		public RelayCommand<int?>? ViewEmployeeCommand
		{
			get
			{
				return viewEmployeeCommand;
			}
			set
			{
				if(viewEmployeeCommand == value)
					return;

				viewEmployeeCommand = value;
				OnPropertyChanged(nameof(ViewEmployeeCommand));
			}
		}
		private RelayCommand<int?>? viewEmployeeCommand;

		/// <summary>
		/// The underlying data table.
		/// </summary>
		public GridDataTable? Table
		{
			get
			{
				return _table;
			}
			set
			{
				if(_table == value)
					return;

				_table = value;
				OnPropertyChanged(nameof(PrintCommand));
				OnPropertyChanged(nameof(Table));

				// Fill in the data as defaults.
				if(_table != null)
				{
					// The DefaultView is what the grid shows and what SubmitSort sorts. Setting
					// Table to null skips this whole block, so the old view and column lists stay
					// in place.
					DataView = _table.DefaultView;

					// Every table column except HiddenLineFormat (matched with EqualsNoCase)
					// becomes visible, in table order. The same names fill the picker's source
					// list and its preselected list.
					var cols = _table.Columns.Cast<GridColumn>()
						.Select(x => x.ColumnName)
						.Where(x => !x.EqualsNoCase("HiddenLineFormat"))
						.ToArray();

					VisibleColumns.Clear();
					VisibleColumns.AddRange(cols);
					PickerColumns[""] = cols;
					PickerSelectedColumns.Clear();
					PickerSelectedColumns.AddRange(cols.Select(x => new PickerItem()
					{
						Category = "",
						IsAddable = false,
						Text = x
					}));
				}
			}
		}
		private GridDataTable? _table;

		/// <summary>
		/// Shows the column selector.
		/// </summary>
		[RelayCommand]
		private void ShowColumns()
		{
			// The picker is rebuilt from the current VisibleColumns each time it opens, so edits
			// left behind by an earlier CancelColumns are thrown away.
			PickerSelectedColumns.Clear();
			PickerSelectedColumns.AddRange(VisibleColumns.Select(x => new PickerItem()
			{
				Category = "",
				IsAddable = false,
				Text = x
			}));
			IsSelectingColumns = true;
		}

		/// <summary>
		/// Shows the sort selector.
		/// </summary>
		[RelayCommand]
		private void ShowSort()
		{
			IsSelectingSort = true;
		}

		/// <summary>
		/// Submits the sort selector.
		/// </summary>
		[RelayCommand]
		private void SubmitSort()
		{
			// Throws when no table has been assigned yet, because DataView is only set from the
			// Table setter.
			if(DataView == null)
				throw new InvalidNullStateException(nameof(DataView));
				
			IsSelectingSort = false;
			// Each item becomes "Name DESC" or "Name ASC" depending on its boolean ExtraData. For
			// example, Col1 with true and Col2 with false give "Col1 DESC" and "Col2 ASC", and the
			// DataView sorts by Col1 first.
			var sort = PickerSelectedSort
				.Select(x =>
				{
					if(x.ExtraData is bool)
						return $"{x.Text} {((bool)x.ExtraData ? "DESC" : "ASC")}";
					else
						return "";
				})
				.ToString(", ");

			// Raised before the new Sort is assigned, so handlers run while the previous order is
			// still applied.
			this.SortReset?.Invoke(this, EventArgs.Empty);
			DataView.Sort = sort;
		}

		/// <summary>
		/// Cancels the sort selector.
		/// </summary>
		[RelayCommand]
		private void CancelSort()
		{
			IsSelectingSort = false;
		}

		/// <summary>
		/// Handles added sort entries.
		/// </summary>
		[RelayCommand]
		private void HandleSortAdded(PickerItemAddArgs args)
		{
			// Stores the direction on the item itself; SubmitSort later reads this ExtraData to
			// choose DESC or ASC.
			args.Item.ExtraData = IsSortDescending;
		}

		/// <summary>
		/// Initializes a <see cref="DataTableGridViewModel"/>.
		/// </summary>
		public DataTableGridViewModel(IReportService reportService)
		{
			// This command is built by hand because it takes a nullable id; the other commands
			// come from the [RelayCommand] methods.
			ViewEmployeeCommand = new RelayCommand<int?>(ViewEmployee);
			this.ReportService = reportService;
		}

		/// <summary>
		/// Prints out the grid.
		/// </summary>
		[RelayCommand]
		private void Print()
		{
			// Throws InvalidNullStateException from CreateViewTable if no table or view exists
			// yet.
			ReportService.Run(new GridReport(ReportType.GridViewer, CreateViewTable()));
		}

		/// <summary>
		/// Submits the column selector.
		/// </summary>
		[RelayCommand]
		private void SubmitColumns()
		{
			// The picker closes even when the selection is empty.
			IsSelectingColumns = false;

			// Ensure some data is returned before setting.
			var newCols = PickerSelectedColumns.Select(x => x.Text);
			// An empty selection would leave the grid with no columns, so in that case the
			// previous VisibleColumns are kept.
			if(newCols.Any())
			{
				VisibleColumns.Clear();
				VisibleColumns.AddRange(newCols);
			}
		}

		/// <summary>
		/// Cancels the column selector.
		/// </summary>
		[RelayCommand]
		private void CancelColumns()
		{
			IsSelectingColumns = false;
		}
		private void ViewEmployee(int? id)
		{
			// A null id is rejected here, before any listener is notified.
			if(!id.HasValue)
				throw new ArgumentNullException(nameof(id));

			ViewEmployeeRequested?.Invoke(this, new ViewEmployeeEventArgs(id.Value));
		}

		/// <summary>
		/// Creates the final view data table.
		/// </summary>
		private GridDataTable CreateViewTable()
		{
			if(_table == null)
				throw new InvalidNullStateException(nameof(Table));

			if(DataView == null)
				throw new InvalidNullStateException(nameof(DataView));
				
			var table = new GridDataTable();
			foreach(var x in VisibleColumns)
			{
				// Columns are cloned so the printed table does not share GridColumn objects with
				// the source table, and settings such as DecimalPlaces carry over.
				if(_table.Columns[x] is GridColumn gc)
					table.Columns.Add((GridColumn)gc.Clone());
			}

			// ToTable with distinct set to false keeps every row and returns only the named
			// columns, in VisibleColumns order, so item positions line up with the cloned columns
			// by index.
			var view = DataView.ToTable(false, VisibleColumns.ToArray());
			foreach(DataRow row in view.Rows)
			{
				var newRow = table.NewRow();
				var cellI = 0;
				// Cells are copied by position. For example, with VisibleColumns [Col2, Col1] and
				// the sort "Col1 DESC", the mock rows become ["b", 2] and then ["a", 1].
				foreach(var x in row.ItemArray)
				{
					newRow[cellI++] = x;
				}
				table.Rows.Add(newRow);
			}

			return table;
		}
	}
}
