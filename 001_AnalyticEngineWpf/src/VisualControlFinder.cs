/*
 * Searches an element's visual tree depth first. FindVisualChildren yields every descendant of the
 * given type in tree order, and FindChild returns the first of them, or null when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Analytic.Engine.Wpf;

public static class VisualControlFinder
{
    public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T found)
                yield return found;

            foreach (var descendant in FindVisualChildren<T>(child))
                yield return descendant;
        }
    }

    public static T? FindChild<T>(DependencyObject parent) where T : DependencyObject
    {
        return FindVisualChildren<T>(parent).FirstOrDefault();
    }
}
