using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools {
    #region SupportClasses

    /// <summary>
    /// Account and Amount Class
    /// </summary>
    public class AccountAmount {
        /// <summary>
        /// Account
        /// </summary>
        public string Account { get; }
        /// <summary>
        /// Amount
        /// </summary>
        public decimal Amount { get; }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="account">Account</param>
        /// <param name="amount">Amount</param>
        public AccountAmount(string account, decimal amount) {
            this.Account = account;
            this.Amount = amount;
        }
    }

    #endregion

    /// <summary>
    /// Summary data results for then processing of a host account export definition.
    /// </summary>
    public class HostExportSummaryData : IMsgEncodable {
        /// <summary>
        /// Host Export Definition
        /// </summary>
        public HostExportDefinition Definition { get; set; } = new HostExportDefinition();

        /// <summary>
        /// District Name
        /// </summary>
        public string DistrictName { get; set; } = "";

        /// <summary>
        /// Timestamp
        /// </summary>
        public System.DateTime Timestamp { get; set; }

        /// <summary>
        /// Number of lines read for import
        /// </summary>
        public int LinesRead { get; set; }

        /// <summary>
        /// Number of invalid accounts loaded for import.
        /// </summary>
        public int InvalidAccounts { get; set; }

        /// <summary>
        /// Number of valid accounts loaded for import.
        /// </summary>
        public int ValidAccounts { get; set; }

        /// <summary>
        /// Number of accounts that were actually loaded into the host export for download.
        /// </summary>
        public int LoadedAccounts { get; set; }

        /// <summary>
        /// The number of lines in the exported account data.
        /// </summary>
        public int Source1LineCount { get; set; }

        /// <summary>
        /// The number of lines in the second (comparison) exported account data.
        /// </summary>
        public int Source2LineCount { get; set; }

        /// <summary>
        /// Invalid Account List Collection
        /// </summary>
        public List<AccountAmount> InvalidAccountList { get; set; } = new List<AccountAmount>();

        /// <summary>
        /// The collection of host export summary data lines.
        /// </summary>
        public List<HostExportSummaryLine> Lines { get; set; } = new List<HostExportSummaryLine>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HostExportSummaryData() {
            this.Clear();
        }

        /// <summary>
        /// Clear the object to initial state.
        /// </summary>
        public void Clear() {
            Definition.Clear();
            DistrictName = "";
            Timestamp = StandardValues.DefaultDate;
            LinesRead = 0;
            InvalidAccounts = 0;
            ValidAccounts = 0;
            LoadedAccounts = 0;
            Source1LineCount = 0;
            Source2LineCount = 0;
            InvalidAccountList.Clear();
            Lines.Clear();
        }

        #region Message Parsing
        /// <summary>
        /// Encode this object for the transmission thru the system messages.
        /// </summary>
        /// <returns>MsgData</returns>
        public MsgData MsgEncode() {

            MsgDataMap map = new MsgDataMap();

            map.EncodeObject("Definition", Definition);
            map.PutValue("DistrictName", DistrictName);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("LinesRead", LinesRead);
            map.PutValue("InvalidAccounts", InvalidAccounts);
            map.PutValue("ValidAccounts", ValidAccounts);
            map.PutValue("LoadedAccounts", LoadedAccounts);
            map.PutValue("Source1LineCount", Source1LineCount);
            map.PutValue("Source2LineCount", Source2LineCount);

            MsgDataArray invalid = new MsgDataArray();
            foreach (AccountAmount aa in InvalidAccountList) {
                MsgDataMap item = new MsgDataMap();
                item.PutValue("Account", aa.Account);
                item.PutValue("Amount", aa.Amount);
                invalid.AddItem(item);
            }
            map.PutItem("InvalidAccountArray", invalid);

            MsgDataArray line = new MsgDataArray();
            foreach (HostExportSummaryLine sl in Lines) {
                line.AddItem(sl.MsgEncode());
            }
            map.PutItem("LineArray", line);

            return map;
        }

        /// <summary>
        /// Decode this object from the transmission thru the system messages.
        /// </summary>
        /// <param name="data">MsgData</param>
        public void MsgDecode(MsgData data) {
            this.Clear();

            if (!(data is MsgDataMap map)) {
                throw new MsgDataTypeException(this.GetType().Name);
            }
            map.DecodeObject("Definition", Definition);
            this.DistrictName = map.GetValue("DistrictName", DistrictName);
            this.Timestamp = map.GetValue("Timestamp", Timestamp);
            this.LinesRead = map.GetValue("LinesRead", LinesRead);
            this.InvalidAccounts = map.GetValue("InvalidAccounts", InvalidAccounts);
            this.ValidAccounts = map.GetValue("ValidAccounts", ValidAccounts);
            this.LoadedAccounts = map.GetValue("LoadedAccounts", LoadedAccounts);
            this.Source1LineCount = map.GetValue("Source1LineCount", Source1LineCount);
            this.Source2LineCount = map.GetValue("Source2LineCount", Source2LineCount);
            this.InvalidAccountList.Clear();

            MsgDataArray invalid = map.GetArray("InvalidAccountArray");
            if (invalid != null) {
                foreach (MsgDataMap item in invalid.Cast<MsgDataMap>()) {
                    string account = "";
                    decimal amount = default;
                    account = item.GetValue("Account", account);
                    amount = item.GetValue("Amount", amount);
                    InvalidAccountList.Add(new AccountAmount(account, amount));
                }
            }

            MsgDataArray line = map.GetArray("LineArray");
            if (line != null) {
                foreach (MsgData lineData in line) {
                    HostExportSummaryLine sl = new HostExportSummaryLine();
                    sl.MsgDecode(lineData);
                    this.Lines.Add(sl);
                }
            }
        }
        #endregion

    }
}
