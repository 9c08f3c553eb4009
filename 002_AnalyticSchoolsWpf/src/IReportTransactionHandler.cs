using Analytic.Engine;

namespace Analytic.Schools.Wpf;

/// <summary>
/// The report store and report runner: folders and reports of a report type, their definitions
/// and the runs of a definition.
/// </summary>
public interface IReportTransactionHandler
{
    Task<ReportCollection> LoadReports(ReportType reportType);
    Task<string> LoadReport(int id);
    Task SaveReport(int id, string definition);
    Task<byte[]?> RunReport(int id, ReportType reportType, string definition, PrintMode printMode, Dictionary<string, object>? extraData);
    Task<GridDataTable> RunReportGrid(int id, ReportType reportType, string definition, Dictionary<string, object>? extraData);
    Task DeleteFolder(int id);
    Task<int> AddFolder(ReportType reportType, string name, int? parentID);
    Task RenameFolder(int id, string name);
    Task<int> AddReport(int folderId, string title);
    Task RenameReport(int id, string title);
    Task DeleteReports(IEnumerable<int> ids);
    Task MoveReports(IEnumerable<int> ids, int folderID);
    Task<int> DuplicateReport(int id, string title);
    Task SetReportVisibility(IEnumerable<int> ids, bool isPublic);
    Task SetReportLockStatus(IEnumerable<int> ids, bool isLocked);
}
