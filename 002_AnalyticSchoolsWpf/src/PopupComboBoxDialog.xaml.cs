/*
 * Shows a PopupComboBoxViewModel in a popup dialog; the model given at construction is both the
 * ViewModel property and the DataContext.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for PopupComboBoxDialog.xaml
/// </summary>
internal partial class PopupComboBoxDialog : PopupDialog
{
    public PopupComboBoxViewModel ViewModel { get; }

    public PopupComboBoxDialog(PopupComboBoxViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;

        DataContext = viewModel;
    }
}
