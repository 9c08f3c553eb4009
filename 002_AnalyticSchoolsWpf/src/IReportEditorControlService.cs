namespace Analytic.Schools.Wpf;

/// <summary>
/// Supplied by the calling program: the definition tabs of each report type it knows, or null.
/// </summary>
public interface IReportEditorControlService
{
    IEnumerable<ReportTab>? Create(ReportType reportType);
}
