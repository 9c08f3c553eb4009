using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools {

    /// <summary>
    /// Host Export Definition
    /// </summary>
    public class HostExportDefinition : IMsgEncodable {

        /// <summary>
        /// Transaction Number - Purchase Order, Income Journal, etc number that should appear in the export file.
        /// </summary>
        public string TransactionNumber { get; set; } = "";

        /// <summary>
        /// PostDate - If the Post Date checkbox is checked.
        /// </summary>
        public System.DateTime PostDate { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// The account input file
        /// </summary>
        public byte[] AccountFile { get; set; }

        /// <summary>
        /// The name of the uploaded import file
        /// </summary>
        public string AccountFilename { get; set; } = "";

        /// <summary>
        /// Upload Format - Budget and i21
        /// </summary>
        public string UploadFormat { get; set; } = "";

        /// <summary>
        /// Data Type 
        /// </summary>
        public string DataType { get; set; } = "";

        /// <summary>
        /// ComputeVariance
        /// </summary>
        public bool ComputeVariance { get; set; }

        /// <summary>
        /// Financial Data Source 1
        /// </summary>
        public FinancialDataSource Column1 { get; set; } = new FinancialDataSource();

        /// <summary>
        /// Financial Data Source 2
        /// </summary>
        public FinancialDataSource Column2 { get; set; } = new FinancialDataSource();

        /// <summary>
        /// Include Object Array - whether to include account lines up to 4 digits long by object.
        /// Indexes 1-9 (0 not used)
        /// </summary>
        public bool[] IncludeObjects { get; set; } = new bool[10];

        /// <summary>
        /// Include All Funds
        /// </summary>
        public bool AllFunds { get; set; }

        /// <summary>
        /// Include a set of specific Funds.
        /// </summary>
        public bool IncludeFundList { get; set; }

        /// <summary>
        /// String Array of Funds to Include in Definition.
        /// This array should contains 4 digit fund numbers.
        /// </summary>
        public string[] FundArray { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HostExportDefinition() {
            this.Clear();
        }

        /// <summary>
        /// Clears this object into an initial state.
        /// </summary>
        public void Clear() {
            TransactionNumber = "";
            PostDate = StandardValues.DefaultDate;
            Description = "";
            AccountFile = new byte[0];
            AccountFilename = "";
            UploadFormat = "Budget";
            DataType = "Accounts";
            ComputeVariance = false;
            Column1 = new FinancialDataSource();
            Column2 = new FinancialDataSource();

            IncludeObjects = new bool[10];
            AllFunds = true;
            IncludeFundList = false;
            FundArray = new string[0];
        }

        /// <summary>
        /// Encodes the object for the message system.
        /// </summary>
        /// <returns>MsgData</returns>
        public MsgData MsgEncode() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("TransactionNumber", TransactionNumber);
            map.PutValue("PostDate", PostDate);
            map.PutValue("Description", Description);
            map.PutValue("UploadFormat", UploadFormat);
            MsgDataBinary input = new MsgDataBinary() {
                Data = this.AccountFile
            };
            map.PutItem("AccountFileBinary", input);
            map.PutValue("AccountFilename", AccountFilename);
            map.PutValue("DataType", DataType);
            map.PutValue("ComputeVariance", ComputeVariance);
            map.PutValue("1000Objects", IncludeObjects[1]);
            map.PutValue("2000Objects", IncludeObjects[2]);
            map.PutValue("3000Objects", IncludeObjects[3]);
            map.PutValue("4000Objects", IncludeObjects[4]);
            map.PutValue("5000Objects", IncludeObjects[5]);
            map.PutValue("6000Objects", IncludeObjects[6]);
            map.PutValue("7000Objects", IncludeObjects[7]);
            map.PutValue("8000Objects", IncludeObjects[8]);
            map.PutValue("9000Objects", IncludeObjects[9]);
            if (Column1 != null) map.EncodeObject("Column1", Column1);
            if (Column2 != null) map.EncodeObject("Column2", Column2);
            map.PutValue("AllFunds", AllFunds);
            map.PutValue("IncludeFundList", IncludeFundList);
            map.PutItem("FundStringArray", FundArray.ToList().MsgEncode());
            return map;
        }

        /// <summary>
        /// Decodes the object from a message data object.
        /// </summary>
        /// <param name="data">MsgData</param>
        public void MsgDecode(MsgData data) {

            this.Clear();

            if (!(data is MsgDataMap map)) {
                throw new MsgDataTypeException(this.GetType().Name);
            }
            this.TransactionNumber = map.GetValue("TransactionNumber", TransactionNumber);
            this.PostDate = map.GetValue("PostDate", PostDate);
            this.Description = map.GetValue("Description", Description);
            this.UploadFormat = map.GetValue("UploadFormat", UploadFormat);
            MsgDataBinary input = map.GetBinary("AccountFileBinary");
            if (input != null) {
                this.AccountFile = input.Data;
            }
            this.AccountFilename = map.GetValue("AccountFilename", AccountFilename);
            this.DataType = map.GetValue("DataType", DataType);
            this.ComputeVariance = map.GetValue("ComputeVariance", ComputeVariance);
            this.IncludeObjects[1] = map.GetValue("1000Objects", IncludeObjects[1]);
            this.IncludeObjects[2] = map.GetValue("2000Objects", IncludeObjects[2]);
            this.IncludeObjects[3] = map.GetValue("3000Objects", IncludeObjects[3]);
            this.IncludeObjects[4] = map.GetValue("4000Objects", IncludeObjects[4]);
            this.IncludeObjects[5] = map.GetValue("5000Objects", IncludeObjects[5]);
            this.IncludeObjects[6] = map.GetValue("6000Objects", IncludeObjects[6]);
            this.IncludeObjects[7] = map.GetValue("7000Objects", IncludeObjects[7]);
            this.IncludeObjects[8] = map.GetValue("8000Objects", IncludeObjects[8]);
            this.IncludeObjects[9] = map.GetValue("9000Objects", IncludeObjects[9]);
            map.DecodeObject("Column1", Column1);
            map.DecodeObject("Column2", Column2);
            this.AllFunds = map.GetValue("AllFunds", AllFunds);
            this.IncludeFundList = map.GetValue("IncludeFundList", IncludeFundList);

            List<string> list = new List<string>();
            list.MsgDecode(map.GetItem("FundStringArray"));
            this.FundArray = list.ToArray();
        }



    }


}
