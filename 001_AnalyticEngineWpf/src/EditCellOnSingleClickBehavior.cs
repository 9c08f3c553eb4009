/*
 * Opens a DataGrid cell for editing as soon as the cell is selected, so one click starts the edit.
 * It then focuses the first TextBox inside the cell and selects all of its text, so typing
 * replaces the old value.
 */
using System.Linq;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;


namespace Analytic.Engine.Wpf;

public class EditCellOnSingleClickBehavior : Behavior<DataGrid>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        // Handler is added on the grid so that Selected events bubbling up from any of its cells
        // reach it.
        AssociatedObject.AddHandler(DataGridCell.SelectedEvent, new System.Windows.RoutedEventHandler(OnCellSelected));
    }

    protected override void OnDetaching()
    {
        AssociatedObject.RemoveHandler(DataGridCell.SelectedEvent, new System.Windows.RoutedEventHandler(OnCellSelected));
        base.OnDetaching();
    }

    private void OnCellSelected(object sender, System.Windows.RoutedEventArgs e)
    {
        // Only reacts when the selected element is the cell itself, not a row or another
        // selectable child.
        if (e.OriginalSource.GetType() == typeof(DataGridCell))
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid == null)
                return;

            // Open the selected cell for edit
            dataGrid.BeginEdit(e);
            DataGridCell cell = e.OriginalSource as DataGridCell;
            if (cell == null)
                return;

            // Only editing templates that contain a TextBox get focus and selection; other editors
            // are left as they are.
            TextBox firstTextBox = VisualControlFinder.FindVisualChildren<TextBox>(cell).FirstOrDefault();
            if (firstTextBox is not null)
            {
                firstTextBox.Focus();
                firstTextBox.SelectAll();
            }
        }
    }
}
