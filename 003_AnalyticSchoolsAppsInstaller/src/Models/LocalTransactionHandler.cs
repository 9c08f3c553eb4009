/*
 * Supplies transaction results without contacting any server: connecting always succeeds, the file
 * list is always F1.txt and F2.txt, and each download returns the ASCII bytes of the file name
 * followed by " contents".
 */
namespace Analytic.Schools.Apps.Installer.Models;

using Engine;

internal class LocalTransactionHandler : ITransactionHandler
{
    private async Task Wait(int ms)
    {
        // Delays apply only when simulatedelays is exactly "1"; any other value, or no variable,
        // returns at once.
        if (Environment.GetEnvironmentVariable("simulatedelays") != "1")
        {
            return;
        }

        await Task.Delay(ms);
    }

    public async Task<ConnectionResult> Initialize()
    {
        await this.Wait(500);
        return new ConnectionResult(true);
    }

    public async Task<IEnumerable<string>> GetFilesToDownload()
    {
        await this.Wait(500);
        return new[]
        {
            "F1.txt", "F2.txt",
        };
    }

    public async Task<byte[]> DownloadFile(string file)
    {
        await this.Wait(500);
        return System.Text.Encoding.ASCII.GetBytes(file + " contents");
    }
}
