/*
 * Part of the stand-in application server: the report store and the report renderer. Folders
 * (each with the report type it belongs to) and reports (with their definitions) are kept in
 * reports.json in the data folder and read and written on every request. Running a report is a
 * plain stand-in for the renderer: the report's title and the entries of its definition as a
 * one-page PDF, as text or as a grid.
 */
using System.Data;
using System.Text;
using Analytic.Engine;
using Analytic.Schools;
using Newtonsoft.Json.Linq;

namespace AnalyticServer;

internal class ReportStore
{
    private string Path { get; }
    private List<MsgDataMap> Folders { get; set; } = new();
    private List<MsgDataMap> Reports { get; set; } = new();

    public ReportStore(string dataFolder)
    {
        Path = System.IO.Path.Combine(dataFolder, "reports.json");
    }

    public void Answer(MsgHeader header, MsgDataMap request, MsgDataMap reply, string userID)
    {
        MsgDataMap store = JsonFile.Load(Path);
        Folders = store.GetArray("FolderArray")?.GetMaps().ToList() ?? new();
        Reports = store.GetArray("ReportArray")?.GetMaps().ToList() ?? new();

        if (header.RS == MsgRS.RS_REPORT_FOLDER)
            AnswerFolder(header, request, reply);
        else
            AnswerReport(header, request, reply, userID);

        store.PutItem("FolderArray", MsgDataArray.CreateFromObjects(Folders));
        store.PutItem("ReportArray", MsgDataArray.CreateFromObjects(Reports));
        JsonFile.Save(Path, store);
    }

    private void AnswerFolder(MsgHeader header, MsgDataMap request, MsgDataMap reply)
    {
        switch (header.Trans)
        {
            case MsgTrans.TRANS_SAVE_AS:
                int? parentID = request.GetInt32Nullable("ParentID");
                if (parentID != null)
                    Find(Folders, parentID.Value);
                reply.PutValue("FolderID", AddFolder(request.GetString("ReportType"), request.GetString("Name"), parentID));
                break;
            case MsgTrans.TRANS_RENAME:
                Find(Folders, request.GetInt32("ID")).PutValue("Name", request.GetString("Name"));
                break;
            case MsgTrans.TRANS_DELETE:
                int id = request.GetInt32("ID");
                if (Reports.Any(x => x.GetInt32("FolderID") == id) || Folders.Any(x => x.GetInt32("ParentID") == id))
                    throw new Exception("The folder is not empty.");
                Folders.Remove(Find(Folders, id));
                break;
            default:
                throw new Exception($"The server does not serve {header}.");
        }
    }

    private void AnswerReport(MsgHeader header, MsgDataMap request, MsgDataMap reply, string userID)
    {
        switch (header.Trans)
        {
            case MsgTrans.TRANS_READ:
                string reportType = request.GetString("ReportType");
                // A report type is first read with its root folder "Main", where the client
                // starts.
                if (!Folders.Any(x => x.GetString("ReportType") == reportType))
                    AddFolder(reportType, "Main", null);
                var folders = Folders.Where(x => x.GetString("ReportType") == reportType).ToList();
                var folderIDs = folders.Select(x => x.GetInt32("ID")).ToList();
                reply.PutItem("FolderArray", MsgDataArray.CreateFromObjects(folders).DecodeToList<ReportFolder>().MsgEncode());
                reply.PutItem("ReportArray", MsgDataArray.CreateFromObjects(Reports.Where(x => folderIDs.Contains(x.GetInt32("FolderID")))).DecodeToList<ReportDocumentProperties>().MsgEncode());
                break;
            case MsgTrans.TRANS_LOAD_REPORT:
                reply.PutValue("Definition", Find(Reports, request.GetInt32("ID")).GetString("Definition"));
                break;
            case MsgTrans.TRANS_SAVE_REPORT:
                MsgDataMap report = Find(Reports, request.GetInt32("ID"));
                if (report.GetBoolean("IsLocked"))
                    throw new Exception("The report is locked.");
                report.PutValue("Definition", request.GetString("Definition"));
                report.PutValue("Timestamp", DateTime.Now);
                report.PutValue("UserID", userID);
                break;
            case MsgTrans.TRANS_SAVE_AS:
                int folderID = request.GetInt32("FolderID");
                Find(Folders, folderID);
                reply.PutValue("ID", AddReport(folderID, request.GetString("Title"), "", userID));
                break;
            case MsgTrans.TRANS_DUPLICATE_REPORT:
                MsgDataMap source = Find(Reports, request.GetInt32("ID"));
                reply.PutValue("ID", AddReport(source.GetInt32("FolderID"), request.GetString("Title"), source.GetString("Definition"), userID));
                break;
            case MsgTrans.TRANS_RENAME:
                Find(Reports, request.GetInt32("ID")).PutValue("Title", request.GetString("Title"));
                break;
            case MsgTrans.TRANS_DELETE:
                foreach (int id in IDs(request))
                    Reports.Remove(Find(Reports, id));
                break;
            case MsgTrans.TRANS_MOVE_REPORTS:
                int targetID = request.GetInt32("FolderID");
                Find(Folders, targetID);
                foreach (int id in IDs(request))
                    Find(Reports, id).PutValue("FolderID", targetID);
                break;
            case MsgTrans.TRANS_SET_REPORT_VISIBILITY:
                foreach (int id in IDs(request))
                    Find(Reports, id).PutValue("IsPublic", request.GetBoolean("IsPublic"));
                break;
            case MsgTrans.TRANS_SET_REPORT_LOCK_STATE:
                foreach (int id in IDs(request))
                    Find(Reports, id).PutValue("IsLocked", request.GetBoolean("IsLocked"));
                break;
            case MsgTrans.TRANS_RUN_REPORT:
                reply.PutItem("report", Run(request));
                break;
            default:
                throw new Exception($"The server does not serve {header}.");
        }
    }

