/*
 * Stand-in for Interaction and BehaviorCollection of the Microsoft.Xaml.Behaviors.Wpf package.
 * GetBehaviors keeps one collection per object in an attached property; adding a behavior to it
 * attaches the behavior to that object, and removing one detaches it. The collection is a
 * FreezableCollection held in a dependency property of its object, so it hands that object on to
 * its behaviors as their inheritance context. XAML may name the package's own XML namespace.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors;

public static class Interaction
{
    private static readonly DependencyProperty BehaviorsProperty =
        DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
                                            new PropertyMetadata(null));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        var behaviors = (BehaviorCollection?)obj.GetValue(BehaviorsProperty);
        if (behaviors is null)
        {
            behaviors = new BehaviorCollection(obj);
            obj.SetValue(BehaviorsProperty, behaviors);
        }

        return behaviors;
    }
}

public class BehaviorCollection : FreezableCollection<Behavior>
{
    private readonly DependencyObject owner;

    internal BehaviorCollection(DependencyObject owner)
    {
        this.owner = owner;
        ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (Behavior item in e.OldItems ?? Array.Empty<Behavior>())
            item.Detach();
        foreach (Behavior item in e.NewItems ?? Array.Empty<Behavior>())
            item.Attach(owner);
    }

    protected override Freezable CreateInstanceCore() => new BehaviorCollection(owner);
}
