/*
 * Stand-in for the application server that the schools programs connect to (not part of this code
 * base). Usage: AnalyticServer PORT UPDATES_FOLDER DATA_FOLDER. Runs until Ctrl+C.
 */
using AnalyticServer;

if (args.Length != 3 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("Usage: AnalyticServer PORT UPDATES_FOLDER DATA_FOLDER");
    return 1;
}

using var server = new StandInServer(port, args[1], args[2]);
Console.WriteLine($"Listening on port {port} (clients use 127.0.0.1:{port}); certificate written to {server.CertificatePath}. Ctrl+C stops.");

var stopped = new TaskCompletionSource();
Console.CancelKeyPress += (sender, e) =>
{
    e.Cancel = true;
    stopped.TrySetResult();
};
await stopped.Task;
return 0;
