/*
 * Gives the section break style dialog a working copy to edit: Load copies a break in through a
 * fresh SectionBreak, and Save copies the edited copy back. The caller's break changes only when
 * Save is called. No property is validated.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// Edits a copy of a section break's style; Save writes the copy back into the break.
/// </summary>
public class SectionBreakStyleViewModel : ValidatingDialogViewModel
{
    private static readonly string[] ValidatingPropertyNames = Array.Empty<string>();
    private ObservableSectionBreak _sectionBreak = new();

    public ObservableSectionBreak SectionBreak
    {
        get => _sectionBreak;
        set
        {
            if (Equals(_sectionBreak, value))
                return;
            _sectionBreak = value;
            OnPropertyChanged(nameof(SectionBreak));
        }
    }

    /// <summary>
    /// SectionBreak becomes a new ObservableSectionBreak rather than the caller's object.
    /// </summary>
    public void Load(ObservableSectionBreak sectionBreak) =>
        SectionBreak = new ObservableSectionBreak(sectionBreak.CopyToSource(new SectionBreak()));

    public void Save(ObservableSectionBreak sectionBreak) =>
        sectionBreak.CopyFromSource(SectionBreak.CopyToSource(new SectionBreak()));

    protected override string[] ValidatingProperties => ValidatingPropertyNames;
    protected override string? GetValidationError(string property) => null;
}
