/*
 * Records one dated vacation-step entry for a job and converts it to and from MsgDataMap. It holds
 * a start date, an end date, the vacation step and a days value, both kept as strings, plus an
 * audit timestamp and user. StartDate travels under the key "EffectiveDate". DateFindString is
 * never encoded or decoded, so it stays empty when decoding into a freshly constructed entry.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    /**************** JobServiceEntry.cs *****************/
    //
    // A dated vacation step and days entry for a job
    //
    //////////////////////////////////////////////////////////////////////

    public class JobServiceEntry : IDateRange, IMsgEncodable
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public string DateFindString { get; set; } = "";
        public string VacationStep { get; set; } = "";
        public string Days { get; set; } = "";

        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";

        public JobServiceEntry()
        {
            Clear();
        }

        /// <summary>
        /// Creates an entry starting on effectiveDate with an open end at
        /// StandardValues.DefaultMaxDate; days is stored exactly as given, without parsing.
        /// </summary>
        public JobServiceEntry(DateTime effectiveDate, string vacationStep, string days)
        {
            Clear();
            StartDate = effectiveDate;
            EndDate = StandardValues.DefaultMaxDate;
            DateFindString = "";
            VacationStep = vacationStep;
            Days = days;
        }

        public void Clear()
        {
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            VacationStep = "";
            Days = "";
            DateFindString = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("VacationStep", VacationStep);
            map.PutValue("Days", Days);
            map.PutValue("EffectiveDate", StartDate);
            map.PutValue("EndDate", EndDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);

            return map;
        }

        /// <summary>
        /// Does not call Clear, so keys absent from the map leave the current values in place.
        /// Job.MsgDecode always decodes into a newly constructed entry, whose values are Clear's
        /// defaults.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            VacationStep = map.GetValue("VacationStep", VacationStep);
            Days = map.GetValue("Days", Days);
            StartDate = map.GetValue("EffectiveDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
    }
}
