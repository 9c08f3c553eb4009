/*
 * Turns a flat collection of folders, each pointing at its parent by ID, into a sorted tree of
 * ObservableFolder view models that the XAML tree view displays. Setting Folders, or any later
 * change to that collection, rebuilds the whole tree through CreateFolderTree. Each rebuild
 * carries expanded and selected state over by folder ID from the previous build. Selection flows
 * both ways: a view model raising FolderSelected sets SelectedFolder, and setting SelectedFolder
 * marks the view model with the same ID as selected. A right click focuses the item under the
 * mouse so the context menu commands receive that folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;


namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for FolderTreeView.xaml
    /// </summary>
    public partial class FolderTreeView : UserControl
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region dependency properties

        /// <summary>
        /// Binds two-way by default; every new value, including the first, goes to
        /// HandleFolderCollectionChanged, which builds the tree from it.
        /// </summary>
        public static readonly DependencyProperty FoldersProperty = DependencyProperty.Register(nameof(Folders), typeof(ObservableCollection<IFolder>), typeof(FolderTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFoldersChanged));

        public ObservableCollection<IFolder> Folders
        {
            get => (ObservableCollection<IFolder>)GetValue(FoldersProperty);
            set => SetValue(FoldersProperty, value);
        }

        [SuppressPropertyChangedWarnings]
        private static void OnFoldersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var source = (FolderTreeView)o;
            if (e.OldValue is ObservableCollection<IFolder> oldValue)
                oldValue.CollectionChanged -= source.OnFoldersCollectionChanged;
            var newValue = (ObservableCollection<IFolder>)e.NewValue;
            source.HandleFolderCollectionChanged(newValue);
        }

        /// <summary>
        /// Holds the source IFolder, not its view model; it is set from the tree through
        /// OnFolderSelected, and when set from outside, HandleSelectedFolderChanged moves the
        /// tree's selection to the folder with the same ID.
        /// </summary>
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(IFolder), typeof(FolderTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedFolderChanged));

        public IFolder SelectedFolder
        {
            get => (IFolder)GetValue(SelectedFolderProperty);
            set => SetValue(SelectedFolderProperty, value);
        }

        [SuppressPropertyChangedWarnings]
        private static void OnSelectedFolderChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var source = (FolderTreeView)o;
            source.HandleSelectedFolderChanged();
        }

        /// <summary>
        /// Defaults to 1 and is read by the inner TreeView through an ElementName binding in the
        /// XAML; it is an int declared under the same name as the inherited Thickness property.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register(nameof(BorderThickness), typeof(int), typeof(FolderTreeView), new FrameworkPropertyMetadata(1));

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public static readonly DependencyProperty NewCommandProperty = DependencyProperty.Register(nameof(NewCommand), typeof(ICommand), typeof(FolderTreeView));

        public ICommand NewCommand
        {
            get => (ICommand)GetValue(NewCommandProperty);
            set => SetValue(NewCommandProperty, value);
        }

        public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(FolderTreeView));

        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(DeleteCommandProperty);
            set => SetValue(DeleteCommandProperty, value);
        }

        public static readonly DependencyProperty RenameCommandProperty = DependencyProperty.Register(nameof(RenameCommand), typeof(ICommand), typeof(FolderTreeView));

        public ICommand RenameCommand
        {
            get => (ICommand)GetValue(RenameCommandProperty);
            set => SetValue(RenameCommandProperty, value);
        }

        /// <summary>
        /// When true, a style trigger in the XAML attaches the New, Rename and Delete menu, whose
        /// items reach the command properties through the TreeView's Tag, which holds this control,
        /// and pass SelectedFolder as their parameter.
        /// </summary>
        public static readonly DependencyProperty ShowContextMenuProperty = DependencyProperty.Register(nameof(ShowContextMenu), typeof(bool), typeof(FolderTreeView), new PropertyMetadata(false));

        public bool ShowContextMenu
        {
            get => (bool)GetValue(ShowContextMenuProperty);
            set => SetValue(ShowContextMenuProperty, value);
        }

        #endregion

        #region protected properties

        /// <summary>
        /// Bound as the TreeView's ItemsSource; the same instance is cleared and refilled on each
        /// rebuild, so the binding never needs resetting.
        /// </summary>
        public ObservableCollection<ObservableFolder> RootFolders { get; set; } = new ObservableCollection<ObservableFolder>();

        /// <summary>
        /// Flat array of every view model from the last rebuild, roots and children alike; it stays
        /// null until the first rebuild, so HandleSelectedFolderChanged does nothing before then.
        /// </summary>
        private ObservableFolder[]? PreviousFolders { get; set; }

        /// <summary>
        /// True while CreateFolderTree runs, so selection changes raised during a rebuild are not
        /// pushed back into the tree.
        /// </summary>
        private bool IsRebuilding { get; set; }

        #endregion

        public FolderTreeView()
        {
            InitializeComponent();
        }

        #region protected mehtods

        private void HandleFolderCollectionChanged(ObservableCollection<IFolder> folders)
        {
            if (folders == null)
                return;

            // Any add, remove, move or reset rebuilds the whole tree from the sender rather than
            // applying the single change.
            folders.CollectionChanged -= OnFoldersCollectionChanged;
            folders.CollectionChanged += OnFoldersCollectionChanged;

            CreateFolderTree(folders);
        }

        private void OnFoldersCollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
        {
            if (sender != null)
                CreateFolderTree((ObservableCollection<IFolder>)sender);
        }

        private void HandleSelectedFolderChanged()
        {
            if (IsRebuilding)
                return;

            if (SelectedFolder == null)
                return;
            
            if (PreviousFolders == null)
                return;

            // Clears IsSelected on the other view models, then sets it on the one whose ID
            // matches; if no view model has that ID, the others stay cleared.
            var selectedFolderId = SelectedFolder.ID;
            foreach (var f in PreviousFolders.Where(x => x != SelectedFolder))
            {
                f.IsSelected = false;
            }

            var observableFolder = PreviousFolders.FirstOrDefault(x => x.ID == selectedFolderId);
            if (observableFolder == null)
                return;

            observableFolder.IsSelected = true;
        }

        private void CreateFolderTree(ObservableCollection<IFolder> folders)
        {
            IsRebuilding = true;

            // Zero is the fallback when no previous view model was selected; the lookup at the end
            // then selects a folder only if one has ID zero.
            int[] expandedFolderIds = Array.Empty<int>();
            var selectedFolderId = 0;

            if (PreviousFolders != null)
            {
                // State is remembered by ID because every rebuild creates fresh view models: if
                // folder 7 was expanded before, its new view model starts with IsExpanded true.
                expandedFolderIds = PreviousFolders
                    .Where(f => f.IsExpanded)
                    .Select(f => f.ID)
                    .ToArray();

                selectedFolderId = PreviousFolders.FirstOrDefault(f => f.IsSelected)?.ID ?? 0;
            }

            var viewModelFolders = folders
                .Select(x => new ObservableFolder()
                {
                    ID = x.ID,
                    ParentID = x.ParentID,
                    Name = x.Name,
                    Source = x,
                    IsExpanded = expandedFolderIds.Contains(x.ID)
                })
                .ToArray();

            PreviousFolders = viewModelFolders;

            RootFolders.Clear();

            if (viewModelFolders == null)
                return;

            // Each folder collects its children from the full list by ParentID, in natural name
            // order, and gives them a Parent link; the -= before += keeps the handler attached
            // once per view model.
            foreach (var folder in viewModelFolders.OrderBy(f => f.Name, new SortComparer()))
            {
                folder.FolderSelected -= OnFolderSelected;
                folder.FolderSelected += OnFolderSelected;

                folder.Children.Clear();
                foreach (var childFolder in viewModelFolders.OrderBy(f => f.Name, new SortComparer())
                                                            .Where(fvm => fvm.ParentID == folder.ID))
                {
                    childFolder.Parent = folder;
                    folder.Children.Add(childFolder);
                }
            }

            // Only folders with no ParentID become roots; a folder whose ParentID matches no
            // folder in the list is neither a root nor anyone's child, so it is not shown.
            foreach(var rootFolder in viewModelFolders.OrderBy(f => f.Name, new SortComparer())
                                                      .Where(fvm => !fvm.ParentID.HasValue))
            {
                RootFolders.Add(rootFolder);
            }

            // This runs while IsRebuilding is still true, so if it changes SelectedFolder,
            // HandleSelectedFolderChanged returns early.
            var selectedFolder = viewModelFolders.FirstOrDefault(x => x.ID == selectedFolderId);
            if (selectedFolder != null)
            {
                selectedFolder.IsSelected = true;
            }

            IsRebuilding = false;
        }
        #endregion

        #region events

        private void OnFolderSelected(object? sender, EventArgs e)
        {
            // A sender that is not an ObservableFolder sets SelectedFolder to null.
            SelectedFolder = (sender as ObservableFolder)?.Source;
        }

        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // identify the item that was right clicked
            TreeViewItem? treeViewItem = GetNearestTreeViewItem(e.OriginalSource as DependencyObject);

            if (treeViewItem != null)
            {
                // Focusing a TreeViewItem selects it, so SelectedFolder, which the menu passes as
                // its command parameter, becomes the clicked folder; marking the event handled
                // stops the TreeView's own handling of the press.
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        #endregion


        #region Utilities
        /// <summary>
        /// Walks up the visual tree to the nearest <see cref="TreeViewItem"/>.
        /// </summary>
        /// <param name="source">The element to start from.</param>
        /// <returns>The nearest tree view item, or null if there is none.</returns>
        internal static TreeViewItem? GetNearestTreeViewItem(DependencyObject? source)
        {
            // Starts at the source itself, so a TreeViewItem passed in is returned unchanged;
            // reaching the top of the visual tree yields null.
            while (source != null && source is not TreeViewItem)
                source = VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }
        #endregion


        #region classes

        /// <summary>
        /// Pads a trailing run of digits to ten places so numbers compare by value: 'Class 9'
        /// becomes 'Class 0000000009' and sorts before 'Class 10', which becomes 'Class
        /// 0000000010'.
        /// </summary>
        private class SortComparer : IComparer<string>
        {
            public int Compare(string? x, string? y)
            {
                // A null on either side counts as equal to anything.
                if (x == null || y == null)
                    return 0;

                // The padded strings are compared with string.CompareTo, which uses the current
                // culture.
                return FormatPartialNumericString(x).CompareTo(FormatPartialNumericString(y));
            }

            private string FormatPartialNumericString(string? s)
            {
                if (s == null || s.Length == 0)
                    return s ?? "";

                var numLen = 0;
                // The loop counts the trailing run of digits down to and including index 0: '123'
                // gives a run of three and becomes '0000000123'.
                for (var i = s.Length - 1; i >= 0 && char.IsDigit(s[i]); i--)
                    numLen++;
                
                // No trailing digits, or a run longer than ten, leaves the name as is; leading
                // zeros vanish in the padding, so 'A007' and 'A7' both become 'A0000000007' and
                // compare equal.
                if (numLen == 0 || numLen > 10)
                    return s;

                var prefix = s[0..^numLen];
                var suffix = s[^numLen..];
                return prefix + suffix.PadLeft(10, '0');
            }
        }

        #endregion
    }
}
