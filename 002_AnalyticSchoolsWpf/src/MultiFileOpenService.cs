/*
 * Asks the user for one or more files through a factory-made dialog on an overlay. It returns the
 * chosen file descriptors, or null if the dialog closes without OK. Run assigns a new view model
 * with the title, message, options and an open-file service, hooks the close request and shows the
 * overlay. It then awaits a completion source, which OnCloseRequested completes with the OK flag.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class MultiFileOpenService : IMultiFileOpenService
{
    private MultiFileOpenDialog Dialog { get; set; }

    private IOverlayDisplayer OverlayDisplayer { get; set; }

    private SimpleFactory<MultiFileOpenDialog> DialogFactory { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    public MultiFileOpenService(IOverlayDisplayer overlayDisplayer, SimpleFactory<MultiFileOpenDialog> dialogFactory)
    {
        this.OverlayDisplayer = overlayDisplayer;
        this.DialogFactory = dialogFactory;
    }

    public async Task<IEnumerable<FileDescriptor>> Run(string title, string message, SelectFileOptions options)
    {
        this.Dialog = this.DialogFactory.Create();
        // The view model is replaced here instead of using one from the factory. The close handler
        // must be hooked after this assignment so that it is attached to the instance the dialog
        // actually uses.
        this.Dialog.ViewModel = new MultiFileOpenViewModel()
        {
            Title = title,
            Message = message,
            Options = options,
            OpenFileService = new OpenFileService(new MessageBoxService())
        };
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequested;
        this.OverlayDisplayer.ShowOverlay(this.Dialog);

        // The source is created only after the overlay is shown. A close raised before this point
        // finds it null and is ignored by the guard below.
        this.CompletionSource = new TaskCompletionSource<bool>();

        var result = await this.CompletionSource.Task;

        if (!result)
        {
            return null;
        }

        return this.Dialog.ViewModel.Files;
    }

    private void OnCloseRequested(object sender, EventArgs e)
    {
        this.OverlayDisplayer.CloseOverlay();

        // The view model is checked as well, because it is assigned separately from the dialog.
        if (this.Dialog == null || this.CompletionSource == null || this.Dialog.ViewModel == null)
        {
            return;
        }

        if (this.Dialog.ViewModel.WasOkClicked)
        {
            this.CompletionSource.TrySetResult(true);
        }
        else
        {
            this.CompletionSource.TrySetResult(false);
        }
    }
}
