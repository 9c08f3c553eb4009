namespace Analytic.Schools.Wpf;

/// <summary>
/// Opens the report window for a report and tells when a report has been run from it.
/// </summary>
public interface IReportService
{
    event EventHandler ReportRan;

    void Run(Report report);

    void Run(Report report, int? autoloadId);
}
