using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a leave entry for an employee in the EmployeeLeave table
    /// </summary>
    /// <seealso cref="EmployeeLeaveList"/>
    /// <seealso cref="LeaveType"/>
    public class EmployeeLeaveItem : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The ID of the employee
        /// </summary>
        public int EmpID { get; set; }

        /// <summary>
        /// The name of the employee, if different from the current name in Employee table
        /// on which this row is based
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// The date that the leave starts
        /// </summary>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// The date that the leave ends
        /// </summary>
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Extra notes about this leave
        /// </summary>
        public string Notes { get; set; } = "";

        /// <summary>
        /// The reason for this leave (current reason in Leave tables)
        /// </summary>
        public string Reason { get; set; } = "";

        /// <summary>
        /// The ID of the reason for this leave (current reason in Leave tables)
        /// </summary>
        public int ReasonID { get; set; }

        /// <summary>
        /// The department on which this leave falls
        /// </summary>
        public string Department { get; set; } = "";

        /// <summary>
        /// The amount of the leave in hours
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// The user ID of the user who last modified the record
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// The type of leave being accrued - Type is converted into a single
        /// letter string for the database
        /// </summary>
        /// <seealso cref="ConvertType(LeaveType)"/>
        public LeaveType Type { get; set; }
        /// <summary>
        /// The timestamp that the row was last modified
        /// </summary>
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// The snapshot category
        /// </summary>
        public string Category { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new empty EmployeeLeaveItem
        /// </summary>
        public EmployeeLeaveItem()
        {
            Clear();
        }

        /// <summary>
        /// Clear all the data in this object to its initial values
        /// </summary>
        public void Clear()
        {
            EmpID = 0;
            Name = "";
            FromDate = DateTime.Now;
            ToDate = DateTime.Now;
            Notes = "";
            Reason = "";
            ReasonID = 0;
            Department = "";
            Amount = 0;
            Type = LeaveType.None;
            UserID = "";
            Timestamp = null;
            Category = "";
        }

        /// <summary>
        /// (IMsgEncodable) - Encode
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("EmpID", EmpID);
            map.PutValue("Name", Name);
            map.PutValue("FromDate", FromDate);
            map.PutValue("ToDate", ToDate);
            map.PutValue("Notes", Notes);
            map.PutValue("Reason", Reason);
            map.PutValue("ReasonID", ReasonID);
            map.PutValue("Department", Department);
            map.PutValue("Amount", Amount);
            map.PutValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("Type", Type.ToString());
            map.PutValue("Category", Category);

            return map;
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

            EmpID = map.GetValue("EmpID", EmpID);
            Name = map.GetValue("Name", Name);
            FromDate = map.GetValue("FromDate", FromDate);
            ToDate = map.GetValue("ToDate", ToDate);
            Notes = map.GetValue("Notes", Notes);
            Reason = map.GetValue("Reason", Reason);
            ReasonID = map.GetValue("ReasonID", ReasonID);
            Department = map.GetValue("Department", Department);
            Amount = map.GetValue("Amount", Amount);
            UserID = map.GetValue("UserID", UserID);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            Type = ConvertType(map.GetValue("Type", ""));
            Category = map.GetValue("Category", Category);
        }

        /// <summary>
        /// Convert a given leave type into a single letter text string
        /// </summary>
        /// <param name="type">The type of the leave</param>
        /// <returns>A string that is the first letter of the LeaveType in uppercase</returns>
        /// <seealso cref="ConvertType(string)"/>
        public static string ConvertType(LeaveType type)
        {
            return type.ToString().PartialSubstring(0, 1).ToUpper();
        }

        /// <summary>
        /// Convert a single/multi letter text string type of leave into a LeaveType
        /// (leave type is decoded as the first letter of the string in uppercase)
        /// </summary>
        /// <param name="typeString">The text string type of leave to convert - normally a
        /// single letter</param>
        /// <returns>A LeaveType that is based on the first letter of the given type string</returns>
        /// <seealso cref="LeaveType"/>
        /// <seealso cref="ConvertType(LeaveType)"/>
        public static LeaveType ConvertType(string typeString)
        {
            string? initials = typeString.PartialSubstring(0, 1).ToUpper();

            LeaveType result;
            switch (initials)
            {
                case "B": result = LeaveType.Beginning; break;
                case "E": result = LeaveType.Earned; break;
                case "A": result = LeaveType.Accrued; break;
                case "T": result = LeaveType.Taken; break;
                default: result = LeaveType.None; break;
            }

            return result;
        }
    }
}
