/*
 * Server calls the installer needs: initialization returning a ConnectionResult, the file list,
 * and each file's bytes.
 */
using Analytic.Engine;

namespace Analytic.Schools.Apps.Installer.Models
{
    public interface ITransactionHandler
    {
        Task<ConnectionResult> Initialize();
        Task<IEnumerable<String>> GetFilesToDownload();
        Task<byte[]> DownloadFile(String file);
    }
}
