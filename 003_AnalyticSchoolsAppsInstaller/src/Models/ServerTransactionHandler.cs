/*
 * Requests the update file list and each file's zipped bytes through the inherited Send, and
 * returns the unpacked content. Any reply that lacks the expected item throws, with a message
 * meant for the user.
 */
using Analytic.Engine;
using Analytic.Schools.Wpf;
using Microsoft.Extensions.Logging;

namespace Analytic.Schools.Apps.Installer.Models
{
    internal class ServerTransactionHandler : BaseClientTransactionHandler, ITransactionHandler
    {
        public Analytic.Schools.Wpf.Session Session { get; set; }
        public ServerTransactionHandler(IClientConnection connection, ILoggerFactory loggerFactory,
            Analytic.Schools.Wpf.Session session) : base(connection, loggerFactory)
        {
            Session = session;
        }

        public async Task<IEnumerable<string>> GetFilesToDownload()
        {
            // Both requests use the same Updates/Download route with the "v2" set; DownloadFile
            // differs only in using MsgTrans.File and adding the chosen file name.
            var response = await Send(MsgSys.Updates, MsgRS.Download, MsgTrans.Files, new Dictionary<string, object>()
            {
                ["Set"] = "v2",
            });

            var result = new List<String>();

            // A reply without FileArray is treated as malformed rather than returned as an empty
            // list, so a missing item is not mistaken for having nothing to download.
            if (response.MessageData.ContainsKey("FileArray"))
            {
                result.MsgDecode(response.MessageData.GetItem("FileArray"));
            }
            else
            {
                throw new Exception("There was an unexpected response from the server. If the problem persists, please contact Fabrikam to report this error.");
            }

            return result;
        }

        public async Task<byte[]> DownloadFile(string file)
        {
            var response = await Send(MsgSys.Updates, MsgRS.Download, MsgTrans.File, new Dictionary<string, object>()
            {
                ["Set"] = "v2",
                ["File"] = file,
            });

            // The null-conditional sends both a missing ZipFile item and one with null Data into
            // the error branch below.
            var data = response.MessageData.GetBinary("ZipFile")?.Data;

            if (data is null)
            {
                throw new Exception(
                    "There was unexpected file data while downloading updates. If the problem persists, please contact Fabrikam to report this error.");
            }

            // Callers get the unzipped bytes, not the archive itself.
            return ZipUtilities.UnzipSingleFile(data);

        }
    }
}
