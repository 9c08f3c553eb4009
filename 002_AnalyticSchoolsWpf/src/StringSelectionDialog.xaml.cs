/*
 * Shows a modal dialog bound to a selection view model supplied at construction, which becomes
 * both the ViewModel property and the DataContext. Its list shows the model's items, and the
 * model's picked items follow the list's selection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for StringSelectionDialog.xaml
/// </summary>
internal partial class StringSelectionDialog : ModalDialog
{
    private StringSelectionViewModel _viewModel;

    public StringSelectionViewModel ViewModel
    {
        get => _viewModel;
        set
        {
            if (Equals(_viewModel, value)) return;

            _viewModel = value;

            OnPropertyChanged(nameof(this.ViewModel));
        }
    }

    public StringSelectionDialog(StringSelectionViewModel viewModel)
    {
        InitializeComponent();

        this.ViewModel = viewModel;

        // DataContext is set only here, so later ViewModel assignments do not rebind it.
        this.DataContext = viewModel;
    }

    /// <summary>
    /// Lists the items of every category and selects those already picked.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        var picked = ViewModel.PickedItems.Select(x => x.Text).ToList();
        ItemsList.ItemsSource = ViewModel.Items.Values.SelectMany(x => x).ToList();
        foreach (var item in ItemsList.Items.Cast<object>().Where(x => picked.Contains(x.ToString())).ToList())
            ItemsList.SelectedItems.Add(item);
    }

    /// <summary>
    /// The picked items follow the list's selection.
    /// </summary>
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ViewModel.PickedItems.Clear();
        foreach (var item in ItemsList.SelectedItems)
            ViewModel.PickedItems.Add(new PickerItem { Text = item.ToString() ?? "", Category = "" });
    }
}
