/*
 * Shows a title and text in an overlay log dialog, and the returned task completes when the dialog
 * closes. The three-argument Run can switch the displayer, and the switch lasts for later calls.
 * The two-argument Run passes null, so it keeps whichever displayer was set last.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class PopupTextLogService : ITextLogService, IOverlayingService
{
    public IOverlayDisplayer OverlayDisplayer { get; set; }

    private TaskCompletionSource CompletionSource { get; set; }

    public PopupTextLogService(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayer = overlayDisplayer;
    }

    public async Task Run(string title, string text)
    {
        await Run(title, text, null);
    }

    public async Task Run(string title, string text, IOverlayDisplayer overlayDisplayer)
    {
        // A null argument leaves the stored displayer in place instead of clearing it.
        if (overlayDisplayer != null)
        {
            this.OverlayDisplayer = overlayDisplayer;
        }

        var dialog = new TextLogDialog();
        dialog.Title = title;
        dialog.Text = text;
        dialog.Closed += this.OnDialogClosed;
        this.OverlayDisplayer?.ShowOverlay(dialog);
        this.CompletionSource = new TaskCompletionSource();
        await this.CompletionSource.Task;
    }

    private void OnDialogClosed(object sender, EventArgs e)
    {
        // Closes the overlay on the currently stored displayer. That is the one that showed the
        // dialog, unless another Run replaced it in between.
        this.OverlayDisplayer?.CloseOverlay();
        this.CompletionSource?.TrySetResult();
    }
}
