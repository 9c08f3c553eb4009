/*
 * Wraps report and report-folder operations as request and reply messages sent through the base
 * class's Send over the connection given to the constructor. Each method builds a dictionary of
 * named fields, sends it under the app system with either the report or the report-folder resource
 * and a transaction code, and then reads named fields from the reply's MessageData. Listing,
 * loading, saving, running and managing reports all share the RS_REPORT resource and differ only
 * by transaction code. The class keeps no fields of its own, so calls can be made in any order.
 */
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

internal class ServerReportTransactionHandler: BaseClientTransactionHandler, IReportTransactionHandler
{
    public ServerReportTransactionHandler(IClientConnection connection)
        : base(connection)
    {
    }

    public async Task<ReportCollection> LoadReports(ReportType reportType)
    {
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_READ, new Dictionary<string, object>()
        {
            { "ReportType", reportType.ToString() }
        });
        // A missing FolderArray or ReportArray in the reply decodes to an empty list, so
        // ReportCollection never receives null lists.
        var folders = msg.MessageData.GetArray("FolderArray")?.DecodeToList<ReportFolder>() ?? new List<ReportFolder>();
        var reports = msg.MessageData.GetArray("ReportArray")?.DecodeToList<ReportDocumentProperties>() ?? new List<ReportDocumentProperties>();
        return new ReportCollection(folders, reports);
    }

    public async Task<string> LoadReport(int id)
    {
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_LOAD_REPORT, new Dictionary<string, object>()
        {
            { "ID", id }
        });

        // If the reply has no Definition, an empty string is returned instead of null.
        return msg.MessageData.GetValue("Definition", string.Empty)!;
    }

    public async Task SaveReport(int id, string definition)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_SAVE_REPORT, new Dictionary<string, object>()
        {
            { "ID", id },
            { "Definition", definition }
        });
    }

    public async Task<byte[]?> RunReport(int id, ReportType reportType, string definition, PrintMode printMode, Dictionary<string, object>? extraData)
    {
        // The caller's dictionary is used as the message body itself, so these four keys are
        // written into it and overwrite any same-named entries the caller put there.
        extraData ??= new Dictionary<string, object>();
        extraData["ReportType"] = reportType.ToString();
        extraData["ID"] = id;
        extraData["Definition"] = definition;
        extraData["PrintMode"] = printMode.ToString();
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_RUN_REPORT, extraData);

        var report = msg.MessageData.GetMap("report");

        // The binary key to read depends on the print mode: PDF, browser and ADB all read "pdf",
        // Excel reads "xlsx", and text file reads "TextFile". A missing report map, a missing key
        // or any other print mode falls through and returns null.
        if (report is not null)
            switch (printMode)
            {
                case PrintMode.PRINT_PDF:
                case PrintMode.PRINT_BROWSER:
                case PrintMode.PRINT_ADB:
                    return report.GetBinary("pdf")?.Data;
                case PrintMode.PRINT_EXCEL:
                    return report.GetBinary("xlsx")?.Data;
                case PrintMode.PRINT_TEXTFILE:
                    return report.GetBinary("TextFile")?.Data;
            }

        return null;
    }

    public async Task<GridDataTable> RunReportGrid(int id, ReportType reportType, string definition, Dictionary<string, object>? extraData)
    {
        extraData ??= new Dictionary<string, object>();
        extraData["ReportType"] = reportType.ToString();
        extraData["ID"] = id;
        extraData["Definition"] = definition;
        // The print mode is always set to grid here, whatever the caller passed in extraData.
        extraData["PrintMode"] = PrintMode.PRINT_GRID.ToString();
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_RUN_REPORT, extraData);

        // Unlike RunReport, a reply without the report map throws, and the grid item inside it is
        // expected to be present.
        var reportMap = msg.MessageData.GetMap("report") ?? throw new Exception("The report grid data was not found in the server reply");
        var table = new GridDataTable();
        table.MsgDecode(reportMap.GetItem("grid")!);

        return table;
    }

    public async Task DeleteFolder(int id)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT_FOLDER, MsgTrans.TRANS_DELETE, new Dictionary<string, object>()
        {
            { "ID", id }
        });
    }

    public async Task<int> AddFolder(ReportType reportType, string name, int? parentID)
    {
        // A null parentID is sent as it is under ParentID.
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT_FOLDER, MsgTrans.TRANS_SAVE_AS, new Dictionary<string, object>()
        {
            { "ReportType", reportType.ToString() },
            { "Name", name },
            { "ParentID", parentID }
        });

        // Returns -1 when the reply carries no FolderID.
        return msg.MessageData.GetValue("FolderID", -1);
    }

    public async Task RenameFolder(int id, string name)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT_FOLDER, MsgTrans.TRANS_RENAME, new Dictionary<string, object>()
        {
            { "ID", id },
            { "Name", name }
        });
    }

    public async Task<int> AddReport(int folderId, string title)
    {
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_SAVE_AS, new Dictionary<string, object>()
        {
            { "FolderID", folderId },
            { "Title", title }
        });

        // Returns -1 when the reply carries no ID.
        return msg.MessageData.GetValue("ID", -1);
    }

    public async Task RenameReport(int id, string title)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_RENAME, new Dictionary<string, object>()
        {
            { "ID", id },
            { "Title", title }
        });
    }

    public async Task DeleteReports(IEnumerable<int> ids)
    {
        // All IDs are encoded into one IDArray field, so a single message covers every report in
        // the set.
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_DELETE, new Dictionary<string, object>()
        {
            { "IDArray", ids.MsgEncode() }
        });
    }

    public async Task MoveReports(IEnumerable<int> ids, int folderID)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_MOVE_REPORTS, new Dictionary<string, object>()
        {
            { "IDArray", ids.MsgEncode() },
            { "FolderID", folderID }
        });
    }

    public async Task<int> DuplicateReport(int id, string title)
    {
        var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_DUPLICATE_REPORT, new Dictionary<string, object>()
        {
            { "ID", id },
            { "Title", title }
        });

        // The reply's ID is returned, or -1 if the reply has none.
        return msg.MessageData.GetValue("ID", -1);
    }

    public async Task SetReportVisibility(IEnumerable<int> ids, bool isPublic)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_SET_REPORT_VISIBILITY, new Dictionary<string, object>()
        {
            { "IDArray", ids.MsgEncode() },
            { "IsPublic", isPublic }
        });
    }

    public async Task SetReportLockStatus(IEnumerable<int> ids, bool isLocked)
    {
        await Send(MsgSys.SYS_APP, MsgRS.RS_REPORT, MsgTrans.TRANS_SET_REPORT_LOCK_STATE, new Dictionary<string, object>()
        {
            { "IDArray", ids.MsgEncode() },
            { "IsLocked", isLocked }
        });
    }
}
