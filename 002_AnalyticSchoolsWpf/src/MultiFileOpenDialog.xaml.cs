/*
 * Shows a MultiFileOpenViewModel in a popup dialog. The dialog is made by a factory, so the owner
 * assigns the model afterwards; each new model also becomes the DataContext.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for MultiFileOpenDialog.xaml
/// </summary>
public partial class MultiFileOpenDialog : PopupDialog
{
    private MultiFileOpenViewModel? _viewModel;

    internal MultiFileOpenViewModel? ViewModel
    {
        get => _viewModel;
        set
        {
            if (Equals(_viewModel, value)) return;

            _viewModel = value;

            OnPropertyChanged(nameof(ViewModel));

            DataContext = value;
        }
    }

    public MultiFileOpenDialog()
    {
        InitializeComponent();
    }
}
