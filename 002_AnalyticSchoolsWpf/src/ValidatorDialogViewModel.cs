/*
 * Gives the same OK/cancel flow as ValidatingDialogViewModel, built on ObservableValidator. The
 * toolkit generates OkCommand, CancelCommand, WasOkClicked and Errors from the attributed members.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf;

public abstract partial class ValidatorDialogViewModel : ObservableValidator
{
    public event EventHandler? CloseRequested;

    [ObservableProperty]
    public bool _wasOkClicked;

    [RelayCommand]
    private async Task Ok()
    {
        if (!Validate())
            return;

        if (!await OnOkClicked())
            return;

        WasOkClicked = true;

        CloseDialog();
    }

    [RelayCommand]
    private void Cancel() => CloseDialog();

    [ObservableProperty]
    public ObservableCollection<string> _errors = new();

    protected virtual Task<bool> OnOkClicked() => Task.FromResult(true);

    /// <summary>
    /// Runs every property's validation attributes and replaces Errors with a new collection of the
    /// messages, turning null messages into empty strings. It succeeds only when no errors remain.
    /// </summary>
    public virtual bool Validate()
    {
        ValidateAllProperties();

        Errors = new ObservableCollection<string>(GetErrors().Select(error => error.ErrorMessage ?? ""));

        return !HasErrors;
    }

    protected virtual void CloseDialog() => CloseRequested?.Invoke(this, new EventArgs());
}
