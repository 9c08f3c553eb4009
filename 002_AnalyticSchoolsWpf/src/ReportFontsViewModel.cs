/*
 * Holds the fonts dialog's list of ObservableFontInfo as a ValidatingDialogViewModel. It names no
 * validating properties, and GetValidationError returns null for every property. Setting Fonts to
 * the instance it already holds raises no PropertyChanged.
 */
using System.Collections.ObjectModel;

namespace Analytic.Schools.Wpf;

/// <summary>
/// The fonts of a report document while the fonts dialog edits them.
/// </summary>
internal class ReportFontsViewModel : ValidatingDialogViewModel
{
    private static readonly string[] ValidatingPropertyNames = Array.Empty<string>();
    private ObservableCollection<ObservableFontInfo> _fonts = new();

    public ObservableCollection<ObservableFontInfo> Fonts
    {
        get => _fonts;
        set
        {
            if (Equals(_fonts, value))
                return;
            _fonts = value;
            OnPropertyChanged(nameof(Fonts));
        }
    }

    protected override string[] ValidatingProperties => ValidatingPropertyNames;
    protected override string? GetValidationError(string property) => null;
}
