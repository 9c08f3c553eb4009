/*
 * Shows a MoveToFolderViewModel in a popup dialog; the model given at construction is both the
 * ViewModel property and the DataContext.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for MoveToFolderDialog.xaml
/// </summary>
internal partial class MoveToFolderDialog : PopupDialog
{
    public MoveToFolderViewModel ViewModel { get; }

    public MoveToFolderDialog(MoveToFolderViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;

        DataContext = viewModel;
    }
}
