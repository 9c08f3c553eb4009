using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a position that an employee was associated with at some point in the
    /// year range of the budget range of decisions.  The information in this record is based on
    /// the state of the position and associated rows during the year that this class represents.
    /// </summary>
    public class EmployeePositionRecord : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The ID of the position
        /// </summary>
        public int PositionID { get; set; }

        /// <summary>
        /// The name of the job classification for the position during this year
        /// </summary>
        public string JobClassificationName { get; set; } = "";

        /// <summary>
        /// The definition of the position for this year
        /// </summary>
        public string Definition { get; set; } = "";

        /// <summary>
        /// The description string of the position for this year
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// The year of this position record
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// The FTE of the position during this year
        /// </summary>
        public decimal Fte { get; set; }

        /// <summary>
        /// The hours per day of the position during this year
        /// </summary>
        public decimal HoursPerDay { get; set; }

        /// <summary>
        /// The total salary for the position during this year
        /// </summary>
        public decimal TotalSalary { get; set; }

        /// <summary>
        /// The total amount of statutory benefits for the position
        /// during this year
        /// </summary>
        public decimal TotalStatutory { get; set; }

        /// <summary>
        /// The total amount of retirement benefits for the position
        /// during this year
        /// </summary>
        public decimal TotalRetirement { get; set; }

        /// <summary>
        /// The total amount of health and welfare benefits for the
        /// position during this year
        /// </summary>
        public decimal TotalHW { get; set; }

        /// <summary>
        /// The total cost of the assignment record, including salary and benefits
        /// </summary>
        public decimal TotalCost { get { return TotalSalary + TotalRetirement + TotalHW + TotalStatutory; }
        }

        /// <summary>
        /// The set of assignment records of the position for the year
        /// </summary>
        public List<EmployeeAssignmentDatesRecord> DateRecords { get; set; } = new List<EmployeeAssignmentDatesRecord>();

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new empty employee position record
        /// </summary>
        public EmployeePositionRecord()
        {
            Clear();
        }

        /// <summary>
        /// Reset all properties of this object to their initial values
        /// </summary>
        public void Clear()
        {
            PositionID = 0;
            Year = 0;
            JobClassificationName = "";
            Definition = "";
            Fte = 0;
            HoursPerDay = 0;
            TotalSalary = 0;
            TotalStatutory = 0;
            TotalRetirement = 0;
            TotalHW = 0;

            DateRecords.Clear();
        }

        /// <summary>
        /// (IMsgEncodable) - Encode this record
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("ID", PositionID);
            map.PutValue("Year", Year);
            map.PutValue("JobClassificationName", JobClassificationName);
            map.PutValue("Definition", Definition);
            map.PutValue("Description", Description);
            map.PutValue("FTE", Fte);
            map.PutValue("HoursPerDay", HoursPerDay);
            map.PutValue("TotalSalary", TotalSalary);
            map.PutValue("TotalStatutory", TotalStatutory);
            map.PutValue("TotalRetirement", TotalRetirement);
            map.PutValue("TotalHW", TotalHW);

            MsgDataArray arr = new MsgDataArray();
            foreach (EmployeeAssignmentDatesRecord record in DateRecords)
            {
                arr.AddItem(record.MsgEncode());
            }
            map.PutItem("AssignmentArray", arr);

            return map;
        }

        /// <summary>
        /// (IMsgEncodable) - Decode the specified encoded message
        /// </summary>
        /// <param name="data">The encoded message</param>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            PositionID = map.GetValue("ID", PositionID);
            Year = map.GetValue("Year", Year);
            Definition = map.GetValue("Definition", Definition);
            Description = map.GetValue("Description", Description);
            JobClassificationName = map.GetValue("JobClassificationName", JobClassificationName);
            Fte = map.GetValue("FTE", Fte);
            HoursPerDay = map.GetValue("HoursPerDay", HoursPerDay);
            TotalSalary = map.GetValue("TotalSalary", TotalSalary);
            TotalStatutory = map.GetValue("TotalStatutory", TotalStatutory);
            TotalRetirement = map.GetValue("TotalRetirement", TotalRetirement);
            TotalHW = map.GetValue("TotalHW", TotalHW);

            MsgDataArray? arr = map.GetArray("AssignmentArray");
            if (arr != null)
            {
                DateRecords.Clear();
                foreach (MsgDataMap record in arr.Cast<MsgDataMap>())
                {
                    EmployeeAssignmentDatesRecord dates = new EmployeeAssignmentDatesRecord();
                    dates.MsgDecode(record);
                    DateRecords.Add(dates);
                }
            }
        }
    }

    /// <summary>
    /// Represents a block of dates assigned to a position for an employee
    /// </summary>
    public class EmployeeAssignmentDatesRecord
    {
        /// <summary>
        /// The starting date of the assignment block
        /// </summary>
        public DateTime StartDate { get; set; } = StandardValues.DefaultDate;

        /// <summary>
        /// The ending date of the assignment block
        /// </summary>
        public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;

        /// <summary>
        /// The FTE of the assignment block
        /// </summary>
        public decimal Fte { get; set; }

        /// <summary>
        /// Hours per day of the assignment block
        /// </summary>
        public decimal HoursPerDay { get; set; }

        /// <summary>
        /// Encode this object
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("StartDate", StartDate);
            map.PutValue("EndDate", EndDate);
            map.PutValue("FTE", Fte);
            map.PutValue("HoursPerDay", HoursPerDay);

            return map;
        }

        /// <summary>
        /// Decode the assignment dates record from the given message data
        /// </summary>
        /// <param name="data">The encoded message data</param>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            StartDate = map.GetValue("StartDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            Fte = map.GetValue("FTE", Fte);
            HoursPerDay = map.GetValue("HoursPerDay", HoursPerDay);
        }
    }
}
