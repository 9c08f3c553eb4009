/*
 * Stand-in for the two outside web services the code calls over HTTP, which cannot be had here: the
 * mail API of ApiEmailer and the error-report address of UnhandledExceptionWindow. Usage:
 * WebServices PORT FOLDER TOKEN. It listens on 127.0.0.1:PORT until Ctrl+C.
 *   GET /email?from=&to=&subject=&body=&isHtml= with "Authorization: auth TOKEN" keeps the mail as
 *     a file in FOLDER and answers success; a request without that token is refused.
 *   POST /error-report with the form field data keeps the report as a file in FOLDER.
 */
using System.Net;
using System.Text;
using System.Web;

if (args.Length != 3 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("Usage: WebServices PORT FOLDER TOKEN");
    return 1;
}

string folder = Path.GetFullPath(args[1]);
string token = args[2];
int count = 0;
Directory.CreateDirectory(folder);

using var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Listening on http://127.0.0.1:{port}/ (email, error-report); files kept in {folder}. Ctrl+C stops.");
var stopped = new TaskCompletionSource();
Console.CancelKeyPress += (sender, e) =>
{
    e.Cancel = true;
    stopped.TrySetResult();
};
_ = Task.Run(Serve);
await stopped.Task;
return 0;

async Task Serve()
{
    while (true)
    {
        HttpListenerContext context = await listener.GetContextAsync();
        try
        {
            HttpListenerRequest request = context.Request;
            string name = $"{DateTime.Now:yyyyMMdd-HHmmss}-{++count}";
            (int status, string answer) = (request.HttpMethod, request.Url!.AbsolutePath) switch
            {
                ("GET", "/email") when request.Headers["Authorization"] == "auth " + token => KeepMail(request.QueryString, name),
                ("GET", "/email") => (401, "{\"status\":\"refused\",\"message\":\"The token is not valid.\"}"),
                ("POST", "/error-report") => KeepErrorReport(request, name),
                _ => (404, "Not found"),
            };
            context.Response.StatusCode = status;
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(answer));
            context.Response.Close();
            Console.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath}: {status}");
        }
        catch (Exception ex)
        {
            // A request the listener has already answered itself (e.g. a POST without a length).
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.AbsolutePath}: {ex.Message}");
        }
    }
}

(int, string) KeepMail(System.Collections.Specialized.NameValueCollection query, string name)
{
    File.WriteAllText(Path.Combine(folder, $"mail-{name}.txt"),
        $"From: {query["from"]}\nTo: {query["to"]}\nSubject: {query["subject"]}\nIsHtml: {query["isHtml"]}\n\n{query["body"]}");
    return (200, "{\"status\":\"success\"}");
}

(int, string) KeepErrorReport(HttpListenerRequest request, string name)
{
    using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
    string? data = HttpUtility.ParseQueryString(reader.ReadToEnd())["data"];
    if (data is null)
        return (400, "The form field data is missing.");
    File.WriteAllText(Path.Combine(folder, $"error-report-{name}.json"), data);
    return (200, "ok");
}
