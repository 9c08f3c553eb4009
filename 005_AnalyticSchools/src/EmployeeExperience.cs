using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a previous employment experience for an employee
    /// </summary>
    /// <seealso cref="Analytic.Schools.Employee"/>
    public class EmployeeExperience : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The time that this record was added or updated
        /// </summary>
        public DateTime Timestamp { get; set; } = default!;

        /// <summary>
        /// The ID of the user who last updated this record
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// The first date of employment
        /// </summary>
        public DateTime FromDate { get; set; } = default!;

        /// <summary>
        /// The last date of employment
        /// </summary>
        public DateTime ToDate { get; set; } = default!;

        /// <summary>
        /// The total number of years of employment
        /// </summary>
        public decimal Years { get; set; }

        /// <summary>
        /// The type of employment ("Teaching", "Substitute", or "Other")
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// Whether or not this employment was within this school district
        /// </summary>
        public bool InDistrict { get; set; }

        /// <summary>
        /// The job description or title of the employment
        /// </summary>
        public string JobDescription { get; set; } = "";

        /// <summary>
        /// The name of the employer for this employment
        /// </summary>
        public string Employer { get; set; } = "";

        /// <summary>
        /// The location of the employment
        /// </summary>
        public string Location { get; set; } = "";

        /// <summary>
        /// The subjects taught during the employment
        /// </summary>
        public string Subjects { get; set; } = "";

        /// <summary>
        /// Common first date string for this record - converted from FromDate
        /// </summary>
        public string FromDateFindString { get; set; } = "";

        /// <summary>
        /// Common last date string for this record - converted from ToDate
        /// </summary>
        public string ToDateFindString { get; set; } = "";

        /// <summary>
        /// Common years string for this record - converted from Years
        /// </summary>
        public string YearsFindString { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new employee experience
        /// </summary>
        public EmployeeExperience()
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
            FromDate                            = StandardValues.DefaultDate;
            ToDate                              = StandardValues.DefaultMaxDate;
            Years                               = 0;
            Type                                = "";
            InDistrict                          = false;
            JobDescription                      = "";
            Employer                            = "";
            Location                            = "";
            Subjects                            = "";
            FromDateFindString                  = "";
            ToDateFindString                    = "";
            YearsFindString                     = "";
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
            map.PutValue("FromDate", FromDate);
            map.PutValue("ToDate", ToDate);
            map.PutValue("Years", Years);
            map.PutValue("Type", Type);
            map.PutValue("InDistrict", InDistrict);
            map.PutValue("JobDescription", JobDescription);
            map.PutValue("Employer", Employer);
            map.PutValue("Location", Location);
            map.PutValue("Subjects", Subjects);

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
            FromDate                           = map.GetValue("FromDate", FromDate);
            ToDate                             = map.GetValue("ToDate", ToDate);
            Years                              = map.GetValue("Years", Years);
            Type                               = map.GetValue("Type", Type);
            InDistrict                         = map.GetValue("InDistrict", InDistrict);
            JobDescription                     = map.GetValue("JobDescription", JobDescription);
            Employer                           = map.GetValue("Employer", Employer);
            Location                           = map.GetValue("Location", Location);
            Subjects                           = map.GetValue("Subjects", Subjects);
        }
    }
}
