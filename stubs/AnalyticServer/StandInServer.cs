/*
 * Stand-in for the application server that the schools programs connect to (not part of this code
 * base). It makes a self-signed certificate at start, writes its public part into the data folder,
 * accepts TLS connections and any login through the engine's SSLServerListener, joins status
 * sockets to their main connection, and answers each request by its Sys/RS/Trans route: the update
 * files from the updates folder, the client file check, the chart kept in the data folder and the
 * report routes (ReportStore). A request it cannot serve gets an error reply.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Analytic.Engine;
using Analytic.Schools;

namespace AnalyticServer;

public class StandInServer : IDisposable
{
    public const string CertificateFileName = "AnalyticServer.cer";

    private string UpdatesFolder { get; }
    private string DataFolder { get; }
    public string CertificatePath { get; }
    private string ChartPath => Path.Combine(DataFolder, "chart.json");
    private SSLServerListener Listener { get; }
    private ReportStore Reports { get; }
    private Dictionary<int, ServerConnection> MainConnections { get; } = new();
    private object RouteLock { get; } = new();

    public StandInServer(int port, string updatesFolder, string dataFolder)
    {
        UpdatesFolder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(updatesFolder));
        DataFolder = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(DataFolder);
        Reports = new ReportStore(DataFolder);

        X509Certificate2 certificate = CreateCertificate();
        CertificatePath = Path.Combine(DataFolder, CertificateFileName);
        File.WriteAllBytes(CertificatePath, certificate.Export(X509ContentType.Cert));

        Listener = new SSLServerListener(port, certificate, OnConnection, AcceptLogin);
        Listener.SocketError += (sender, e) => Console.WriteLine($"Listener error: {e.Message}");
        Listener.StartListening();
    }

    public void Dispose()
    {
        Listener.StopListening();
        Listener.Dispose();
    }

    private static X509Certificate2 CreateCertificate()
    {
        using RSA key = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(IPAddress.Loopback);
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        // Reloaded from PKCS#12 so that the private key is usable by SslStream on every platform.
        return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
    }

    /// <summary>
    /// A plain sign-in stand-in: every login string is accepted and becomes the user ID of what
    /// the connection saves.
    /// </summary>
    private static bool AcceptLogin(string loginString, out string errorMessage)
    {
        errorMessage = "";
        return true;
    }

    private void OnConnection(object sender, SSLServerListenerResults results)
    {
        ServerConnection connection = results.Connection;
        int socketID = connection.SocketID;
        connection.Connected += (s, e) =>
        {
            lock (MainConnections) MainConnections[socketID] = connection;
        };
        connection.StatusLoggedIn += (s, e) =>
        {
            lock (MainConnections)
            {
                if (MainConnections.TryGetValue(e.MainSocketID, out ServerConnection? main))
                    main.SetStatusSocket(connection);
            }
        };
        connection.Disconnected += (s, e) =>
        {
            lock (MainConnections) MainConnections.Remove(socketID);
        };
        connection.MsgReceived += (s, e) => connection.SendMsg(Answer(e.Msg, UserIDOf(connection.LoginString)));
        connection.StartReceiving();
    }

    /// <summary>
    /// The UserID='…' field of a login string as LoginString.Create writes it; a login string
    /// without that field is taken as the user ID itself.
    /// </summary>
    private static string UserIDOf(string loginString)
    {
        Match field = Regex.Match(loginString, "UserID='([^']*)'");
        return field.Success ? field.Groups[1].Value : loginString;
    }

    private Msg Answer(Msg request, string userID)
    {
        Msg reply = request.CreateReplyMsg();
        try
        {
            lock (RouteLock)
                Route(new MsgHeader(request), request.MessageData, reply.MessageData, userID);
        }
        catch (Exception ex)
        {
            reply = request.CreateReplyMsg();
            SpecialMessage.CreateErrorMessage(reply, ex.Message);
        }
        return reply;
    }

    private void Route(MsgHeader header, MsgDataMap request, MsgDataMap reply, string userID)
    {
        switch ((header.Sys, header.RS, header.Trans))
        {
            case (MsgSys.Updates, MsgRS.Download, MsgTrans.Files):
                reply.PutItem("FileArray", Directory.GetFiles(UpdatesFolder).Select(x => Path.GetFileName(x)).Order().MsgEncode());
                break;
            case (MsgSys.Updates, MsgRS.Download, MsgTrans.File):
                reply.PutItem("ZipFile", new MsgDataBinary(ZipUtilities.ZipSingleFile(UpdateFile(request))));
                break;
            case (MsgSys.System, MsgRS.System, MsgTrans.CheckMD5):
                string md5 = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(UpdateFile(request))));
                reply.PutValue("NeedsUpdate", !md5.Equals(request.GetString("MD5"), StringComparison.OrdinalIgnoreCase));
                break;
            case (MsgSys.SYS_APP, MsgRS.RS_CHART, MsgTrans.TRANS_READ):
                MsgDataMap chart = JsonFile.Load(ChartPath);
                reply.PutItem("Chart", chart.ContainsKey("Chart") ? chart.GetItem("Chart") : new Chart().MsgEncode());
                break;
            case (MsgSys.SYS_APP, MsgRS.RS_CHART_ROWS, MsgTrans.TRANS_READ):
                MsgDataMap rows = JsonFile.Load(ChartPath);
                reply.PutItem("RowArray", rows.ContainsKey("RowArray") ? rows.GetItem("RowArray") : new MsgDataArray());
                break;
            case (MsgSys.SYS_APP, MsgRS.RS_CHART_ROWS, MsgTrans.TRANS_SAVE_AS):
                MsgDataMap saved = JsonFile.Load(ChartPath);
                saved.PutItem("RowArray", request.GetItem("RowArray"));
                JsonFile.Save(ChartPath, saved);
                break;
            case (MsgSys.SYS_APP, MsgRS.RS_REPORT, _):
            case (MsgSys.SYS_APP, MsgRS.RS_REPORT_FOLDER, _):
                Reports.Answer(header, request, reply, userID);
                break;
            default:
                throw new Exception($"The server does not serve {header}.");
        }
    }

    /// <summary>
    /// The path of the update file the request names; a name outside the updates folder or a file
    /// that is not there is refused.
    /// </summary>
    private string UpdateFile(MsgDataMap request)
    {
        string name = request.GetString("File");
        string path = Path.GetFullPath(Path.Combine(UpdatesFolder, name));
        if (Path.GetDirectoryName(path) != UpdatesFolder || !File.Exists(path))
            throw new Exception($"There is no update file named '{name}'.");
        return path;
    }
}
