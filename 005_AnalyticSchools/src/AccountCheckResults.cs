using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    /// <summary>
    /// Check results
    /// </summary>
    public class AccountCheckResults : Analytic.Engine.IMsgEncodable
    {

        // Properties ------------------------------------------------
        // 
        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; } = "";


        /// <summary>
        /// Year
        /// </summary>
        public int Year { get; set; } = 0;


        /// <summary>
        /// The list of errors found
        /// </summary>
        public IEnumerable<AccountCheckLine> Lines { get; set; } = new List<AccountCheckLine>();


        /// <summary>
        /// The number of lines checked
        /// </summary>
        public int LinesChecked { get; set; } = 0;


        /// <summary>
        /// True if any lines have errors
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return Lines.Any(line => line.Errors.Count > 0);
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public AccountCheckResults()
        {
            Clear();
        }


        // Methods ---------------------------------------------------
        //
        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Version = "";
            Year = 0;
            Lines = new List<AccountCheckLine>();
            LinesChecked = 0;
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Version", Version);
            map.PutValue("Year", Year);
            map.PutValue("LinesChecked", LinesChecked);
            map.PutItem("LineArray", MsgDataArray.CreateFromObjects<AccountCheckLine>(Lines));
            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (data as MsgDataMap is not MsgDataMap map)
                throw new MsgDataTypeException(GetType().Name);

            Version = map.GetValue("Version", "");
            Year = map.GetValue("Year", 0);
            LinesChecked = map.GetValue("LinesChecked", 0);
            Lines = map.GetArray("LineArray")?.DecodeToList<AccountCheckLine>() ?? new List<AccountCheckLine>();
        }
    }
}
