/*
 * Edits text in a popup dialog through a view model that the owner assigns after construction;
 * until then ViewModel and DataContext stay unset, so the bindings show nothing.
 */
using CommunityToolkit.Mvvm.Input;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for StringEditorDialog.xaml
/// </summary>
public partial class StringEditorDialog : PopupDialog
{
    private StringEditorViewModel _viewModel;

    internal StringEditorViewModel ViewModel
    {
        get => _viewModel;
        set
        {
            // Assigning the same instance again returns early, raising no notification and leaving
            // DataContext untouched.
            if (Equals(_viewModel, value)) return;

            _viewModel = value;

            OnPropertyChanged(nameof(this.ViewModel));

            DataContext = value;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringEditorDialog"/> class.
    /// </summary>
    public StringEditorDialog()
    {
        InitializeComponent();
    }
}
