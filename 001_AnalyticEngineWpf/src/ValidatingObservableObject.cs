/*
 * Base for view models that validate their fields. Derived classes name the checked properties in
 * ValidatingProperties and return an error text for one of them from GetValidationError, or null
 * when it is valid. Through IDataErrorInfo a bound field shows its error only while IsValidating
 * is set; setting it re-raises PropertyChanged for each checked property so bound fields re-read.
 */
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Engine.Wpf;

public abstract class ValidatingObservableObject : ObservableObject, IDataErrorInfo
{
    private bool _isValidating;

    public bool IsValidating
    {
        get => _isValidating;
        set
        {
            if (_isValidating == value)
                return;
            _isValidating = value;
            OnPropertyChanged(nameof(IsValidating));
            foreach (var property in ValidatingProperties)
                OnPropertyChanged(property);
        }
    }

    public bool IsValid => ValidatingProperties.All(x => GetValidationError(x) is null);

    protected abstract string[] ValidatingProperties { get; }

    protected abstract string? GetValidationError(string name);

    string IDataErrorInfo.Error => string.Empty;

    string IDataErrorInfo.this[string columnName] =>
        IsValidating ? GetValidationError(columnName) ?? string.Empty : string.Empty;
}
