/*
 * Bundles the outcome of a state export: the generated file bytes, its summary data and the
 * account-check results. All three are carried in one MsgDataMap, with the file as a binary item
 * and the other two as nested encoded objects.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class StateExportResults : IMsgEncodable
    {
        #region public properties
        /// <summary>
        /// Null when no file is held. Clear sets it back to null.
        /// </summary>
        public byte[]? FileBinary { get; set; }
        public StateExportSummaryData SummaryData { get; set; } = new StateExportSummaryData();
        public AccountCheckResults AccountCheckResults { get; set; } = new AccountCheckResults();
        #endregion

        #region public constructors
        public StateExportResults()
        {
            Clear();
        }
        #endregion

        #region public methods
        public void Clear()
        {
            FileBinary = null;
            SummaryData.Clear();
            AccountCheckResults.Clear();
        }

        public void MsgDecode(MsgData data)
        {
            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }            

            // A missing "File" item leaves FileBinary null instead of throwing.
            FileBinary = map.GetBinary("File")?.Data;

            // Decodes into the existing SummaryData and AccountCheckResults instances rather than
            // assigning new ones.
            map.DecodeObject("SummaryData"       , SummaryData       );
            map.DecodeObject("AccountCheckResults", AccountCheckResults);
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            // The file is wrapped even when FileBinary is null.
            map.PutItem("File"                , new MsgDataBinary(FileBinary));
            map.EncodeObject("SummaryData"       , SummaryData       );
            map.EncodeObject("AccountCheckResults", AccountCheckResults);

            return map;
        }
        #endregion
    }
}
