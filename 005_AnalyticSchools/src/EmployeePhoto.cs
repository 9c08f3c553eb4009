using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents the information for an employee photo
    /// </summary>
    /// <seealso cref="Employee"/>
    public class EmployeePhoto : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// Gets or sets the type of the employee photo
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// Gets or sets the ID of the user who last updated this record
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// Gets or sets the time that this record was added or updated
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets a byte array with the binary content of the photo
        /// </summary>
        public byte[]? Bytes { get; set; }

        /// <summary>
        /// Gets or sets a flag that indicates that this photo record is to be sent to the server 
        /// as a new, changed, or removed photo
        /// </summary>
        public bool IsChanged { get; set; }

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new empty EmployeePhoto
        /// </summary>
        public EmployeePhoto()
        {
            Clear();
        }

        /// <summary>
        /// Clear all the data in this object to its initial values
        /// </summary>
        public void Clear()
        {
            Type                                = "";
            UserID                              = "";
            Timestamp                           = StandardValues.DefaultDate;
            Bytes                               = null;
            IsChanged                           = false;
        }

        /// <summary>
        /// (IMsgEncodable) - Decode the specified encoded message
        /// </summary>
        /// <param name="data">The encoded message</param>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Type                                = map.GetValue("Type", Type);
            UserID                              = map.GetValue("UserID", UserID);
            Timestamp                           = map.GetValue("Timestamp", Timestamp);
            Bytes                               = map.GetBinary("Binary")?.Data;
            IsChanged                           = map.GetValue("IsChanged", IsChanged);

            if (Bytes != null && Bytes.Length == 0)
            {
                Bytes = null;
            }
        }

        /// <summary>
        /// (IMsgEncodable) - Encode
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Type", Type);
            map.PutValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);
            map.PutItem("Binary", new MsgDataBinary(Bytes ?? new byte[0]));
            map.PutValue("IsChanged", IsChanged);

            return map;
        }
    }
}
