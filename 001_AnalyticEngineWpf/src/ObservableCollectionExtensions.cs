/*
 * Adds a sequence to an ObservableCollection one item at a time, so listeners get one Add
 * notification per item, in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Analytic.Engine.Wpf;

public static class ObservableCollectionExtensions
{
    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
            collection.Add(item);
    }
}
