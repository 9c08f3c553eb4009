/*
 * View model for a popup that asks the user to pick one string from Items, with Title and Message
 * supplying the dialog text. Validation covers SelectedValue alone and reports an error while
 * nothing is chosen.
 */
using System.Collections.ObjectModel;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf;

internal class PopupComboBoxViewModel : ValidatingDialogViewModel
{
    private ObservableCollection<string> _items = new();

    public ObservableCollection<string> Items
    {
        get => _items;
        set
        {
            if (Equals(_items, value))
                return;
            _items = value;
            OnPropertyChanged(nameof(Items));
        }
    }

    private string _selectedValue = "";

    public string SelectedValue
    {
        get => _selectedValue;
        set
        {
            if (String.Equals(_selectedValue, value, StringComparison.Ordinal))
                return;
            _selectedValue = value;
            OnPropertyChanged(nameof(SelectedValue));
        }
    }

    private string _title = "";
    public string Title
    {
        get => _title;
        set
        {
            if (String.Equals(_title, value, StringComparison.Ordinal))
                return;
            _title = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    private string _message = "";
    public string Message
    {
        get => _message;
        set
        {
            if (String.Equals(_message, value, StringComparison.Ordinal))
                return;
            _message = value;
            OnPropertyChanged(nameof(Message));
        }
    }

    /// <summary>
    /// Kept in a static array so that each call to the override returns the same instance instead
    /// of allocating a new one.
    /// </summary>
    private static readonly string[] ValidatingPropertyNames = new[] { nameof(SelectedValue) };
    protected override string[] ValidatingProperties => ValidatingPropertyNames;
    protected override string? GetValidationError(string property)
    {
        if (property == nameof(SelectedValue))
        {
            // NullIfEmpty folds the empty string to null, so the initial "" counts as having no
            // selection.
            if (SelectedValue.NullIfEmpty() == null)
                return "You must select an item";
        }
        return null;
    }
}
