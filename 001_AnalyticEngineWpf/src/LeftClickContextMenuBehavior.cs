/*
 * Opens an element's ContextMenu on a left click instead of a right click. Buttons are hooked
 * through Click and other elements through MouseLeftButtonDown. Before opening, a menu without a
 * DataContext is given the element's current DataContext. Optional Placement and PlacementTarget
 * values control where the menu appears.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;

namespace Analytic.Engine.Wpf;

public class LeftClickContextMenuBehavior : Behavior<UIElement>
{
    /// <summary>
    /// Placement is only applied when PlacementTarget is set; Relative is its default.
    /// </summary>
    public static readonly DependencyProperty PlacementProperty =
        DependencyProperty.Register(nameof(Placement), typeof(PlacementMode), typeof(LeftClickContextMenuBehavior),
                                    new PropertyMetadata(PlacementMode.Relative));

    public static readonly DependencyProperty PlacementTargetProperty =
        DependencyProperty.Register(nameof(PlacementTarget), typeof(UIElement), typeof(LeftClickContextMenuBehavior),
                                    new PropertyMetadata(default(UIElement)));

    public PlacementMode Placement
    {
        get => (PlacementMode)GetValue(PlacementProperty);
        set => SetValue(PlacementProperty, value);
    }

    public UIElement PlacementTarget
    {
        get => (UIElement)GetValue(PlacementTargetProperty);
        set => SetValue(PlacementTargetProperty, value);
    }


    protected override void OnAttached()
    {
        base.OnAttached();

        // ButtonBase marks the mouse-down as handled, so a MouseLeftButtonDown handler on it would
        // not run; Click is used instead.
        if (AssociatedObject is ButtonBase buttonBaseControl)
        {
            buttonBaseControl.Click += OnMouseLeftButtonDown;
        }
        else
        {
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
        }
    }

    private void OnMouseLeftButtonDown(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement element)
        {
            if (element.ContextMenu != null)
            {
                if (element.ContextMenu.DataContext is null)
                {
                    // Binding with a Source and no path yields that object itself, so the menu
                    // gets the DataContext held at this first click and does not follow later
                    // changes.
                    element.ContextMenu.SetBinding(FrameworkElement.DataContextProperty, new Binding
                    {
                        Source = element.DataContext
                    });
                }

                element.ContextMenu.IsOpen = true;

                // Without a PlacementTarget, the menu keeps the placement it already has.
                if (PlacementTarget is not null)
                {
                    element.ContextMenu.PlacementTarget = PlacementTarget;
                    element.ContextMenu.Placement = Placement;
                }
            }
        }
    }
}