    private int AddFolder(string reportType, string name, int? parentID)
    {
        var folder = new ReportFolder { ID = NextID(Folders), Name = name, ParentID = parentID };
        var map = (MsgDataMap)folder.MsgEncode();
        map.PutValue("ReportType", reportType);
        Folders.Add(map);
        return folder.ID;
    }

    private int AddReport(int folderID, string title, string definition, string userID)
    {
        var properties = new ReportDocumentProperties { ID = NextID(Reports), FolderID = folderID, Title = title, Timestamp = DateTime.Now, UserID = userID };
        var map = (MsgDataMap)properties.MsgEncode();
        map.PutValue("Definition", definition);
        Reports.Add(map);
        return properties.ID;
    }

    private static int NextID(List<MsgDataMap> items) => items.Select(x => x.GetInt32("ID")).DefaultIfEmpty(0).Max() + 1;

    private static MsgDataMap Find(List<MsgDataMap> items, int id)
    {
        return items.FirstOrDefault(x => x.GetInt32("ID") == id) ?? throw new Exception($"There is no item with the ID {id}.");
    }

    private static List<int> IDs(MsgDataMap request)
    {
        var ids = new List<int>();
        ids.MsgDecode(request.GetItem("IDArray"));
        return ids;
    }

    /// <summary>
    /// The renderer's stand-in: PDF modes give a one-page PDF, PRINT_TEXTFILE the same lines as
    /// text, PRINT_GRID a grid of the definition's entries.
    /// </summary>
    private MsgDataMap Run(MsgDataMap request)
    {
        string title = Reports.FirstOrDefault(x => x.GetInt32("ID") == request.GetInt32("ID"))?.GetString("Title")
            ?? request.GetString("ReportType");
        List<(string Item, string Value)> entries = Entries(request.GetString("Definition"));
        var lines = new List<string> { title, "" };
        lines.AddRange(entries.Select(x => $"{x.Item}: {x.Value}"));

        var report = new MsgDataMap();
        PrintMode printMode = Enum.Parse<PrintMode>(request.GetString("PrintMode"));
        switch (printMode)
        {
            case PrintMode.PRINT_PDF:
            case PrintMode.PRINT_BROWSER:
            case PrintMode.PRINT_ADB:
                report.PutItem("pdf", new MsgDataBinary(OnePagePdf(lines)));
                break;
            case PrintMode.PRINT_TEXTFILE:
                report.PutItem("TextFile", new MsgDataBinary(Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, lines))));
                break;
            case PrintMode.PRINT_GRID:
                var grid = new GridDataTable();
                grid.Columns.Add(new GridColumn("Item", typeof(string)));
                grid.Columns.Add(new GridColumn("Value", typeof(string)));
                foreach (var entry in entries)
                    grid.Rows.Add(entry.Item, entry.Value);
                report.PutItem("grid", grid);
                break;
            default:
                throw new Exception($"The server renders no {printMode} output.");
        }
        return report;
    }

    /// <summary>
    /// What a definition holds: the top-level entries of a JSON object, otherwise its lines.
    /// </summary>
    private static List<(string Item, string Value)> Entries(string definition)
    {
        try
        {
            if (JToken.Parse(definition) is JObject json)
                return json.Properties()
                    .Select(x => (x.Name, x.Value is JValue ? x.Value.ToString() : $"{x.Value.Type} of {x.Value.Count()} entries"))
                    .ToList();
        }
        catch (Newtonsoft.Json.JsonReaderException)
        {
        }
        return definition.Split('\n').Select(x => x.TrimEnd('\r')).Where(x => x != "")
            .Select((x, i) => ($"Line {i + 1}", x)).ToList();
    }

    /// <summary>
    /// A one-page A4 PDF showing the lines in Helvetica, as many as fit on the page.
    /// </summary>
    private static byte[] OnePagePdf(List<string> lines)
    {
        var content = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL\n");
        foreach (string line in lines.Take(54))
        {
            string text = new string(line.Take(90).Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
            content.Append('(').Append(text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
        }
        content.Append("ET");

        string[] objects =
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (int offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
