/*
 * Shows a section-break style dialog as an overlay and turns its close event into an awaitable
 * result. Run loads the dialog from the section break and then awaits a TaskCompletionSource.
 * OnCloseRequested completes that source with true after OK, and only then are the dialog's values
 * saved back.
 */
using System.Threading.Tasks;
using System.Windows;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public class SectionBreakStyleService : ISectionBreakStyleService {
	private SectionBreakStyleDialog Dialog { get; set; }
	private IOverlayDisplayer OverlayDisplayer { get; set; }
	private SimpleFactory<SectionBreakStyleDialog> DialogFactory { get; set; }
	private TaskCompletionSource<bool> CompletionSource { get; set; }

	public SectionBreakStyleService(SimpleFactory<SectionBreakStyleDialog> dialogFactory)
		=> DialogFactory = dialogFactory;

	public async Task Run(ObservableSectionBreak sectionBreak, IOverlayDisplayer overlayDisplayer) {
		OverlayDisplayer = overlayDisplayer;
		Dialog = DialogFactory.Create();
		Dialog.ViewModel.Load(sectionBreak);
		Dialog.ViewModel.CloseRequested += OnCloseRequested;
		OverlayDisplayer?.ShowOverlay(Dialog);
		CompletionSource = new TaskCompletionSource<bool>();
		if (await CompletionSource.Task) {
			Dialog.ViewModel.Save(sectionBreak);
		}
	}

	private void OnCloseRequested(object sender, EventArgs e) {
		OverlayDisplayer?.CloseOverlay();

		if (Dialog == null || CompletionSource == null)
			return;

		// TrySetResult ignores any close request after the first instead of throwing.
		if (Dialog.ViewModel.WasOkClicked)
			CompletionSource.TrySetResult(true);
		else
			CompletionSource.TrySetResult(false);
	}
}
