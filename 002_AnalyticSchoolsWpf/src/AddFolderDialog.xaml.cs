/*
 * Wraps an AddFolderViewModel in a popup dialog and exposes it both as a ViewModel property with
 * change notification and as the DataContext that the markup binds to.
 */
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for AddFolderDialog.xaml
/// </summary>
internal partial class AddFolderDialog : PopupDialog
{
    private AddFolderViewModel _ViewModel;

    public AddFolderViewModel ViewModel
    {
        get { return _ViewModel; }
        set
        {
            // An equal or identical model is ignored, so listeners are notified only when the
            // model really changes.
            if (object.Equals(_ViewModel, value))
                return;

            _ViewModel = value;
            OnPropertyChanged(nameof(ViewModel));
        }
    }

    public AddFolderDialog(AddFolderViewModel viewModel)
    {           
        InitializeComponent();

        ViewModel = viewModel;

        DataContext = viewModel;
    }       
}
