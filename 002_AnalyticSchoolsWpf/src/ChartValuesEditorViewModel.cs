/*
 * Lets users edit the allowed values of each chart segment, here called fields. The
 * Initialize(bool, bool) method sets the read-only and length flags. The generated
 * InitializeCommand then loads the chart inside a transaction and rebuilds Fields. Add and Delete
 * change only the in-memory collections. Save validates every field, writes the non-placeholder
 * values in a transaction and reloads, so the screen shows what was stored. Print builds a fresh
 * report for the selected field's code.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using System.Linq;
using System.Windows;

namespace Analytic.Schools.Wpf;

public partial class ChartValuesEditorViewModel : ObservableObject
{
    #region Constants
    /// <summary>
    /// Marks a value that was added but not yet typed over. Validate and Save skip any value still
    /// equal to this text, so placeholders are never checked or saved.
    /// </summary>
    private const string NewValueText = "[New Value]";
    #endregion
    #region Fields
    private ITransactionExecuter transactionExecuter;
    private ICommonTransactionHandler commonTransactionHandler;
    private IMessageBoxService messageBoxService;
    private IConfirmationService confirmationService;
    private IReportService reportService;
    private SimpleFactory<ChartPrintReport> reportFactory;

    [ObservableProperty]
    public bool _isReadOnly;
    #endregion
    #region Events
    public event EventHandler? ItemAdded;
    #endregion
    #region Properties
    public ITransactionExecuter TransactionExecuter
    {
        get => transactionExecuter;
        set
        {
            if (Equals(transactionExecuter, value)) return;

            transactionExecuter = value;
            OnPropertyChanged(nameof(TransactionExecuter));
        }
    }
    private ICommonTransactionHandler CommonTransactionHandler
    {
        get => commonTransactionHandler;
        set
        {
            if (Equals(commonTransactionHandler, value)) return;

            commonTransactionHandler = value;
            OnPropertyChanged(nameof(CommonTransactionHandler));
        }
    }
    public IMessageBoxService MessageBoxService
    {
        get => messageBoxService;
        set
        {
            if (Equals(messageBoxService, value)) return;

            messageBoxService = value;
            OnPropertyChanged(nameof(MessageBoxService));
        }
    }
    public IConfirmationService ConfirmationService
    {
        get => confirmationService;
        set
        {
            if (Equals(confirmationService, value)) return;

            confirmationService = value;
            OnPropertyChanged(nameof(ConfirmationService));
        }
    }
    private IReportService ReportService
    {
        get => reportService;
        set
        {
            if (Equals(reportService, value)) return;

            reportService = value;
            // PrintCommand is announced as changed too, because Print uses both ReportService and
            // ReportFactory.
            OnPropertyChanged(nameof(PrintCommand));
            OnPropertyChanged(nameof(ReportService));
        }
    }
    private SimpleFactory<ChartPrintReport> ReportFactory
    {
        get => reportFactory;
        set
        {
            if (Equals(reportFactory, value)) return;

            reportFactory = value;
            OnPropertyChanged(nameof(PrintCommand));
            OnPropertyChanged(nameof(ReportFactory));
        }
    }
    public bool IsVariableLengthAccount
    {
        get => isVariableLengthAccount;
        set
        {
            if (isVariableLengthAccount == value) return;

            isVariableLengthAccount = value;
            OnPropertyChanged(nameof(IsVariableLengthAccount));
        }
    }
    private bool isVariableLengthAccount;

    [ObservableProperty]
    public ObservableCollection<ObservableChartField> _fields = new();

    [ObservableProperty]
    public ObservableChartField? _selectedField;

    [ObservableProperty]
    public ObservableChartValue? _selectedValue;
    #endregion
    #region Constructor
    public ChartValuesEditorViewModel(ICommonTransactionHandler commonTransactionHandler,
        ITransactionExecuter transactionExecuter, IMessageBoxService messageBoxService,
        IConfirmationService confirmationService, IReportService reportService,
        SimpleFactory<ChartPrintReport> reportFactory)
    {
        CommonTransactionHandler = commonTransactionHandler;
        TransactionExecuter = transactionExecuter;
        MessageBoxService = messageBoxService;
        ConfirmationService = confirmationService;
        ReportService = reportService;
        ReportFactory = reportFactory;
    }
    #endregion
    #region Methods
    /// <summary>
    /// Sets only the flags. Loading is done by the separate Initialize command.
    /// IsVariableLengthAccount selects which length rule Validate applies.
    /// </summary>
    public void Initialize(bool isEditable, bool isVariableLengthAccount)
    {
        IsReadOnly = !isEditable;
        IsVariableLengthAccount = isVariableLengthAccount;
    }
    private async Task Load()
    {
        var chart = await CommonTransactionHandler.LoadChart();
        await CommonTransactionHandler.LoadChartRows(chart);
        // The name is captured before Clear because the rebuilt fields are new objects, so the
        // selection can only be restored by matching names. If that name is gone, the first field
        // is selected, or null when the chart has no fields.
        string? previouslySelectedField = SelectedField?.Name;
        Fields.Clear();
        Fields.AddRange(chart.ChartFields.Select(x => new ObservableChartField(x)));
        SelectedField = Fields.FirstOrDefault(x => x.Name == previouslySelectedField);
        SelectedField ??= Fields.FirstOrDefault();
    }
    /// <summary>
    /// Stops at the first problem, shows a single message and returns false. With fixed lengths and
    /// Length 3, "12" fails the exact-length check. With variable lengths, "1234" fails the
    /// upper-bound check and "12" passes.
    /// </summary>
    private async Task<bool> Validate()
    {
        foreach (var field in Fields)
        {
            foreach (var value in field.Values.Where(x => x.Value != NewValueText))
            {
                if (!IsVariableLengthAccount && value.Value.Length != field.Length)
                {
                    await MessageBoxService.ShowMessage($"\"{value.Value}\" is an invalid {field.Name} value. " +
                        $"It must be exactly {field.Length} characters in length.", "Invalid Entry",
                        MessageBoxImage.Error);

                    return false;
                }
                // In fixed-length mode this is never reached with a longer value, because the
                // exact-length check has already returned, so it only matters for variable-length
                // accounts.
                if(value.Value.Length > field.Length)
                {
                    await MessageBoxService.ShowMessage($"\"{value.Value}\" is an invalid {field.Name} value. " +
                        $"{field.Name} values cannot be longer than {field.Length} characters.", "Invalid Entry",
                        MessageBoxImage.Error);

                    return false;
                }
            }

            // Duplicates are checked within one field only, so the same value may appear in two
            // fields. Matching uses the default string equality, which is case-sensitive.
            // Placeholders are excluded so several unedited new rows do not count as duplicates.
            string? duplicateValue = field.Values.Where(x => x.Value != NewValueText).GroupBy(x => x.Value).
                Select(x => new { x.Key, Count = x.Count()}).FirstOrDefault(x => x.Count > 1)?.Key;

            if (duplicateValue != null)
            {
                await MessageBoxService.ShowMessage($"There are multiple {field.Name} entries with the value " +
                    $"\"{duplicateValue}\". All values must be unique.", "Duplicate Entry", MessageBoxImage.Error);

                return false;
            }
        }
        return true;
    }
    #endregion
    #region RelayCommands
    [RelayCommand]
    private async Task Initialize()
    {
        await TransactionExecuter.RunTransaction(async () => await Load());
    }


    [RelayCommand]
    private void Add()
    {
        if (SelectedField == null) return;

        // The new ID is one more than the largest ID across every field, not just the selected
        // one. For example, existing IDs 4 and 7 give 8, and no values at all gives 0 + 1 = 1.
        int maxId = (from x in Fields from value in x.Values select value.ID).DefaultIfEmpty(0).Max() + 1;

        SelectedField.Values.Add(new ObservableChartValue(SelectedField.ID){Value = NewValueText, ID = maxId});
        // Raised after the value is in the collection, so subscribers can act on it.
        ItemAdded?.Invoke(this, EventArgs.Empty);
    }


    /// <summary>
    /// Blocks a second delete while the confirmation dialog is still awaiting an answer.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = false)]
    private async Task Delete()
    {
        if (SelectedField == null) return;
        if (SelectedValue == null) return;

        // Captured before the await so the value confirmed in the dialog is the one removed, even
        // if the selection changes meanwhile.
        var selectedValue = SelectedValue;

        if (await ConfirmationService.Run("Confirm Delete", $"Are you sure you want to delete the \"{selectedValue.Value}\" " +
            $"value?", false) == false) return;

        SelectedField.Values.Remove(selectedValue);
    }


    [RelayCommand]
    private async Task Save()
    {
        // Validation runs outside the transaction. On failure nothing is written and the edits
        // stay on screen.
        if (await Validate() == false) return;

        await TransactionExecuter.RunTransaction(async () =>
        {
            // Blank, whitespace-only and placeholder values are left out of the array sent to
            // SaveChartRows. Each remaining value is copied into a new ChartValue.
            await CommonTransactionHandler.SaveChartRows((from field in Fields
                from value in field.Values where value.Value.Trim() != "" && value.Value != NewValueText
                select value.CopyToSource(new ChartValue())).ToArray());

            // Reloading inside the same transaction replaces Fields with the stored rows and keeps
            // the selected field by name.
            await Load();
        });
    }


    [RelayCommand]
    private void Print()
    {
        if (SelectedField == null) return;

        // A new report is created for every print, so settings never carry over between runs.
        var report = ReportFactory.Create();
        report.SetSettings(SelectedField.Code);
        
        ReportService.Run(report);
    }
    #endregion
    #region Interface Methods
    /// <summary>
    /// Always returns false, so closing is never cancelled from here, even with unsaved edits.
    /// </summary>
    public Task<bool> ShouldCancelClose()
    {
        return Task.FromResult(false);
    }
    #endregion
}
