/*
 * Stand-in for the Behavior and Behavior<T> classes of the Microsoft.Xaml.Behaviors.Wpf package,
 * which the package registry does not serve. A behavior attaches to one object at a time: Attach
 * stores the object and runs OnAttached, Detach runs OnDetaching and forgets the object. A behavior
 * is a Freezable, so that in a BehaviorCollection it takes its object as inheritance context and
 * a binding on its properties resolves against that object's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

public abstract class Behavior : Animatable
{
    private DependencyObject? associatedObject;

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;

    protected DependencyObject? AssociatedDependencyObject => associatedObject;

    protected abstract Type AssociatedType { get; }

    public void Attach(DependencyObject dependencyObject)
    {
        if (ReferenceEquals(dependencyObject, associatedObject))
            return;
        if (associatedObject is not null)
            throw new InvalidOperationException("The behavior is already attached to another object.");
        if (!AssociatedType.IsInstanceOfType(dependencyObject))
            throw new InvalidOperationException($"The behavior can only attach to a {AssociatedType.Name}.");

        associatedObject = dependencyObject;
        OnAttached();
    }

    public void Detach()
    {
        if (associatedObject is null)
            return;

        OnDetaching();
        associatedObject = null;
    }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected T AssociatedObject => (T)AssociatedDependencyObject!;

    protected override Type AssociatedType => typeof(T);
}
