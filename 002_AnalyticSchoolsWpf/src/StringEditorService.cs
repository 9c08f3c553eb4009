/*
 * Prompts for one string in an overlay dialog and returns it, or null when the dialog closes
 * without OK. Run builds the view model from the caption, message, initial value and options. It
 * then awaits a TaskCompletionSource, which OnCloseRequested completes from the view model's
 * WasOkClicked flag.
 */
namespace Analytic.Schools.Wpf;
using System.Threading.Tasks;
using Engine;
using Engine.Wpf;

public class StringEditorService : IStringEditorService, IOverlayingService {
	private StringEditorDialog Dialog { get; set; }
	public IOverlayDisplayer OverlayDisplayer { get; set; }
	private SimpleFactory<StringEditorDialog> DialogFactory { get; set; }
	private TaskCompletionSource<bool> CompletionSource { get; set; }

	public StringEditorService(IOverlayDisplayer overlayDisplayer, SimpleFactory<StringEditorDialog> dialogFactory) {
		OverlayDisplayer = overlayDisplayer;
		DialogFactory = dialogFactory;
	}
		
	public async Task<string> Run(string caption, string message, string initialValue, StringEditorOptions options = null) {
		// A null options argument falls back to the defaults, for example MaxLength 100 and
		// AllowBlank false.
		options ??= new StringEditorOptions();
		Dialog = DialogFactory.Create();
		Dialog.ViewModel = new() {Title = caption, Message = message, Value = initialValue, AllowBlank = options.AllowBlank, MaxLength = options.MaxLength, RestrictCharacters = options.RestrictCharacters, ExcludeValues = options.ExcludeValues, ExcludeValueMessage = options.ExcludeValueMessage};
		Dialog.ViewModel.CloseRequested += OnCloseRequested;
		OverlayDisplayer?.ShowOverlay(Dialog);
		CompletionSource = new TaskCompletionSource<bool>();
		
		if (!await CompletionSource.Task)
			return null;
		
		return Dialog.ViewModel.Value;
	}
	
	private void OnCloseRequested(object sender, EventArgs e) {
		// The overlay is closed first, so it closes even when the checks below return early.
		OverlayDisplayer?.CloseOverlay();

		if (Dialog == null || CompletionSource == null || Dialog.ViewModel == null)
			return;

		// TrySetResult ignores a repeated close request instead of throwing.
		if (Dialog.ViewModel.WasOkClicked)
			CompletionSource.TrySetResult(true);
		else
			CompletionSource.TrySetResult(false);
	}
}
