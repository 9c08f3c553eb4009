/*
 * Edits a report column's style in an overlay dialog and writes the changes back to the column
 * only when the user confirms. Run takes the displayer on each call, flags numeric or date fields
 * from the SQL type and loads the column into the view model. It then hooks the close request and
 * awaits a completion source, which OnCloseRequested completes with the OK flag.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Data;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public class ReportColumnStyleService : IReportColumnStyleService
{
    private ReportColumnStyleDialog Dialog { get; set; }

    private IOverlayDisplayer OverlayDisplayer { get; set; }

    private SimpleFactory<ReportColumnStyleDialog> DialogFactory { get; set; }

    private TaskCompletionSource<bool> CompletionSource { get; set; }

    public ReportColumnStyleService(SimpleFactory<ReportColumnStyleDialog> dialogFactory)
    {
        this.DialogFactory = dialogFactory;
    }

    public async Task Run(ReportColumn column, IOverlayDisplayer overlayDisplayer, SqlDbType datatype)
    {
        this.OverlayDisplayer = overlayDisplayer;
        this.Dialog = this.DialogFactory.Create();

        // Decimal and Int mark a numeric field, and DateTime marks a date field. Any other type,
        // for example NVarChar or BigInt, sets neither flag.
        if (datatype == SqlDbType.Decimal ||
            datatype == SqlDbType.Int)
        {
            this.Dialog.ViewModel.IsNumericField = true;
        }

        if (datatype == SqlDbType.DateTime)
        {
            this.Dialog.ViewModel.IsDateField = true;
        }

        this.Dialog.ViewModel.Load(column);
        this.Dialog.ViewModel.CloseRequested += this.OnCloseRequested;
        this.OverlayDisplayer?.ShowOverlay(this.Dialog);
        this.CompletionSource = new TaskCompletionSource<bool>();

        if (await this.CompletionSource.Task)
        {
            // Save writes into the same column object the caller passed, so the caller sees the
            // changes without a return value. When the dialog closes without OK, this method
            // leaves the column as it was.
            this.Dialog.ViewModel.Save(column);
        }
    }

    private void OnCloseRequested(object sender, EventArgs e)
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
