/*
 * Stand-in for Interaction and BehaviorCollection of the Microsoft.Xaml.Behaviors.Wpf package.
 * GetBehaviors keeps one collection per object in an attached property; adding a behavior to it
 * attaches the behavior to that object, and removing one detaches it.
 */
using System.Collections.ObjectModel;
using System.Windows;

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

public class BehaviorCollection : Collection<Behavior>
{
    private readonly DependencyObject owner;

    internal BehaviorCollection(DependencyObject owner)
    {
        this.owner = owner;
    }

    protected override void InsertItem(int index, Behavior item)
    {
        item.Attach(owner);
        base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        this[index].Detach();
        base.RemoveItem(index);
    }
}
