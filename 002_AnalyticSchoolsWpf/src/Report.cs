/*
 * Base class for a report shown in a window. It carries an identifier, the report type, flags for
 * saving, locking and grid export, and the ObservableReportDocument being displayed. Initialize
 * and GetExtraReportMsgParameters are virtual hooks: the base versions complete at once and return
 * an empty dictionary.
 */
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf;

public partial class Report : ObservableObject
{
    /// <summary>
    /// Each report gets a new GUID string as its ID unless a caller assigns one.
    /// </summary>
    private string _iD = Guid.NewGuid().ToString();
    public string ID
    {
        get => _iD;
        set
        {
            if (String.Equals(_iD, value, StringComparison.Ordinal))
                return;
            _iD = value;
            OnPropertyChanged(nameof(ID));
        }
    }

    private IOverlayDisplayer? _overlayDisplayer;
    public IOverlayDisplayer? OverlayDisplayer
    {
        get => _overlayDisplayer;
        set
        {
            if (Equals(_overlayDisplayer, value))
                return;
            _overlayDisplayer = value;
            OnPropertyChanged(nameof(OverlayDisplayer));
        }
    }

    /// <summary>
    /// Starts with a TestingMessageBoxService instance until a caller assigns another service, or
    /// null.
    /// </summary>
    private IMessageBoxService? _messageBoxService = new TestingMessageBoxService();
    public IMessageBoxService? MessageBoxService
    {
        get => _messageBoxService;
        set
        {
            if (Equals(_messageBoxService, value))
                return;
            _messageBoxService = value;
            OnPropertyChanged(nameof(MessageBoxService));
        }
    }

    private ReportType _reportType;
    public ReportType ReportType
    {
        get => _reportType;
        set
        {
            if (_reportType == value)
                return;
            _reportType = value;
            OnPropertyChanged(nameof(ReportType));
        }
    }

    private string _reportTypeTitle = "";

    private string ReportTypeTitle
    {
        get => _reportTypeTitle;
        set
        {
            if (String.Equals(_reportTypeTitle, value, StringComparison.Ordinal))
                return;
            _reportTypeTitle = value;
            OnPropertyChanged(nameof(ReportTypeTitle));
        }
    }

    [ObservableProperty] private bool _isSaveable = true;
    [ObservableProperty] private bool _isLocked = false;
    [ObservableProperty] private bool _canExportGrid = true;
    [ObservableProperty] private ObservableReportDocument _document = new();
    [ObservableProperty] private string _windowTitle = "";

    public Report(ReportType reportType, string windowTitle)
    {
        ReportType = reportType;
        // The constructor title is stored twice: ReportTypeTitle keeps it fixed, while WindowTitle
        // may change later and is restored from it by ResetWindowTitle.
        ReportTypeTitle = windowTitle;
        WindowTitle = windowTitle;
    }

    public void ResetWindowTitle()
    {
        WindowTitle = ReportTypeTitle;
    }

    public virtual Task Initialize() => Task.CompletedTask;

    public virtual Dictionary<string, object> GetExtraReportMsgParameters() => new();
}
