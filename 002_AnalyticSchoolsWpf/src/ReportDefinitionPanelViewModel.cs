using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf;

/// <summary>
/// What the definition panel shows: the report, whose document its tabs edit, and the program's
/// service that makes those tabs.
/// </summary>
internal class ReportDefinitionPanelViewModel : ObservableObject
{
    public IReportEditorControlService ControlService { get; }

    public Report Report { get; }

    public ReportDefinitionPanelViewModel(IReportEditorControlService controlService, Report report)
    {
        ControlService = controlService;
        Report = report;
    }
}
