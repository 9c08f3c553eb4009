/*
 * Sorts objects by several properties read through PropertyDescriptor values.
 * PropertyComparerCollection builds one PropertyComparer per ListSortDescription, in collection
 * order, and compares items by each in turn until one differs. Each PropertyComparer reads one
 * property from both items, compares the values with Comparer.Default and negates the result for
 * descending order. SortItem pairs a column name with a direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Analytic.Engine {
    /// <summary>
    /// Multi-property comparer using reflection.
    /// </summary>
    /// <typeparam name="T">Generic type on which the comparer is working</typeparam>
    public class PropertyComparerCollection<T> : IComparer<T> {
        /// <summary>
        /// Kept as given, so Sorts returns the caller's collection.
        /// </summary>
        private readonly ListSortDescriptionCollection _sorts;
        /// <summary>
        /// Same order as _sorts; index 0 is the primary key.
        /// </summary>
        private readonly PropertyComparer<T>[] _comparers;

        /// <summary>
        /// List of sorts supported by this comparer
        /// </summary>
        public ListSortDescriptionCollection Sorts {
            get { return _sorts; }
        }

        /// <summary>
        /// Constructor of the comparer.
        /// </summary>
        /// <param name="sorts">List of sorts to apply while comparing items</param>
        public PropertyComparerCollection(ListSortDescriptionCollection sorts) {
            if (sorts == null) {
                throw new ArgumentNullException("sorts");
            }

            _sorts = sorts;
            var comparerList = new List<PropertyComparer<T>>();
            // Descending maps to true; any other direction sorts ascending.
            foreach (ListSortDescription sort in sorts) {
                // A sort with a null PropertyDescriptor makes the PropertyComparer constructor
                // throw ArgumentNullException.
                comparerList.Add(new PropertyComparer<T>(sort.PropertyDescriptor,
                                                         sort.SortDirection == ListSortDirection.Descending));
            }

            _comparers = comparerList.ToArray();
        }

        /// <summary>
        /// Property Descriptor for the primary field of this comparer (as set in the constructor).
        /// </summary>
        public PropertyDescriptor PrimaryProperty {
            get {
                // An empty sort collection has no primary key, so this returns null.
                if (_comparers.Length > 0) 
                    return _comparers[0].Property;
                return null;
            }
        }

        /// <summary>
        /// Sort Direction for the primary field of this comparer (as set in the constructor).
        /// </summary>
        public ListSortDirection PrimaryDirection {
            get {
                if (_comparers.Length > 0) 
                    return _comparers[0].Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                // Falls back to Ascending when there are no sorts.
                return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Comparer function.
        /// </summary>
        /// <param name="x">first object</param>
        /// <param name="y">second object</param>
        /// <returns>Less than zero: x is less than y,
        /// zero: x equals y
        /// greater than zero: x is greater than y</returns>
        int IComparer<T>.Compare(T x, T y) {
            // The interface member is implemented explicitly, so it is reachable only through
            // IComparer<T>; result stays 0 when no comparer finds a difference.
            var result = 0;

            // Example: when sorting by Name ascending then Age descending, two items both named
            // Ann are ordered by Age, with the older first; with no comparers every pair compares
            // equal.
            for (var i = 0; i < _comparers.Length; i++) {
                result = _comparers[i].Compare(x, y);
                if (result != 0) break;
            }

            return result;
        }
    }

    /// <summary>
    /// Property comparer used by PropertyComparerCollection&lt;T&gt;
    /// </summary>
    public class PropertyComparer<T> : IComparer<T> {

        private readonly bool _descending;
        private readonly PropertyDescriptor _property;

        /// <summary>
        /// Sort direction descending/ascending flag.
        /// </summary>
        public bool Descending {
            get { return _descending; }
        }

        /// <summary>
        /// Descriptor for the property used by the comparer.
        /// </summary>
        public PropertyDescriptor Property {
            get { return _property; }
        }

        /// <summary>
        /// Constructor of the comparer.
        /// </summary>
        /// <param name="property">Descriptor of the property to sort on.</param>
        /// <param name="descending">Sort descending ?</param>
        public PropertyComparer(PropertyDescriptor property, bool descending) {
            if (property == null) {
                throw new ArgumentNullException("property");
            }

            _descending = descending;
            _property = property;
        }

        /// <summary>
        /// Comparer function.
        /// </summary>
        /// <param name="x">first object</param>
        /// <param name="y">second object</param>
        /// <returns>Less than zero: x is less than y,
        /// zero: x equals y
        /// greater than zero: x is greater than y</returns>
        public int Compare(T x, T y) {
            // Comparer.Default orders null before any value and throws ArgumentException when
            // neither value implements IComparable.
            var result = Comparer.Default.Compare(_property.GetValue(x), _property.GetValue(y));
            // Negating flips the order, so a result of 1 (x after y) becomes -1 for descending.
            return _descending ? -result : result;
        }
    }

    /// <summary>
    /// Struct embedding a column sort name and direction
    /// </summary>
    public struct SortItem {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="itemName">Name of the column to sort on</param>
        /// <param name="direction">Direction of the sort (Ascending/Descending)</param>
        public SortItem(string itemName, ListSortDirection direction) {
            // A default SortItem skips this constructor, leaving ItemName null and Direction
            // Ascending.
            _itemName = itemName;
            _direction = direction;
        }

        private readonly string _itemName;
        private readonly ListSortDirection _direction;

        /// <summary>
        /// Name of the column to sort on
        /// </summary>
        public string ItemName {
            get { return _itemName; }
        }

        /// <summary>
        /// Direction of the sort (Ascending/Descending)
        /// </summary>
        public ListSortDirection Direction {
            get { return _direction; }
        }
    }
}
