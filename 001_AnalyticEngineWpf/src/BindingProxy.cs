/*
 * Freezable that holds one object in Data. Placed in resources, it can take part in bindings that
 * need a DataContext. Elements outside the visual tree, such as DataGrid columns, can then bind to
 * Data through it as a StaticResource.
 */
using System.Windows;

namespace Analytic.Engine.Wpf;

public class BindingProxy : Freezable
{
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy),
                                    new UIPropertyMetadata(null));

    /// <summary>
    /// Freezable requires this override to create new instances when the proxy is cloned.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
        return new BindingProxy();
    }

    public object Data
    {
        get => GetValue(DataProperty);
        set => SetValue(DataProperty, value);
    }
}
