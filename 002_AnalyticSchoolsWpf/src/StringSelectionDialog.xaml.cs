/*
 * Shows a modal dialog bound to a selection view model supplied at construction, which becomes
 * both the ViewModel property and the DataContext.
 */
using System.Windows;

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
}
