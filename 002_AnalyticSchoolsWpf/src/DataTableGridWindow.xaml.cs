using System;
using System.Windows;
using Analytic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Data;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;

namespace Analytic.Schools.Wpf;

public struct POINT
{
    public int x;
    public int y;

    public POINT(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// Interaction logic for DataTableGridWindow.xaml
/// </summary>
internal partial class DataTableGridWindow : CustomWindow
{
    public DataTableGridViewModel ViewModel { get; set; }

    /// <summary>
    /// Set once a generated column passes every check in OnAutoGeneratingColumn; until then
    /// visible-column changes are ignored because there are no columns to reorder.
    /// </summary>
    public bool ColumnsGenerated { get; set; }

    public DataTableGridWindow(IReportService reportService)
    {
        InitializeComponent();
        this.ViewModel = new(reportService);
        this.ViewModel.VisibleColumns.CollectionChanged += this.OnVisibleColumnsChange;
        this.DataContext = ViewModel;

        this.ViewModel.SortReset += this.HandleSortReset;
    }

    private void HandleSortReset(object? sender, EventArgs e)
    {
        this.Grid.ClearSort();
    }

    private void OnAutoGeneratingColumn(object? sender, DataGridAutoGeneratingColumnEventArgs e)
    {
        if (this.ViewModel.Table == null) return;

        var columnHeader = e.Column.Header.ToString();
        // Finds the table column whose name equals the generated header and takes its index, or -1
        // when none matches, which leaves the grid's default column unchanged.
        var dataColumnIndex = (from col in ViewModel.Table.Columns.Cast<GridColumn>()
                               select new
                               {
                                   Column = col,
                                   Index = ViewModel.Table.Columns.IndexOf(col),
                               }).FirstOrDefault(x => x.Column.ColumnName == columnHeader)?.Index ?? -1;

        if (dataColumnIndex == -1) return;

        // Get the corresponding DataColumn.
        var column = ViewModel.Table.Columns[dataColumnIndex] as GridColumn;
        if (column == null) return;

        // Bind data to that generated column.
        if (e.Column is not DataGridTextColumn textColumn) return;

        // Only the text after the first bar is shown, so "Totals|Score" appears as "Score"; the
        // binding below, and so the column's SortMemberPath, still uses the full name.
        if (column.ColumnName.Contains("|"))
        {
            e.Column.Header = column.ColumnName.Substring(column.ColumnName.IndexOf("|") + 1);
        }

        if (column.ColumnName == "HiddenLineFormat")
        {
            // Hidden rather than removed, so the column keeps its place in the grid's column list.
            e.Column.Visibility = Visibility.Hidden;
        }

        textColumn.Binding = new Binding(column.ColumnName.ToString());
        var cellStyle = this.FindResource("DataGridCellStyle") as Style;

        if (column.DataType == typeof(int))
        {
            Style style = new(typeof(DataGridCell), cellStyle);
            // With AddCommas an int column uses "N0", so 12345 shows as "12,345"; without it "D0"
            // shows "12345".
            var ending = column.AddCommas ? "N" : "D";
            textColumn.Binding.StringFormat = $"{ending}0";
            textColumn.CellStyle = style;
        }
        else if (column.IsNumeric)
        {
            Style style = new(typeof(DataGridCell), cellStyle);
            var ending = column.AddCommas ? "N" : "F";
            // The decimal count is appended to the format letter, so DecimalPlaces 2 with commas
            // gives "N2" and 1234.5 shows as "1,234.50"; without commas "F2" shows "1234.50".
            textColumn.Binding.StringFormat = $"{ending}{column.DecimalPlaces}";
            if (column.CanTotal)
            {
                style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
            }

            textColumn.CellStyle = style;
        }
        else if (column.DataType == typeof(DateTime))
        {
            // A name containing "time" in any letter case shows the short time pattern; every
            // other date column shows the short date pattern.
            if (column.ColumnName.ToLower().Contains("time"))
            {
                textColumn.Binding.StringFormat = "t";
            }
            else
            {
                textColumn.Binding.StringFormat = "d";
            }

            if (textColumn.Binding is Binding bnd)
            {
                bnd.Converter = new DefaultDateTextConverter();
                // The chosen pattern is also handed to the converter as its parameter.
                bnd.ConverterParameter = textColumn.Binding.StringFormat;
            }
        }

        // Setup a go to employee column ...
        if (ViewModel.EnableGoToEmployee
           && column.ColumnName.Contains("Emp")
           && column.ColumnName.Contains("ID"))
        {
            // Replaces the formatted text column with a template column built from the
            // EmpIDColumnTemplate resource, so the formatting set above is dropped; sorting still
            // uses the data property name.
            var col = new ManualDataGridTemplateColumn
            {
                Header = column.ColumnName,
                ColumnName = e.PropertyName,
                SortMemberPath = e.PropertyName,
                CellTemplate = (DataTemplate)this.FindResource("EmpIDColumnTemplate"),
            };

            e.Column = col;
        }

        this.ColumnsGenerated = true;
    }

    private string EscapeBinding(string columnName)
    {
        var fixedName = new StringBuilder(columnName.Length * 2 + 2);
        fixedName.Append('[');
        foreach (var ch in columnName)
        {
            fixedName.Append('^');
            fixedName.Append(ch);
        }

        fixedName.Append(']');
        return fixedName.ToString();
    }

    private void OnVisibleColumnsChange(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (!this.ColumnsGenerated) return;

        // The columns are copied before clearing so they can be added back in the order of
        // VisibleColumns.
        var currentColumns = this.Grid.Columns.ToArray();
        this.Grid.Columns.Clear();
        foreach (string visibleColumnName in this.ViewModel.VisibleColumns)
        {
            var foundColumn = currentColumns.FirstOrDefault(x => x.SortMemberPath == visibleColumnName);
            if (foundColumn != null)
            {
                foundColumn.Visibility = Visibility.Visible;
            }

            this.Grid.Columns.Add(foundColumn);
        }

        // Columns not named in VisibleColumns are hidden and added after the visible ones, so they
        // stay in the grid and can be shown again later.
        foreach (DataGridColumn hiddenColumn in currentColumns.Except(this.Grid.Columns.Cast<DataGridColumn>()))
        {
            hiddenColumn.Visibility = Visibility.Hidden;
            this.Grid.Columns.Add(hiddenColumn);
        }
    }
}
