/*
 * Shows a message in an overlay dialog and waits until it closes. Only the Error image changes the
 * dialog, by setting IsError; every other image is ignored. The Closed event drives completion:
 * OnDialogClosed closes the overlay and completes the source that ShowMessage is awaiting.
 */
using Analytic.Engine.Wpf;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class PopupMessageBoxService : IMessageBoxService, IOverlayingService, IOverlayingMessageBoxService
{
    private PopupMessageBoxDialog Dialog { get; set; }

    public IOverlayDisplayer OverlayDisplayer { get; set; }

    private TaskCompletionSource CompletionSource { get; set; }

    public PopupMessageBoxService(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayer = overlayDisplayer;
    }

    public async Task<MessageBoxResult> ShowMessage(string text, string caption, MessageBoxImage image = MessageBoxImage.None)
    {
        this.Dialog = new PopupMessageBoxDialog
        {
            Title = caption,
            Message = text,
        };

        if (image == MessageBoxImage.Error)
        {
            this.Dialog.IsError = true;
        }

        this.Dialog.Closed += this.OnDialogClosed;
        this.OverlayDisplayer?.ShowOverlay(this.Dialog);
        this.CompletionSource = new TaskCompletionSource();
        await this.CompletionSource.Task;

        // The dialog has a single outcome, so OK is returned whenever the wait ends.
        return MessageBoxResult.OK;
    }

    private void OnDialogClosed(object sender, EventArgs e)
    {
        this.OverlayDisplayer?.CloseOverlay();
        this.CompletionSource?.TrySetResult();
    }
}
