/*
 * Lets the user pick strings from a list in a modal dialog shown beneath a global overlay. It
 * returns the texts of the picked items, or null when the dialog is not confirmed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Analytic.Schools.Wpf;

public class StringSelectionService : IStringSelectionService {
		
	private StringSelectionDialog Dialog { get; set; }	
	
	private IModalDialogGlobalOverlay ModalDialogGlobalOverlay { get; set; }
		
	public StringSelectionService(IModalDialogGlobalOverlay modalDialogGlobalOverlay) {
		ModalDialogGlobalOverlay = modalDialogGlobalOverlay;
	}
		
	public Task<IEnumerable<string>> Run(IEnumerable<string> items, string title, IEnumerable<string> selectedStrings = null) {
		Dialog = new(new());
		Dialog.ViewModel.Items[""] = items;
		if (selectedStrings != null)
			Dialog.ViewModel.SetSelectedStrings(selectedStrings);
		Dialog.ViewModel.Title = title;
		ModalDialogGlobalOverlay.ShowGlobalOverlay();
		var result = Dialog.ShowDialog();
		// The global overlay is hidden as soon as ShowDialog returns, whatever the result.
		ModalDialogGlobalOverlay.HideGlobalOverlay();
			
		if (result == true)
			return Task.FromResult(Dialog.ViewModel.PickedItems.Select(x => x.Text));
			
		return Task.FromResult<IEnumerable<string>>(null);
	}
}
