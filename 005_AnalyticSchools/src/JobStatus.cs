/*
 * Holds one dated status for a job, with its status text and FTE fraction, and converts it to and
 * from MsgDataMap; Clone gives a field-by-field copy. StartDate is stored under "EffectiveDate"
 * and Fte under "FTE". DateFindString and FteFindString are left out of the encoding, so they
 * survive Clone but not a round trip through MsgEncode and MsgDecode.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    /************************ JobStatus.cs *****************/
    //
    // Status for a job (active, inactive, fte)
    //
    ///////////////////////////////////////////////////////

    public class JobStatus : ICloneable, IDateRange, IMsgEncodable
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string DateFindString { get; set; } = "";

        public string Status { get; set; } = "";

        public decimal Fte { get; set; }
        public string FteFindString { get; set; } = "";

        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";

        public JobStatus()
        {
            Clear();
        }

        public void Clear()
        {
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            DateFindString = "";
            Status = "";
            FteFindString = "";
            // Fte resets to 0, so a freshly constructed status decoded without an "FTE" key
            // reports zero FTE.
            Fte = 0.0M;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Status", Status);
            map.PutValue("FTE", Fte);
            map.PutValue("EffectiveDate", StartDate);
            map.PutValue("EndDate", EndDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);

            return map;
        }

        /// <summary>
        /// Does not call Clear. Absent keys keep their current values, which for a new instance are
        /// Clear's defaults.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Status = map.GetValue("Status", Status);
            Fte = map.GetValue("FTE", Fte);
            StartDate = map.GetValue("EffectiveDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }

        /// <summary>
        /// Returns Object to satisfy ICloneable, so callers cast back to JobStatus. Every copied
        /// field is a value type or a string, so the copy can be changed without affecting the
        /// original.
        /// </summary>
        public Object Clone()
        {
            return new JobStatus
            {
                DateFindString = DateFindString,
                StartDate = StartDate,
                EndDate = EndDate,
                Fte = Fte,
                FteFindString = FteFindString,
                Status = Status,
                Timestamp = Timestamp,
                UserID = UserID
            };
        }
    }
}
