/*
 * Shows an add-folder dialog on an overlay and turns its close into an awaitable result. Run
 * creates the dialog with a new view model, shows it, hooks CloseRequested and loads the folder
 * list. It then awaits a completion source, which OnCloseRequest completes with true when OK was
 * clicked and false otherwise. On true, Run reads Name and ParentID from the view model.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class AddFolderService : IAddFolderService
{
    private AddFolderDialog Dialog { get; set; }

    private IOverlayDisplayer OverlayDisplayer { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    public AddFolderService(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayer = overlayDisplayer;
    }

    public async Task<AddFolderResult> Run(IEnumerable<IFolder> folders)
    {
        this.Dialog = new AddFolderDialog(new AddFolderViewModel());
        this.OverlayDisplayer.ShowOverlay(this.Dialog);
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequest;
        this.Dialog.ViewModel.Folders.AddRange(folders);
        // The close handler completes whichever source is stored when the close is raised. The
        // close must therefore come after this line, or this Run keeps waiting.
        this.CompletionSource = new TaskCompletionSource<bool>();

        bool result = await this.CompletionSource.Task;

        if (result)
        {
            return new AddFolderResult()
            {
                Name = this.Dialog.ViewModel.Name,
                ParentID = this.Dialog.ViewModel.ParentID
            };
        }
        else
        {
            // Any close without OK gives null instead of a result.
            return null;
        }
    }

    private void OnCloseRequest(object sender, EventArgs e)
    {
        this.OverlayDisplayer.CloseOverlay();

        // Guards a close raised before Run has stored the dialog and source. The overlay has still
        // been closed above.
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
