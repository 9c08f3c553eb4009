/*
 * All state sits in static lists and dictionaries, so every instance shares the same folders,
 * reports and definitions for the life of the process. Folders and reports draw their IDs from one
 * counter, so a folder and a report never share an ID. Each call that touches the store awaits a
 * delay first (DuplicateReport through AddReport), and each lookup by an ID that matches nothing
 * throws.
 */
using Analytic.Engine;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Keeps report folders and reports in memory for running without a server. Each report type
    /// gets its root Main folder on first load. Reports can only be run by the server.
    /// </summary>
    public class LocalReportTransactionHandler : IReportTransactionHandler
    {
        /// <summary>
        /// Every delay goes through this with a millisecond count: 500 for loading a type's
        /// folders, 250 for the rest.
        /// </summary>
        private static Task Wait(int ms) => LocalCommonTransactionHandler.Wait(ms);

        private static List<ReportFolder> Folders { get; } = new();
        /// <summary>
        /// Folder ID to report type; LoadReports indexes this for each folder in Folders, so a
        /// folder without an entry here would make that lookup throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, ReportType> FolderTypes { get; } = new();
        private static List<ReportDocumentProperties> Reports { get; } = new();
        /// <summary>
        /// Report ID to saved definition; a report with no entry has never been saved and loads as
        /// an empty string.
        /// </summary>
        private static Dictionary<int, string> Definitions { get; } = new();
        /// <summary>
        /// Pre-incremented before each use, so the first ID handed out is 1.
        /// </summary>
        private static int LastID { get; set; }

        private static ReportDocumentProperties GetReport(int id) =>
            Reports.FirstOrDefault(x => x.ID == id) ?? throw new Exception($"Report {id} was not found");

        private static ReportFolder GetFolder(int id) =>
            Folders.FirstOrDefault(x => x.ID == id) ?? throw new Exception($"Folder {id} was not found");

        public async Task<ReportCollection> LoadReports(ReportType reportType)
        {
            await Wait(500);
            // True when any folder of this type still exists; deleting the last one makes the next
            // load create a fresh Main folder with a new ID.
            if (!FolderTypes.ContainsValue(reportType))
                NewFolder(reportType, "Main", null);

            var folders = Folders.Where(x => FolderTypes[x.ID] == reportType).ToList();
            // Reports left in a deleted folder match no folder here and are returned for no type.
            var reports = Reports.Where(x => folders.Any(f => f.ID == x.FolderID)).ToList();
            return new ReportCollection(folders, reports);
        }

        public async Task<string> LoadReport(int id)
        {
            await Wait(250);
            // Called only for its check: an unknown ID throws before the definition is read.
            GetReport(id);
            return Definitions.TryGetValue(id, out var definition) ? definition : string.Empty;
        }

        public async Task SaveReport(int id, string definition)
        {
            await Wait(250);
            GetReport(id).Timestamp = DateTime.Now;
            Definitions[id] = definition;
        }

        public Task<byte[]?> RunReport(int id, ReportType reportType, string definition, PrintMode printMode, Dictionary<string, object>? extraData) =>
            throw new NotSupportedException("Reports can only be run with a server connection");

        public Task<GridDataTable> RunReportGrid(int id, ReportType reportType, string definition, Dictionary<string, object>? extraData) =>
            throw new NotSupportedException("Reports can only be run with a server connection");

        public async Task DeleteFolder(int id)
        {
            await Wait(250);
            // GetFolder throws for an unknown ID before FolderTypes is touched; subfolders keep
            // their ParentID and reports their FolderID.
            Folders.Remove(GetFolder(id));
            FolderTypes.Remove(id);
        }

        public async Task<int> AddFolder(ReportType reportType, string name, int? parentID)
        {
            await Wait(250);
            return NewFolder(reportType, name, parentID);
        }

        private static int NewFolder(ReportType reportType, string name, int? parentID)
        {
            // Example: on an empty store, the first LoadReports creates Main with ID 1 and no
            // parent, and a following AddReport gets ID 2.
            var folder = new ReportFolder { ID = ++LastID, Name = name, ParentID = parentID };
            Folders.Add(folder);
            FolderTypes[folder.ID] = reportType;
            return folder.ID;
        }

        public async Task RenameFolder(int id, string name)
        {
            await Wait(250);
            GetFolder(id).Name = name;
        }

        public async Task<int> AddReport(int folderId, string title)
        {
            await Wait(250);
            // Throws for an unknown folder before any report is created.
            GetFolder(folderId);
            var report = new ReportDocumentProperties { ID = ++LastID, FolderID = folderId, Title = title, Timestamp = DateTime.Now };
            Reports.Add(report);
            return report.ID;
        }

        public async Task RenameReport(int id, string title)
        {
            await Wait(250);
            GetReport(id).Title = title;
        }

        public async Task DeleteReports(IEnumerable<int> ids)
        {
            await Wait(250);
            // IDs that match no report are skipped here, unlike in MoveReports.
            Reports.RemoveAll(x => ids.Contains(x.ID));
            foreach (var id in ids)
                Definitions.Remove(id);
        }

        public async Task MoveReports(IEnumerable<int> ids, int folderID)
        {
            await Wait(250);
            GetFolder(folderID);
            // Each ID is looked up as the loop reaches it, so an unknown ID throws after the
            // reports before it have already moved.
            foreach (var id in ids)
                GetReport(id).FolderID = folderID;
        }

        public async Task<int> DuplicateReport(int id, string title)
        {
            // GetReport runs before AddReport's delay, so an unknown source throws at once; the
            // copy lands in the source's folder with a fresh Timestamp, and its visibility and
            // lock flags are not copied.
            var newID = await AddReport(GetReport(id).FolderID, title);
            if (Definitions.TryGetValue(id, out var definition))
                Definitions[newID] = definition;
            return newID;
        }

        public async Task SetReportVisibility(IEnumerable<int> ids, bool isPublic)
        {
            await Wait(250);
            // As in MoveReports, an unknown ID throws after the earlier reports have been changed.
            foreach (var id in ids)
                GetReport(id).IsPublic = isPublic;
        }

        public async Task SetReportLockStatus(IEnumerable<int> ids, bool isLocked)
        {
            await Wait(250);
            foreach (var id in ids)
                GetReport(id).IsLocked = isLocked;
        }
    }
}
