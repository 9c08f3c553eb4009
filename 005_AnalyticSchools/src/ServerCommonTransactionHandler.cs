/*
 * The common server calls of the schools programs: the client file check on the
 * System/System/CheckMD5 route, and the chart with its rows on the RS_CHART and RS_CHART_ROWS
 * routes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Each method awaits one Send on a Sys/RS/Trans route and reads its answer from the reply's
    /// MessageData.
    /// </summary>
    public class ServerCommonTransactionHandler : BaseClientTransactionHandler, ICommonTransactionHandler
    {
        public ServerCommonTransactionHandler(IClientConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Sends the file name and its MD5 for comparison on the server; the reply's NeedsUpdate
        /// flag is returned unchanged.
        /// </summary>
        public async Task<bool> CheckClientFileNeedsUpdate(AssemblyInfo assemblyInfo)
        {
            var msg = await Send(MsgSys.System, MsgRS.System, MsgTrans.CheckMD5, new Dictionary<string, object>()
            {
                { "File", assemblyInfo.FileName },
                { "MD5", assemblyInfo.MD5 }
            });

            return msg.MessageData.GetBoolean("NeedsUpdate");
        }

        public async Task<Chart> LoadChart()
        {
            var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_CHART, MsgTrans.TRANS_READ, null);

            var chart = new Chart();
            // A fresh Chart is decoded from the reply's Chart item; its rows come separately
            // through LoadChartRows.
            chart.MsgDecode(msg.MessageData.GetItem("Chart"));
            return chart;
        }

        /// <summary>
        /// Fills in the rows of a chart the caller already holds, changing that object in place.
        /// </summary>
        public async Task LoadChartRows(Chart chart)
        {
            var msg = await Send(MsgSys.SYS_APP, MsgRS.RS_CHART_ROWS, MsgTrans.TRANS_READ, null);

            chart.MsgDecodeRows(msg.MessageData.GetItem("RowArray"));
        }

        public async Task SaveChartRows(IEnumerable<ChartValue> chartValues)
        {
            // Sends every given value as the RowArray item under TRANS_SAVE_AS; nothing is read
            // from the reply.
            await Send(MsgSys.SYS_APP, MsgRS.RS_CHART_ROWS, MsgTrans.TRANS_SAVE_AS, new Dictionary<string, object>()
            {
                { "RowArray", chartValues.MsgEncode() }
            });
        }
    }
}
