/*
 * Lets the user edit a report document's visible fonts in an overlay dialog and replaces them in
 * the document on OK. Run copies clones of the fonts that have a non-empty display name into the
 * view model, so edits touch only copies until they are confirmed. On OK, OnCloseRequest rebuilds
 * the document's font list as the hidden fonts followed by clones of the edited ones. Run returns
 * whether OK was clicked.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

internal class ReportFontsService : IReportFontsService
{
    private ObservableReportDocument Document { get; set; }

    private IOverlayDisplayer OverlayDisplayer { get; set; }

    private ReportFontsDialog Dialog { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    private SimpleFactory<ReportFontsDialog> DialogFactory { get; set; }

    public ReportFontsService(IOverlayDisplayer overlayDisplayer, SimpleFactory<ReportFontsDialog> dialogFactory)
    {
        this.OverlayDisplayer = overlayDisplayer;
        this.DialogFactory = dialogFactory;
    }

    public async Task<bool> Run(ObservableReportDocument document)
    {
        this.Document = document;
        this.Dialog = this.DialogFactory.Create();
        this.OverlayDisplayer.ShowOverlay(this.Dialog);
        // Fonts with an empty display name are kept out of the dialog. For example, fonts A, an
        // empty-name font and B give the dialog clones of A and B only.
        this.Dialog.ViewModel.Fonts.AddRange(document.Fonts.Where(x => x.DisplayName != "").Select(x => x.Clone()));
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequest;
        this.CompletionSource = new TaskCompletionSource<bool>();

        return await this.CompletionSource.Task;
    }
    private void OnCloseRequest(object sender, EventArgs e)
    {
        this.OverlayDisplayer.CloseOverlay();

        if (this.Document == null || this.Dialog == null || this.CompletionSource == null)
        {
            return;
        }

        if (this.Dialog.ViewModel.WasOkClicked)
        {
            // The hidden fonts are collected before Clear so that they survive. After OK with
            // edited fonts A2 and B2, the list becomes the empty-name font, then clones of A2 and
            // B2.
            var hiddenFonts = this.Document.Fonts.Where(x => x.DisplayName == "").ToList();
            this.Document.Fonts.Clear();
            this.Document.Fonts.AddRange(hiddenFonts);
            // Cloning again keeps the document's fonts separate from the objects the view model
            // still holds.
            this.Document.Fonts.AddRange(this.Dialog.ViewModel.Fonts.Select(x => x.Clone()));

            this.CompletionSource.TrySetResult(true);
        }
        else
        {
            this.CompletionSource.TrySetResult(false);
        }
    }
}
