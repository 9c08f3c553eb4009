using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a training entry for an employee
    /// </summary>
    public class EmployeeTraining : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The time that this record was added or updated
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The ID of the user who last updated this record
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// The required completion date of the training by the employee
        /// </summary>
        public DateTime RequiredDate { get; set; }

        /// <summary>
        /// The actual completion date of the training by the employee
        /// </summary>
        public DateTime CompletedDate { get; set; }

        /// <summary>
        /// The type of the training
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// The name of the organization holding the training
        /// </summary>
        public string School { get; set; } = "";

        /// <summary>
        /// The description of the training
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// Common required date string for this record - converted from RequiredDate
        /// </summary>
        public string RequiredDateFindString { get; set; } = "";

        /// <summary>
        /// Common completion date string for this record - converted from CompletedDate
        /// </summary>
        public string CompletedDateFindString { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new employee training
        /// </summary>
        public EmployeeTraining()
        {
            Clear();
        }

        /// <summary>
        /// Clear all of the values in this record
        /// </summary>
        public virtual void Clear()
        {
            Timestamp                           = StandardValues.DefaultDate;
            UserID                              = "";
            RequiredDate                        = StandardValues.DefaultMaxDate;
            CompletedDate                       = StandardValues.DefaultMaxDate;
            Type                                = "";
            School                              = "";
            Description                         = "";
            RequiredDateFindString              = "";
            CompletedDateFindString             = "";
        }

        // (IMsgEncodable) ---------------------------------------------------

        /// <summary>
        /// (IMsgEncodable) - Encode this object and all sub-objects
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            map.PutValue("RequiredDate", RequiredDate);
            map.PutValue("CompletedDate", CompletedDate);
            map.PutValue("Type", Type);
            map.PutValue("School", School);
            map.PutValue("Description", Description);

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

            Timestamp                          = map.GetValue("Timestamp", Timestamp);
            UserID                             = map.GetValue("UserID", UserID);
            RequiredDate                       = map.GetValue("RequiredDate", RequiredDate);
            CompletedDate                      = map.GetValue("CompletedDate", CompletedDate);
            Type                               = map.GetValue("Type", Type);
            School                             = map.GetValue("School", School);
            Description                        = map.GetValue("Description", Description);
        }
    }
}
