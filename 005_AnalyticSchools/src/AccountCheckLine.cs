using System.Collections.Generic;

namespace Analytic.Schools
{
    /// <summary>
    /// A line
    /// </summary>
    public class AccountCheckLine : Analytic.Engine.IMsgEncodable
    {
        // Properties ------------------------------------------------
        //
        /// <summary>
        /// TransactionID, -1 is N/A
        /// </summary>
        public int TransactionID { get; set; } = -1;


        /// <summary>
        /// TransactionType, an empty string if N/A
        /// </summary>
        public string TransactionType { get; set; } = "";


        /// <summary>
        /// Subsystem, empty string is N/A
        /// </summary>
        public string Subsystem { get; set; } = "";


        /// <summary>
        /// Reference, empty string is N/A
        /// </summary>
        public string Reference { get; set; } = "";


        /// <summary>
        /// Account, an empty string if N/A
        /// </summary>
        public string Account { get; set; } = "";


        /// <summary>
        /// LineNumber, -1 is N/A
        /// </summary>
        public int LineNumber { get; set; } = -1;


        /// <summary>
        /// Description, empty string if N/A
        /// </summary>
        public string Description { get; set; } = "";


        /// <summary>
        /// Debits
        /// </summary>
        public decimal Debits { get; set; } = 0;


        /// <summary>
        /// Credits
        /// </summary>
        public decimal Credits { get; set; } = 0;


        /// <summary>
        /// Encountered errors
        /// </summary>
        public List<AccountLineCheckError> Errors { get; set; } = new List<AccountLineCheckError>();


        // Methods ---------------------------------------------------
        //
        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            TransactionID = -1;
            TransactionType = "";
            Subsystem = "";
            Reference = "";
            Account = "";
            LineNumber = -1;
            Description = "";
            Debits = 0;
            Credits = 0;
            Errors.Clear();
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Engine.MsgData MsgEncode()
        {
            Engine.MsgDataMap map = new Engine.MsgDataMap();
            map.PutValue("TransactionID", TransactionID);
            map.PutValue("TransactionType", TransactionType);
            map.PutValue("LineNumber", LineNumber);
            map.PutValue("Subsystem", Subsystem);
            map.PutValue("Reference", Reference);
            map.PutValue("Account", Account);
            map.PutValue("Description", Description);
            map.PutValue("Debits", Debits);
            map.PutValue("Credits", Credits);

            map.PutItem("ErrorArray", Analytic.Engine.MsgDataArray.CreateFromObjects<AccountLineCheckError>(Errors));
            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);

            TransactionID = map.GetValue("TransactionID", TransactionID);
            TransactionType = map.GetValue("TransactionType", TransactionType);
            LineNumber = map.GetValue("LineNumber", LineNumber);
            Subsystem = map.GetValue("Subsystem", Subsystem);
            Reference = map.GetValue("Reference", Reference);
            Account = map.GetValue("Account", Account);
            Description = map.GetValue("Description", Description);
            Debits = map.GetValue("Debits", Debits);
            Credits = map.GetValue("Credits", Credits);

            Errors = map.GetArray("ErrorArray")?.DecodeToList<AccountLineCheckError>() ?? new List<AccountLineCheckError>();
        }
    }
}
