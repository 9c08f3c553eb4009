/*
 * Drives the report window. The manager panel lists the stored reports of the report's type;
 * opening one loads its definition into the report's document, which the definition panel's tabs
 * edit. Save stores the document's definition under the open report's ID; Run sends it to the
 * transaction handler and shows the PDF in the print preview, Run Grid shows the rows in a data
 * grid. A definition travels as the JSON text of the document's message encoding.
 */
using System.Windows;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf;

internal partial class ReportWindowViewModel : ObservableObject
{
    public event EventHandler? ReportRan;

    private IReportTransactionHandler TransactionHandler { get; }
    private ITransactionExecuter TransactionExecuter { get; }
    private IPrintPreviewService PrintPreviewService { get; }
    private IDataTableGridService DataTableGridService { get; }
    private IMessageBoxService MessageBoxService { get; }

    public Report Report { get; }
    public ReportManagerPanelViewModel ManagerPanel { get; }
    public ReportDefinitionPanelViewModel DefinitionPanel { get; }

    /// <summary>
    /// The stored report that Initialize opens, if any.
    /// </summary>
    public int? AutoLoadId { get; set; }

    /// <summary>
    /// False for reports that are only run: the manager panel is hidden and nothing is saved.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    private bool _isSaveable = true;

    /// <summary>
    /// The ID of the stored report whose definition is open, null before one is opened.
    /// </summary>
    [ObservableProperty]
    private int? _documentID;

    public ReportWindowViewModel(Report report, IReportTransactionHandler transactionHandler, ITransactionExecuter transactionExecuter,
        IPrintPreviewService printPreviewService, IDataTableGridService dataTableGridService, IMessageBoxService messageBoxService,
        ReportManagerPanelViewModel managerPanel, ReportDefinitionPanelViewModel definitionPanel)
    {
        Report = report;
        TransactionHandler = transactionHandler;
        TransactionExecuter = transactionExecuter;
        PrintPreviewService = printPreviewService;
        DataTableGridService = dataTableGridService;
        MessageBoxService = messageBoxService;
        ManagerPanel = managerPanel;
        DefinitionPanel = definitionPanel;

        ManagerPanel.Report = report;
        ManagerPanel.DocumentOpened += async (s, e) =>
            await OpenDocument(((ObservableReportFolder)ManagerPanel.SelectedFolder).SelectedDocuments.Single());
    }

    public async Task Initialize()
    {
        await ManagerPanel.Initialize();

        var document = ManagerPanel.Folders
            .Cast<ObservableReportFolder>()
            .SelectMany(x => x.Documents)
            .FirstOrDefault(x => x.ID == AutoLoadId);

        if (document is not null)
            await OpenDocument(document);
    }

    private async Task OpenDocument(ObservableReportDocumentProperties document)
    {
        await TransactionExecuter.RunTransaction(async () =>
        {
            var definition = await TransactionHandler.LoadReport(document.ID);

            if (definition == "")
                Report.Document.Clear();
            else
                Report.Document.MsgDecode(MsgData.CreateFromJsonText(definition));

            Report.IsLocked = document.IsLocked;
            Report.ResetWindowTitle();
            Report.WindowTitle += $" - {document.Title}";
            DocumentID = document.ID;
            SaveCommand.NotifyCanExecuteChanged();
        });
    }

    private string EncodeDefinition() => Report.Document.MsgEncode().ToJsonString();

    private async Task<bool> Validate(bool validateForSavingOnly)
    {
        if (Report.Document.Validate(validateForSavingOnly, out var errorMessage))
            return true;

        await MessageBoxService.ShowMessage(errorMessage, "Invalid Report", MessageBoxImage.Error);
        return false;
    }

    private bool CanSave() => IsSaveable && DocumentID is not null && !Report.IsLocked;

    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task Save()
    {
        if (!await Validate(true))
            return;

        await TransactionExecuter.RunTransaction(() => TransactionHandler.SaveReport(DocumentID!.Value, EncodeDefinition()));
    }

    [RelayCommand]
    private async Task Run()
    {
        if (!await Validate(false))
            return;

        byte[]? pdf = null;
        if (!await TransactionExecuter.RunTransaction(async () => pdf = await TransactionHandler.RunReport(
                DocumentID ?? 0, Report.ReportType, EncodeDefinition(), PrintMode.PRINT_PDF, Report.GetExtraReportMsgParameters())))
            return;

        if (pdf is not null)
            PrintPreviewService.Run(pdf);

        ReportRan?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    private async Task RunGrid()
    {
        if (!await Validate(false))
            return;

        GridDataTable? table = null;
        if (!await TransactionExecuter.RunTransaction(async () => table = await TransactionHandler.RunReportGrid(
                DocumentID ?? 0, Report.ReportType, EncodeDefinition(), Report.GetExtraReportMsgParameters())))
            return;

        DataTableGridService.Run(table!, Report.WindowTitle, false);
        ReportRan?.Invoke(this, EventArgs.Empty);
    }
}
