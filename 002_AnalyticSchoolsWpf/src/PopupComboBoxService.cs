/*
 * Lets the user pick one string from a list in an overlay combo-box dialog and returns it, or null
 * when the dialog closes without OK. Run loads the items, title and message, hooks the close
 * request and awaits a completion source. OnCloseRequest closes the overlay and completes the
 * source with the OK flag.
 */
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class PopupComboBoxService : IStringSingleSelectionService, IOverlayingService
{
    private PopupComboBoxDialog Dialog { get; set; }

    /// <summary>
    /// Public and settable, so it can be swapped after construction. It is null-checked at each
    /// use.
    /// </summary>
    public IOverlayDisplayer OverlayDisplayer { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    public PopupComboBoxService(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayer = overlayDisplayer;
    }

    public async Task<string> Run(IEnumerable<string> items, string title, string message)
    {
        this.Dialog = new PopupComboBoxDialog(new PopupComboBoxViewModel());
        this.OverlayDisplayer?.ShowOverlay(this.Dialog);
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequest;
        this.Dialog.ViewModel.Items.AddRange(items);
        this.Dialog.ViewModel.Title = title;
        this.Dialog.ViewModel.Message = message;
        // As in the other overlay services, this source is stored in a field. A later Run replaces
        // it, along with the dialog.
        this.CompletionSource = new TaskCompletionSource<bool>();

        bool result = await this.CompletionSource.Task;

        if (result)
        {
            return this.Dialog.ViewModel.SelectedValue;
        }

        return null;
    }

    private void OnCloseRequest(object sender, EventArgs e)
    {
        this.OverlayDisplayer?.CloseOverlay();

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
