/*
 * Wraps a folder record as a tree node for WPF binding. Each property setter stores the value and
 * raises PropertyChanged only when the value actually changes. Nodes link upward through Parent
 * and downward through Children, and the class never updates one side from the other, so the code
 * that builds the tree must set both. Selecting a node expands every ancestor and then raises
 * FolderSelected.
 */
using System;
using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.ComponentModel;


namespace Analytic.Schools.Wpf
{
    public class ObservableFolder : ObservableObject, IFolder
    {
        private IFolder? _source;
        private int _id;
        private int? _parentID;
        private string _name = "";
        private bool _isExpanded;
        private bool _isSelected;
        /// <summary>
        /// Starts as an empty collection, so Children is non-null until a caller assigns null.
        /// </summary>
        private ObservableCollection<ObservableFolder> _children = new();
        private ObservableFolder? _parent;

        public event EventHandler? FolderSelected;

        public IFolder? Source
        {
            get => _source;
            set
            {
                if (Equals(_source, value))
                    return;

                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }


        /// <summary>
        /// Id
        /// </summary>
        public int ID
        {
            get => _id;
            set
            {
                if (_id == value)
                    return;

                _id = value;
                OnPropertyChanged(nameof(ID));
            }
        }
        /// <summary>
        /// Parent Id
        /// </summary>
        public int? ParentID
        {
            get => _parentID;
            set
            {
                // Nullable ints are compared by value here, so assigning null when the value is
                // already null raises nothing.
                if (Equals(_parentID, value))
                    return;

                _parentID = value;
                OnPropertyChanged(nameof(ParentID));
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get => _name;

            set
            {
                if (_name == value)
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;

            set
            {
                if (_isExpanded == value)
                    return;

                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // Expand all the way up to the root.
                if (_isSelected == true)
                {
                    // Walks Parent links until null. For example, selecting a grandchild expands
                    // its parent and then its grandparent, and each one raises IsExpanded only if
                    // it was collapsed.
                    var parentDir = Parent;
                    while (parentDir != null)
                    {
                        parentDir.IsExpanded = true;
                        parentDir = parentDir.Parent;
                    }

                    // Raised only when the node becomes selected, never when it is deselected, and
                    // only after the ancestors are expanded, so handlers see the whole path open.
                    FolderSelected?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<ObservableFolder> Children
        {
            get => _children;

            set
            {
                if (Equals(_children, value))
                    return;

                // Swaps the whole collection without setting Parent on the new items.
                _children = value;
                OnPropertyChanged(nameof(Children));
            }
        }

        public ObservableFolder? Parent
        {
            get => _parent;

            set
            {
                if (Equals(_parent, value))
                    return;

                // Does not add this node to the new parent's Children.
                _parent = value;
                OnPropertyChanged(nameof(Parent));
            }
        }
    }
}
