/*
 * Before a button's click is handled further, pushes the text of the focused TextBox into its
 * bound source. Click is raised before the button's Command runs, so a binding that updates on
 * LostFocus is committed even when the click does not take focus away.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Analytic.Engine.Wpf;

public class FocusedElementBindingUpdateBehavior : Behavior<Button>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Click += OnClick;
    }

    private void OnClick(object sender, RoutedEventArgs e)
    {
        if (Keyboard.FocusedElement is FrameworkElement elem && elem is TextBox textBox)
        {
            var bindingExpr = textBox.GetBindingExpression(TextBox.TextProperty);
            bindingExpr?.UpdateSource();
        }
    }
}
