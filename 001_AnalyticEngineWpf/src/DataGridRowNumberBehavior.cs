/*
 * Shows 1-based row numbers in a DataGrid's row headers. Each row container gets its number when
 * it loads, and all rows currently in the visual tree are renumbered whenever the item collection
 * changes, so an insert or removal shifts the numbers below it.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;

namespace Analytic.Engine.Wpf;

public class DataGridRowNumberBehavior : Behavior<DataGrid>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.LoadingRow += OnLoadingRow;
        AssociatedObject.ItemContainerGenerator.ItemsChanged += HandleItemsChanged;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.LoadingRow -= OnLoadingRow;
        AssociatedObject.ItemContainerGenerator.ItemsChanged -= HandleItemsChanged;
        base.OnDetaching();
    }

    private void HandleItemsChanged(object sender, ItemsChangedEventArgs e)
    {
        var children = VisualControlFinder.FindVisualChildren<DataGridRow>(AssociatedObject);
        foreach (DataGridRow row in children)
        {
            row.Header = (row.GetIndex() + 1).ToString();
        }
    }

    private void OnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        // GetIndex is zero-based, so the row at index 0 shows "1".
        e.Row.Header = (e.Row.GetIndex() + 1).ToString();
    }
}
