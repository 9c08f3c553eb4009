/*
 * Picks items out of categories: the tree lists each category's items, Add puts the chosen one
 * into PickedItems through AddCommand (which fills the item's ExtraData and may move its insert
 * place), and Remove takes the selected picked items out.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ItemPicker.xaml
    /// </summary>
    public partial class ItemPicker : UserControl
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(Dictionary<string, IEnumerable<object>>), typeof(ItemPicker), new PropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty PickedItemsProperty = DependencyProperty.Register(nameof(PickedItems), typeof(ObservableCollection<PickerItem>), typeof(ItemPicker));
        public static readonly DependencyProperty AddCommandProperty = DependencyProperty.Register(nameof(AddCommand), typeof(ICommand), typeof(ItemPicker));
        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.Register(nameof(SelectionChangedCommand), typeof(ICommand), typeof(ItemPicker));

        public Dictionary<string, IEnumerable<object>>? Items
        {
            get => (Dictionary<string, IEnumerable<object>>?)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public ObservableCollection<PickerItem>? PickedItems
        {
            get => (ObservableCollection<PickerItem>?)GetValue(PickedItemsProperty);
            set => SetValue(PickedItemsProperty, value);
        }

        /// <summary>
        /// Run with the PickerItemAddArgs of each item before it goes into PickedItems.
        /// </summary>
        public ICommand? AddCommand
        {
            get => (ICommand?)GetValue(AddCommandProperty);
            set => SetValue(AddCommandProperty, value);
        }

        /// <summary>
        /// Run after the picked items' selection changes.
        /// </summary>
        public ICommand? SelectionChangedCommand
        {
            get => (ICommand?)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public ItemPicker()
        {
            InitializeComponent();
            // A dictionary filled in place gives no notice, so the tree is rebuilt on each showing.
            IsVisibleChanged += (s, e) => ShowItems();
        }

        private static void OnItemsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) => ((ItemPicker)o).ShowItems();

        private void ShowItems()
        {
            AvailableTree.ItemsSource = Items?
                .Select(x => new KeyValuePair<string, PickerItem[]>(x.Key, x.Value.Select(v => new PickerItem { Category = x.Key, Text = v.ToString() ?? "" }).ToArray()))
                .ToArray();
        }

        private void OnAdd(object sender, RoutedEventArgs e)
        {
            if (AvailableTree.SelectedItem is not PickerItem available || PickedItems is null
                || PickedItems.Any(x => x.Category == available.Category && x.Text == available.Text))
                return;

            var item = new PickerItem { Category = available.Category, Text = available.Text };
            var args = new PickerItemAddArgs { Item = item, InsertIndex = PickedItems.Count };
            AddCommand?.Execute(args);
            PickedItems.Insert(args.InsertIndex, item);
        }

        private void OnRemove(object sender, RoutedEventArgs e)
        {
            foreach (var item in PickedItems?.Where(x => x.IsSelected).ToArray() ?? Array.Empty<PickerItem>())
                PickedItems!.Remove(item);
            SelectionChangedCommand?.Execute(null);
        }

        private void OnPickedSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChangedCommand?.Execute(null);
        }
    }
}
