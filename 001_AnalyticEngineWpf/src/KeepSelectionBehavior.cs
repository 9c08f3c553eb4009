/*
 * Stops a ComboBox selection from being cleared: when a change leaves nothing selected, the
 * previously selected item is put back.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Analytic.Engine.Wpf;

public class KeepSelectionBehavior : Behavior<ComboBox>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SelectionChanged += OnSelectionChanged;
    }

    private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = sender as ComboBox;

        if (comboBox is null)
            return;

        // Example: selection goes from A to null, RemovedItems holds A, so A is restored; that
        // reselection raises the event again with RemovedItems empty, so it does not loop.
        if (e.RemovedItems.Count > 0)
        {
            var removedItem = e.RemovedItems[0];

            if (comboBox.SelectedItem is null)
            {
                comboBox.SelectedItem = removedItem;
                e.Handled = true;
            }
        }
    }
}
