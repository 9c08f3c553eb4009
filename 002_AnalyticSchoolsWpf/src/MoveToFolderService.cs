/*
 * Lets the user pick a destination folder in an overlay dialog and returns its ID, or null when
 * the dialog closes without OK. Run builds the dialog, shows it, hooks CloseRequested, loads the
 * folders and awaits a completion source. OnCloseRequest closes the overlay and completes the
 * source with whether OK was clicked.
 */
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class MoveToFolderService : IMoveToFolderService
{
    private MoveToFolderDialog Dialog { get; set; }

    private IOverlayDisplayer OverlayDisplayer { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    public MoveToFolderService(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayer = overlayDisplayer;
    }

    public async Task<int?> Run(IEnumerable<IFolder> folders)
    {
        this.Dialog = new MoveToFolderDialog(new MoveToFolderViewModel());
        this.OverlayDisplayer.ShowOverlay(this.Dialog);
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequest;
        this.Dialog.ViewModel.Folders.AddRange(folders);
        this.CompletionSource = new TaskCompletionSource<bool>();

        bool result = await this.CompletionSource.Task;

        if (result)
        {
            // FolderID is read from the dialog stored in the field. A second Run that starts
            // before this one finishes replaces that field and the completion source.
            return this.Dialog.ViewModel.FolderID;
        }
        else
        {
            return null;
        }
    }

    private void OnCloseRequest(object sender, EventArgs e)
    {
        this.OverlayDisplayer.CloseOverlay();

        // Guards a close raised before Run has stored the dialog and source. The overlay is still
        // closed first.
        if (this.Dialog == null || this.CompletionSource == null)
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
