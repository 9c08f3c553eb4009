/*
 * Asks a confirmation question in a factory-made overlay dialog and returns the dialog's own
 * result once it closes. Run sets the title, message and cancel option, hooks Closed, shows the
 * overlay and awaits a non-generic completion source. OnDialogClosed closes the overlay and
 * completes the source, after which Run reads DialogResult.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class PopupConfirmationService : IConfirmationService, IOverlayingService
{
    private ConfirmationDialog Dialog { get; set; }

    public IOverlayDisplayer OverlayDisplayer { get; set; }

    private SimpleFactory<ConfirmationDialog> DialogFactory { get; set; }

    private TaskCompletionSource CompletionSource { get; set; }

    public PopupConfirmationService(IOverlayDisplayer overlayDisplayer, SimpleFactory<ConfirmationDialog> dialogFactory)
    {
        this.OverlayDisplayer = overlayDisplayer;
        this.DialogFactory = dialogFactory;
    }

    public async Task<bool?> Run(string title, string message, bool canCancel)
    {
        this.Dialog = this.DialogFactory.Create();
        this.Dialog.Title = title;
        this.Dialog.Message = message;
        this.Dialog.Closed += this.OnDialogClosed;
        this.Dialog.CanCancel = canCancel;
        this.OverlayDisplayer?.ShowOverlay(this.Dialog);
        this.CompletionSource = new TaskCompletionSource();
        await this.CompletionSource.Task;

        // No mapping happens here. The dialog alone decides when the result is true, false or
        // null.
        return this.Dialog.DialogResult;
    }

    private void OnDialogClosed(object sender, EventArgs e)
    {
        this.OverlayDisplayer?.CloseOverlay();
        // TrySetResult does nothing if the source is already completed, so a repeated close event
        // does not throw.
        this.CompletionSource?.TrySetResult();
    }
}
