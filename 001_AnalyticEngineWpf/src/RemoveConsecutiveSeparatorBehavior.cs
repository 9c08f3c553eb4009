/*
 * Hides redundant Separators in a ContextMenu or StackPanel. On Loaded it subscribes to visibility
 * changes of every non-separator child. Each time, it shows all separators again, then collapses
 * any separator that directly follows another visible separator, as well as a leading or trailing
 * one. IsProcessing blocks re-entry while it changes visibilities.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Analytic.Engine.Wpf;

public class RemoveConsecutiveSeparatorBehavior : Behavior<FrameworkElement>
{
    /// <summary>
    /// Set during HideConsecutiveSeparators so IsVisibleChanged events raised by its own changes do
    /// not start another pass.
    /// </summary>
    private bool IsProcessing { get; set; }

    private FrameworkElement[] PreviousChildren { get; set; } = System.Array.Empty<FrameworkElement>();

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Loaded += OnLoaded;
    }

    private FrameworkElement[] GetChildren()
    {
        if (AssociatedObject is ContextMenu menu)
        {
            return menu.Items.Cast<FrameworkElement>().ToArray();
        }
        else if (AssociatedObject is StackPanel stackPanel)
        {
            return stackPanel.Children.Cast<FrameworkElement>().ToArray();
        }

        // Only ContextMenu and StackPanel are supported; every item must be a FrameworkElement or
        // Cast throws.
        throw new System.Exception("Invalid item container");
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        foreach (var child in PreviousChildren)
        {
            if (child is Separator)
                continue;

            child.IsVisibleChanged -= HandleChildVisiblityChanged;
        }
        var children = GetChildren();
        PreviousChildren = children;

        // Separators are skipped because only showing or hiding real items changes which
        // separators are redundant.
        foreach (var child in children)
        {
            if (child is Separator)
                continue;

            child.IsVisibleChanged += HandleChildVisiblityChanged;
        }

        HideConsecutiveSeparators();
    }

    private void HandleChildVisiblityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (IsProcessing)
            return;

        HideConsecutiveSeparators();
    }

    private void HideConsecutiveSeparators()
    {
        IsProcessing = true;

        bool isSeparator = false;

        var children = GetChildren();

        // Separators collapsed in an earlier pass are made visible first, so one can reappear once
        // the items around it are shown again.
        foreach (var x in children.Where(x => x is Separator))
            x.Visibility = Visibility.Visible;

        // Example: Item, Sep, Sep, collapsed Item, Sep, Item gives visible Item, Sep, Sep, Sep,
        // Item; the second and third Sep are collapsed, leaving Item, Sep, Item.
        var array = children.Where(x => x.Visibility == Visibility.Visible).ToArray();

        foreach (var x in array)
        {
            if (x is Separator separator)
            {
                if (isSeparator)
                    separator.Visibility = Visibility.Collapsed;

                isSeparator = true;
            }
            else
            {
                isSeparator = false;
            }
        }

        // Recomputed after the pass, so a separator left at either end once items are hidden is
        // also collapsed.
        array = children.Where(x => x.Visibility == Visibility.Visible).ToArray();
        if (array.Any())
        {
            if (array.First() is Separator first)
                first.Visibility = Visibility.Collapsed;

            if (array.Last() is Separator last)
                last.Visibility = Visibility.Collapsed;
        }

        IsProcessing = false;
    }
}
