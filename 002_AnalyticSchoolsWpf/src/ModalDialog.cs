/*
 * Base of the dialogs shown as their own window with ShowDialog. When its DataContext is a
 * ValidatingDialogViewModel, the model's close request ends the dialog, with DialogResult true
 * when OK was clicked and false otherwise.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class ModalDialog : Window, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    public ModalDialog()
    {
        DataContextChanged += HandleDataContextChanged;
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is ValidatingDialogViewModel oldViewModel)
            oldViewModel.CloseRequested -= HandleCloseRequested;
        if (e.NewValue is ValidatingDialogViewModel newViewModel)
            newViewModel.CloseRequested += HandleCloseRequested;
    }

    private void HandleCloseRequested(object? sender, System.EventArgs e)
    {
        DialogResult = ((ValidatingDialogViewModel)sender!).WasOkClicked;
    }
}
