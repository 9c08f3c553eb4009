/*
 * Bindable entry for a picker list: display text with an optional category, flags for whether it
 * is selected or can be added, and an arbitrary ExtraData payload. Each setter raises
 * PropertyChanged only when the value actually differs.
 */
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf;

public class PickerItem : ObservableObject
{

    private string mCategory = "";

    public string Category
    {
        get => mCategory;
        set
        {
            if (String.Equals(mCategory, value, StringComparison.Ordinal))
                return;
            mCategory = value;
            OnPropertyChanged(nameof(Category));
        }
    }
    private string mText = "";

    public string Text
    {
        get => mText;
        set
        {
            if (String.Equals(mText, value, StringComparison.Ordinal))
                return;
            mText = value;
            OnPropertyChanged(nameof(Text));
        }
    }
    private bool mIsAddable;

    public bool IsAddable
    {
        get => mIsAddable;
        set
        {
            if (mIsAddable == value)
                return;
            mIsAddable = value;
            OnPropertyChanged(nameof(IsAddable));
        }
    }
    private bool mIsSelected;

    public bool IsSelected
    {
        get => mIsSelected;
        set
        {
            if (mIsSelected == value)
                return;
            mIsSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }
    /// <summary>
    /// Starts as an empty string rather than null, and changes are detected with object.Equals, so
    /// boxed values that compare equal raise no notification.
    /// </summary>
    private object mExtraData = "";

    public object ExtraData
    {
        get => mExtraData;
        set
        {
            if (Equals(mExtraData, value))
                return;
            mExtraData = value;
            OnPropertyChanged(nameof(ExtraData));
        }
    }
    /// <summary>
    /// With a category the item reads "Category:Text", for example "Year:7"; with an empty category
    /// it is just the text.
    /// </summary>
    public override string ToString() => Category != "" ? $"{Category}:{Text}" : Text;
}
