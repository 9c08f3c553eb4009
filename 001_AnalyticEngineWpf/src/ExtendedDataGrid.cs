/*
 * Extends the WPF DataGrid so that selection, editing and copying reach bound properties. In row
 * mode the selection is pushed into SelectedObject from OnSelectionChanged, and in cell mode from
 * the SelectedCellsChanged handler; every selection change also replaces SelectedItemsList with a
 * fresh snapshot. Editing runs in three steps that share state: PreparingCellForEdit remembers the
 * editing TextBox for the key handler, CellEditEnding stores the edited DataRowView, and the next
 * current-cell change ends and commits that row. The index helpers and HandleMulticellCopy read
 * that same selection by row and column position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Analytic.Engine.Wpf
{
    public class ExtendedDataGrid : DataGrid
    {
        public static readonly DependencyProperty IsSelectionEnabledProperty =
            DependencyProperty.Register("IsSelectionEnabled", typeof(bool), typeof(ExtendedDataGrid), new PropertyMetadata(true));
        
        public bool IsSelectionEnabled
        {
            get => (bool)GetValue(IsSelectionEnabledProperty);
            set => SetValue(IsSelectionEnabledProperty, value);
        }

        /// <summary>
        /// Raised after the base sort has run, carrying the clicked column, so listeners can read
        /// its SortDirection.
        /// </summary>
        public event EventHandler<ValueEventArgs<DataGridColumn>> Sorted;
        /// <summary>
        /// The text box of the cell being edited. It is set when a cell is prepared for edit and
        /// cleared when the edit ends, so the arrow-key handler acts only while a text editor is
        /// open.
        /// </summary>
        private TextBox CurrentTextBox { get; set; }

        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);

            if (Sorted == null)
                return;

            DataGridColumn dataGridColumn = eventArgs.Column;
            Sorted.Invoke(this, new ValueEventArgs<DataGridColumn>(dataGridColumn));
        }

        /// <summary>
        /// Two-way by default, so a binding gets the list without setting Mode. The grid always
        /// assigns a new ArrayList rather than changing the bound one.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(ExtendedDataGrid), 
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList SelectedItemsList
        {
            get => (IList)GetValue(SelectedItemsListProperty);
            set => SetValue(SelectedItemsListProperty, value);
        }

        public static readonly DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.Register("DoubleClickCommand", typeof(ICommand), typeof(ExtendedDataGrid), new PropertyMetadata(null));

        /// <summary>
        /// Registered under the name SelectedObject, which the CLR property below wraps.
        /// </summary>
        public static readonly DependencyProperty SelectedItemFromCellProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(ExtendedDataGrid),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty DoubleClickCommandParameterProperty =
            DependencyProperty.Register("DoubleClickCommandParameter", typeof(object), typeof(ExtendedDataGrid), new PropertyMetadata(null));

        public ICommand DoubleClickCommand
        {
            get { return (ICommand)GetValue(DoubleClickCommandProperty); }
            set { SetValue(DoubleClickCommandProperty, value); }
        }

        public object SelectedObject
        {
            get => GetValue(SelectedItemFromCellProperty);
            set => SetValue(SelectedItemFromCellProperty, value);
        }

        /// <summary>
        /// The DataRowView whose cell edit last ended, kept so that its row edit can be ended when
        /// the current cell moves.
        /// </summary>
        private DataRowView RowBeingEdited { get; set; }

        public object DoubleClickCommandParameter
        {
            get => GetValue(DoubleClickCommandParameterProperty);
            set => SetValue(DoubleClickCommandParameterProperty, value);
        }

        /// <summary>
        /// OnSelectionChanged is also overridden, so a selection change runs both that override and
        /// OnSelectionChange.
        /// </summary>
        public ExtendedDataGrid()
        {
            PreviewMouseDoubleClick += OnDoubleClick;
            SelectionChanged += OnSelectionChange;
            SelectedCellsChanged += OnSelectedCellsChange;
            CurrentCellChanged += OnCurrentCellChanged;
            CellEditEnding += OnCellEditEnding;
            PreparingCellForEdit += HandlePrepareCellForEdit;
            PreviewKeyDown += HandleGridPreviewKeyDown;
        }

        private void HandlePrepareCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            var frameworkElement = e.EditingElement;
            TextBox textbox = null;

            // Template columns wrap their editor, so when the editing element is not itself a
            // TextBox, the first TextBox in its visual tree is used. If none is found,
            // CurrentTextBox is left as it was.
            if (frameworkElement is TextBox)
            {
                textbox = (TextBox)frameworkElement;
            }
            else
            {
                var element =
                   VisualControlFinder.FindVisualChildren<TextBox>(frameworkElement).FirstOrDefault();
                if (element != null)
                    textbox = element;
            }

            if (textbox != null)
            {
                CurrentTextBox = textbox;
            }
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Only rows backed by a DataRowView are tracked; for other item types nothing changes,
            // not even CurrentTextBox.
            if (!(e.Row.Item is DataRowView item))
                return;

            RowBeingEdited = item;
            CurrentTextBox = null;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                // Before any DataRowView cell edit has ended, there is no row to commit.
                if (RowBeingEdited == null)
                    return;
                // Ending the DataRowView edit writes its proposed values into the DataRow first,
                // then CommitEdit closes the grid's own edit. An exception from either is
                // swallowed, so moving between cells never throws from here.
                RowBeingEdited.EndEdit();
                CommitEdit();
            }
            catch (Exception)
            {
                // possibly something happended with committing edit which we can just ignore.
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Cell mode is handled in OnSelectedCellsChange; FullRow is the only mode in which
            // SelectedObject is set here.
            if (SelectionUnit != DataGridSelectionUnit.FullRow)
                return;

            SelectedObject = SelectedItem;
        }

        private void OnSelectedCellsChange(object sender, SelectedCellsChangedEventArgs e)
        {
            if (SelectionUnit != DataGridSelectionUnit.Cell)
                return;

            // With exactly one selected cell, that cell's row item becomes SelectedObject; with
            // none or several, SelectedObject and the grid's SelectedItem are set to null instead.
            var count = SelectedCells.Count;
            if (count > 1 || count == 0)
            {
                SelectedObject = null;
                SelectedItem = null;
            }
            else
                SelectedObject = SelectedCells[0].Item;
        }

        private void OnSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            // A copy is taken because SelectedItems is a live collection, and a new instance each
            // time makes the two-way property report a change.
            SelectedItemsList = new ArrayList(SelectedItems);
        }

        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no command, or when CanExecute returns false, a double-click does nothing. The
            // event is never marked handled, so other handlers still receive it.
            if (DoubleClickCommand == null)
                return;

            if (!DoubleClickCommand.CanExecute(DoubleClickCommandParameter))
                return;

            DoubleClickCommand.Execute(DoubleClickCommandParameter);
        }

        private void HandleGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (CurrentTextBox == null)
                return;

            // DisplayIndex is the on-screen position. A row index of -1 means the current item is
            // not in Items, and the bounds check then returns.
            var columnIndex = CurrentCell.Column.DisplayIndex;
            var rowIndex = Items.IndexOf(CurrentItem);

            if (rowIndex < 0 || columnIndex < 0 || rowIndex >= Items.Count || columnIndex >= Columns.Count)
                return;

            // Up, Down, Left with the caret at 0 and Right with the caret at the end of the text
            // each first check that a neighbour row or column exists. The key event is never
            // marked handled.
            if (e.Key == Key.Up)
            {
                if (rowIndex > 0)
                    CurrentCell = new DataGridCellInfo(Items[rowIndex - 1], CurrentCell.Column);
            }
            else if (e.Key == Key.Down)
            {
                if (rowIndex >= 0 && rowIndex < (Items.Count - 1))
                    CurrentCell = new DataGridCellInfo(Items[rowIndex + 1], CurrentCell.Column);
            }
            else if (e.Key == Key.Left && CurrentTextBox.CaretIndex == 0)
            {
                if (columnIndex > 0)
                    CurrentCell = new DataGridCellInfo(CurrentCell.Item, ColumnFromDisplayIndex(columnIndex - 1));
            }
            else if (e.Key == Key.Right && CurrentTextBox.CaretIndex >= CurrentTextBox.Text.Length)
            {
                if (columnIndex >= 0 && columnIndex < (Columns.Count - 1))
                    CurrentCell = new DataGridCellInfo(CurrentCell.Item, ColumnFromDisplayIndex(columnIndex + 1));
            }
        }

        public void ClearSort()
        {
            // With no ItemsSource there is no default view, and neither the sort nor the column
            // arrows change.
            var view = CollectionViewSource.GetDefaultView(ItemsSource);
            if (view != null)
            {
                view.SortDescriptions.Clear();
                foreach (var column in Columns)
                {
                    column.SortDirection = null;
                }
            }
        }

        public IEnumerable<int> GetRowIndexesFromSelectedCells()
        {
            // Uses the first non-empty source: full-row selection, then selected cells, then the
            // current cell. Items must be DataRowViews or the cast throws. For example, cells in
            // rows 5, 2 and 5 give [5, 2]: duplicates are dropped but selection order is kept, not
            // sorted.
            if (SelectedItems.Count > 0)
                return SelectedItems
                    .Cast<DataRowView>()
                    .Select(x => Items.IndexOf(x))
                    .ToArray();
            if (SelectedCells.Count > 0)
                return SelectedCells
                    .Select(x => (DataRowView)x.Item)
                    .Select(x => Items.IndexOf(x))
                    .Distinct()
                    .Where(x => x != -1)
                    .ToArray();
            if (CurrentCell.IsValid)
                return new[] { Items.IndexOf(CurrentCell.Item) };
            return Array.Empty<int>();
        }
        
        public IEnumerable<int> GetColumnIndexesFromSelectedCells()
        {
            // When whole rows are selected, no column indexes are returned, so callers get the
            // same empty result as with no selection. Indexes are positions in Columns, not
            // DisplayIndex.
            if (SelectedItems.Count > 0)
                return Array.Empty<int>();
            if (SelectedCells.Count > 0)
                return SelectedCells
                    .Select(x => x.Column)
                    .Select(x => Columns.IndexOf(x))
                    .Distinct()
                    .Where(x => x != -1)
                    .ToArray();
            if (CurrentCell.IsValid)
                return new[] { Columns.IndexOf(CurrentCell.Column) };
            return Array.Empty<int>();
        }
        
        public void HandleMulticellCopy()
        {
			// SelectedCells is walked in order, and a new output row starts whenever a cell's item
			// differs by reference from the previous one. For example, cells (A,0), (A,1), (B,0)
			// give two lines: A's two values tab-joined, then B's one value.
			object currentRowItem = null;
            var rows = new List<string>();
            var currentRow = new List<string>();
            foreach (var cell in SelectedCells)
            {
				if (cell.Item != currentRowItem && currentRowItem != null)
                {
                    rows.Add(currentRow.ToString("\t"));
                    currentRow.Clear();
                }
				currentRowItem = cell.Item;
				
                var row = (DataRowView)cell.Item;
                var columnIndex = cell.Column.DisplayIndex;
                // The value is read from ItemArray at the column's DisplayIndex, so the on-screen
                // column position is used as the DataTable column position. A null value becomes
                // an empty string.
                var value = row.Row.ItemArray[columnIndex]?.ToString() ?? "";
                currentRow.Add(value);
            }
            // The last row is added after the loop, since no later cell triggers its flush.
            rows.Add(currentRow.ToString("\t"));
            Clipboard.SetText(rows.ToString(Environment.NewLine));
        }
    }
	
    /// <summary>
    /// Carries one value of type T with an event; Sorted uses it to pass the sorted column.
    /// </summary>
    public class ValueEventArgs<T> : EventArgs
    {
        public ValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
