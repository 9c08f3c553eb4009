/*
 * View model for a dialog that picks strings from a dictionary of item sequences keyed by name.
 * PickedItems holds the chosen entries, and nothing is validated: the validation list is empty and
 * every property yields null.
 */
using System.Collections.ObjectModel;

namespace Analytic.Schools.Wpf;

internal class StringSelectionViewModel : ValidatingDialogViewModel {
	private static readonly string[] ValidatingPropertyNames = Array.Empty<string>();
	private Dictionary<string, IEnumerable<object>> _items = new();
	private ObservableCollection<PickerItem> _pickedItems = new();
	private string _title = "";
	
	public Dictionary<string, IEnumerable<object>> Items {
		get => _items;
		set {
			if (Equals(_items, value)) return;
			_items = value;
			OnPropertyChanged(nameof(Items));
		}
	}
	
	public ObservableCollection<PickerItem> PickedItems {
		get => _pickedItems;
		set {
			if (Equals(_pickedItems, value)) return;
			_pickedItems = value;
			OnPropertyChanged(nameof(PickedItems));
		}
	}
	
	public string Title {
		get => _title;
		set {
			if (string.Equals(_title, value, StringComparison.Ordinal)) return;
			_title = value;
			OnPropertyChanged(nameof(Title));
		}
	}

	/// <summary>
	/// Refills the existing PickedItems collection rather than assigning a new one. Views bound to
	/// it see the Clear and Add changes, and no PickedItems property notification is raised.
	/// </summary>
	public void SetSelectedStrings(IEnumerable<string> items) {
		PickedItems.Clear();
		foreach (var item in items) {
			// Each preset string gets an empty Category.
			PickedItems.Add(new PickerItem { Text = item, Category = "" });
		}
	}

	protected override string[] ValidatingProperties => ValidatingPropertyNames;
	protected override string? GetValidationError(string property) => null;
}
