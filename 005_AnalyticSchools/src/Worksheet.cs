/*
 * Base class for worksheets: it holds the header fields shared by every kind and passes the
 * kind-specific content to the virtual Encode and Decode. MsgEncode stores the header as map keys
 * and the content as a JSON string under "Data". MsgDecode parses that string back and hands it to
 * Decode before reading the header. DecodeWorksheet instead builds the right subclass from a
 * WorksheetType and raw JSON content. The kind is also kept as text in Type and read by its first
 * letter.
 */
using System;
using Analytic.Engine;


namespace Analytic.Schools
{
    public class Worksheet : IMsgEncodable
    {
        private int _number;
        public int Number { get => _number; set => _number = value; }

        private string _id = "";
        public string ID { get => _id; set => _id = value; }

        private string _description = "";
        public string Description { get => _description; set => _description = value; }

        private string _type = "";
        public string Type { get => _type; set => _type = value; }

        /// <summary>
        /// Stored in the map under the key "RowCount", not "Entries".
        /// </summary>
        private int _entries;
        public int Entries { get => _entries; set => _entries = value; }

        private DateTime _timestamp;
        public DateTime Timestamp { get => _timestamp; set => _timestamp = value; }

        private string _userID = "";
        public string UserID
        {
            get => _userID;
            set => _userID = value;
        }

        public Worksheet()
        {
            Clear();
        }

        /// <summary>
        /// Derived from the Type text on each read, so it has no setter; change Type to change it.
        /// </summary>
        public Analytic.Schools.WorksheetType WorksheetType
        {
            get
            {
                return ParseType(_type);
            }
        }

        public static WorksheetType ParseType(string worksheetTypeString)
        {
            // Only the first letter counts, case-insensitively: "Salaries" gives Salaries and "f"
            // gives Allocations. An empty string or an unknown letter gives None, and null throws
            // on Length.
            if (worksheetTypeString.Length == 0) return WorksheetType.None;
            switch (worksheetTypeString.Substring(0, 1).ToLower())
            {
                case "f": return WorksheetType.Allocations; // Allocations.
                case "p": return WorksheetType.ProratedAllocations; // Prorated Allocations.
                case "s": return WorksheetType.Salaries; // Salaries / FTE.
                case "b": return WorksheetType.Balancing; // Balancing.
                case "i": return WorksheetType.IndirectCost; // Indirect Cost
                default: return WorksheetType.None;
            }
        }

        /// <summary>
        /// This is actually a static function that uses this class a a "factory" to create various
        /// types of worksheets from the incoming encoded, archived data.
        /// </summary>
        public static Worksheet DecodeWorksheet(WorksheetType type, string jsonEncoding)
        {
            // The JSON must parse to a map or this throws. The new worksheet gets only its content
            // from Decode, so its header fields keep the defaults set by Clear.
            MsgDataMap data = MsgData.CreateFromJsonText(jsonEncoding) as MsgDataMap;
            if (data == null) throw new MsgDataTypeException("Worksheet.DecodeWorksheet()");

            switch (type)
            {
                case WorksheetType.Allocations:
                    AllocationsWorksheet allocationsWorksheet = new AllocationsWorksheet();
                    allocationsWorksheet.Decode(data);
                    return allocationsWorksheet;
                case WorksheetType.ProratedAllocations:
                    ProratedAllocWorksheet proratedAllocWorksheet = new ProratedAllocWorksheet();
                    proratedAllocWorksheet.Decode(data);
                    return proratedAllocWorksheet;
                case WorksheetType.Salaries:
                    SalariesWorksheet salariesWorksheet = new SalariesWorksheet();
                    salariesWorksheet.Decode(data);
                    return salariesWorksheet;
                case WorksheetType.Balancing:
                    BalancingWorksheet balancingWorksheet = new BalancingWorksheet();
                    balancingWorksheet.Decode(data);
                    return balancingWorksheet;
                case WorksheetType.IndirectCost:
                    IndirectCostWorksheet indirectCostWorksheet = new IndirectCostWorksheet();
                    indirectCostWorksheet.Decode(data);
                    return indirectCostWorksheet;
                // None and any unlisted type return null, so callers must handle a null worksheet.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Virtual so each kind can reset its own content; MsgDecode calls it when the stored
        /// content does not come back as a map.
        /// </summary>
        public virtual void Clear()
        {
            _number = 0;
            _id = "";
            _description = "";
            _type = "";
            _entries = 0;
            _timestamp = StandardValues.DefaultDate;
            _userID = "";
        }

        /// <summary>
        /// The base version does nothing; kinds that need setup from a chart override it.
        /// </summary>
        public virtual void InitializeNewWorksheet(Chart chart)
        {
        }

        #region IMsgEncodable support
        public virtual MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Number", _number);
            map.PutValue("ID", _id);
            map.PutValue("Description", _description);
            map.PutValue("RowCount", _entries);
            map.PutValue("Type", _type);
            // The content from Encode is turned into a JSON string and stored as one value, which
            // MsgDecode parses back.
            map.PutValue("Data", Encode().ToJsonString());
            map.PutValue("UserID", _userID);
            map.PutValue("Timestamp", _timestamp);
            return map;
        }


        public virtual void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null) throw new MsgDataTypeException(GetType().Name);
            // When the stored content does not come back as a map, Clear resets the worksheet
            // instead of Decode.
            MsgDataMap actualDataMap = MsgData.CreateFromJsonText(map.GetString("Data", "")) as MsgDataMap;
            if (actualDataMap != null)
            {
                Decode(actualDataMap);
            }
            else
            {
                Clear();
            }
            
            // The header is read after the content, so the stored header values are applied last,
            // over anything Decode or Clear set.
            map.GetValue("Number", ref _number);
            map.GetValue("ID", ref _id);
            map.GetValue("Description", ref _description);
            map.GetValue("RowCount", ref _entries);
            map.GetValue("Type", ref _type);
            map.GetValue("UserID", ref _userID);
            map.GetValue("Timestamp", ref _timestamp);
        }

        /// <summary>
        /// The base content is an empty map; each kind overrides this to store its own data.
        /// </summary>
        public virtual MsgDataMap Encode()
        {
            return new MsgDataMap();
        }

        public virtual void Decode(MsgDataMap data)
        {
            //  Overridden by each worksheet type. If not, blank worksheets will result
            //  when accessed.
        }
        #endregion
    }
}
