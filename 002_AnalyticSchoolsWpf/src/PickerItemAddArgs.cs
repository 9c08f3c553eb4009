namespace Analytic.Schools.Wpf;

/// <summary>
/// The item being added to a picked list and the place it goes to.
/// </summary>
public class PickerItemAddArgs
{
    public PickerItem Item { get; set; } = new();

    public int InsertIndex { get; set; }
}
