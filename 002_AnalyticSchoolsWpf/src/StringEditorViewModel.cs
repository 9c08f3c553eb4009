/*
 * View model for a dialog that edits one string, with a title, message and validation options.
 * Each setter raises a change notification only when the new value differs; strings are compared
 * ordinally, so a change in letter case still counts. The base class is handed the Value property
 * as the one name to validate, and GetValidationError returns either an error message for it or
 * null.
 */
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

internal class StringEditorViewModel : ValidatingDialogViewModel {
	private string _title = "";
	private string _message = "";
	private string _value = "";
	private bool _allowBlank;
	private IEnumerable<string> _excludeValues = Array.Empty<string>();
	private string _excludeValueMessage = "";
	private bool _restrictCharacters;
	private int _maxLength;
	/// <summary>
	/// Value is the only property listed here, so the option properties are never checked
	/// themselves; they only affect how Value is judged.
	/// </summary>
	private static string[] ValidatingPropertyNames = { nameof(Value) };

	public string Title {
		get { return _title; }
		set {
			if (string.Equals(_title, value, StringComparison.Ordinal)) return;
			_title = value;
			OnPropertyChanged(nameof(Title));
		}
	}

	public string Message {
		get { return _message; }
		set {
			if (string.Equals(_message, value, StringComparison.Ordinal)) return;
			_message = value;
			OnPropertyChanged(nameof(Message));
		}
	}

	public string Value {
		get { return _value; }
		set {
			if (string.Equals(_value, value, StringComparison.Ordinal)) return;
			_value = value;
			OnPropertyChanged(nameof(Value));
		}
	}
	
	public bool AllowBlank {
		get => _allowBlank;
		set {
			if (_allowBlank == value) return;
			_allowBlank = value;
			OnPropertyChanged(nameof(AllowBlank));
		}
	}

	public bool RestrictCharacters {
		get => _restrictCharacters;
		set {
			if (_restrictCharacters == value) return;
			_restrictCharacters = value;
			OnPropertyChanged(nameof(RestrictCharacters));
		}
	}

	public int MaxLength {
		get => _maxLength;
		set {
			if (_maxLength == value) return;
			_maxLength = value;
			OnPropertyChanged(nameof(MaxLength));
		}
	}

	public IEnumerable<string> ExcludeValues {
		get => _excludeValues;
		set {
			// Equals compares arrays and lists by reference, so assigning a new sequence with the
			// same contents still raises ExcludeValues.
			if (Equals(_excludeValues, value)) return;
			_excludeValues = value;
			OnPropertyChanged(nameof(ExcludeValues));
		}
	}

	public string ExcludeValueMessage {
		get => _excludeValueMessage;
		set {
			if (string.Equals(_excludeValueMessage, value, StringComparison.Ordinal)) return;
			_excludeValueMessage = value;
			OnPropertyChanged(nameof(ExcludeValueMessage));
		}
	}

	protected override string[] ValidatingProperties => ValidatingPropertyNames;

	/// <summary>
	/// The checks run in order and the first failure wins. For example, a blank Value with
	/// AllowBlank false reports the blank message even if blank is also an excluded value.
	/// </summary>
	protected override string? GetValidationError(string name) {
		if (name == nameof(Value)) {
			// Assigning Value here rewrites the stored text before the later checks, so they test
			// the rewritten string; the setter raises no notification if the result is unchanged.
			if (RestrictCharacters) Value = Value.MakeStandardEntryCharsOnly();
			if(!AllowBlank && Value.NullIfEmpty() == null) return "The value cannot be blank";
			// ExcludeValueMessage is returned as given, so it should be set whenever ExcludeValues
			// is.
			if (ExcludeValues.Any(x => x.EqualsNoCase(Value))) return ExcludeValueMessage;
		}
		return null;
	}
}
