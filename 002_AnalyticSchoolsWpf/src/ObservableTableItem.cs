/*
 * Base view model for an editable table row that mirrors a message-encodable engine object of type
 * T. Values move between the row and a T only through the subclass's CopyFromSource and
 * CopyToSource. RevertChanges reloads the row from the kept Source. MsgEncode and MsgDecode
 * instead work through a fresh T, so Source is left untouched. Validation covers Name alone and
 * checks it against the sibling rows in ExistingItems, which are told apart by Guid rather than by
 * reference.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf;

public abstract partial class ObservableTableItem<T> : ValidatingObservableObject where T : IMsgEncodable, new()
{
    /// <summary>
    /// A fresh identifier for each instance; the duplicate-name check uses it to skip this row
    /// itself among ExistingItems.
    /// </summary>
    private string _guid = System.Guid.NewGuid().ToString();
    public string Guid { get { return _guid; } set { if (String.Equals(_guid, value, StringComparison.Ordinal)) return; _guid = value; OnPropertyChanged(nameof(Guid)); } }

    private IEnumerable<ObservableTableItem<T>>? _existingItems;
    public IEnumerable<ObservableTableItem<T>>? ExistingItems { get { return _existingItems; } set { if (Equals(_existingItems, value)) return; _existingItems = value; OnPropertyChanged(nameof(ExistingItems)); } }

    [ObservableProperty] private bool _isSelected = false;

    [ObservableProperty] private int _iD = 0;
    [ObservableProperty] private string _name = "";

    private T? _source = default;

    public T? Source
    {
        get => _source;
        set
        {
            if (Equals(_source, value))
                return;
            _source = value;
            OnPropertyChanged(nameof(Source));
        }
    }

    private string? _originalName;

    public string? OriginalName
    {
        get => _originalName;
        set
        {
            if (String.Equals(_originalName, value, StringComparison.Ordinal))
                return;
            _originalName = value;
            OnPropertyChanged(nameof(OriginalName));
        }
    }

    private string ItemDescription => typeof(T).Name;

    public override string ToString() => Name;

    public abstract void CopyFromSource(T o);
    public abstract T CopyToSource(T o);

    public void RevertChanges()
    {
        // Reverting needs a snapshot to copy from, so an unset Source is treated as an error
        // rather than a no-op.
        if (Source == null) throw new InvalidNullStateException(nameof(Source));
        CopyFromSource(Source);
    }

    public MsgData MsgEncode()
    {
        T t = new();
        CopyToSource(t);
        return t.MsgEncode();
    }

    public void MsgDecode(MsgData data)
    {
        T t = new();
        t.MsgDecode(data);
        CopyFromSource(t);
    }

    public event ErrorMessageEventHandler? ErrorMessage;

    protected override string[] ValidatingProperties => new[] { nameof(Name) };

    protected override string? GetValidationError(string name)
    {
        // Splits the type name into words for messages: a lowercase letter followed by an
        // uppercase one, with an optional underscore between them, gets a space. So a type named
        // SchoolClass gives "School Class", and Exam_Room gives "Exam Room".
        var itemDescriptionH = Regex.Replace(ItemDescription, "([a-z])_?([A-Z])", "$1 $2");
        var itemDescription = itemDescriptionH.ToLower();
        if (name == nameof(Name))
        {
            // Rejects the placeholder text a new row can start with, for example "[New School
            // Class Name]" when T is SchoolClass.
            if (Name == "[New " + itemDescriptionH + " Name]") return "You must enter a name for the " + itemDescriptionH;
            // The name reduced to standard identifier characters, and null if nothing is left, so
            // a name made only of spaces or symbols counts as missing.
            var editedName = Name?.MakeStandardIdentifierCharsOnly()?.NullIfEmpty();
            if (editedName == null)
            {
                var article = "a ";
                // The article depends on the first letter of the lowercased description: "an exam
                // room" but "a school class".
                if ("aeiou".Contains(itemDescription[0])) article = "an ";
                return "You must enter " + article + itemDescription + " name";
            }
            // The cleaned name is compared with EqualsNoCase against the other rows' names as
            // entered, skipping the row that has this Guid.
            if (ExistingItems != null && ExistingItems.Any(x => x.Guid != Guid && x.Name.EqualsNoCase(editedName))) return "A " + itemDescription + " with that name already exists";
        }
        return null;
    }

    public virtual bool RequiresRecompute() => false;

    protected void RaiseErrorMessage(string message)
    {
        ErrorMessage?.Invoke(this, new ErrorMessageEventArgs() { Message = message });
    }
}
