/*
 * Represents one record of course units for a school, with approval, earning and payment status,
 * and converts unit amounts of any type to semester equivalents. MsgEncode and MsgDecode write the
 * persisted fields to a map and read them back. The unit type is stored as its enum name and
 * parsed back by its first letter. The find strings and the ID stay in memory and are never
 * written to the map. Clear sets every field except the ID to its default, and it runs both in the
 * constructor and at the start of decoding.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class Units : IMsgEncodable
    {
        /// <summary>
        /// Shared across all instances; each constructor takes its current value and then
        /// increments it, so the first object gets 0.
        /// </summary>
        static int IDCounter;

        /// <summary>
        /// This is not really used anymore. But it is good to have unique ID in case we need it.
        /// </summary>
        private int _id;

        /// <summary>
        /// Assigned once from the counter; Clear and MsgDecode leave it unchanged, and it is not
        /// part of the encoded map.
        /// </summary>
        public int ID 
        {
            get => _id;
            set => _id = value;
        }

        private decimal _unitAmount;
        public decimal UnitAmount
        {
            get => _unitAmount;
            set => _unitAmount = value;
        }

        /// <summary>
        /// Stored under its own key alongside UnitAmount; nothing shown here derives it from the
        /// unit amount.
        /// </summary>
        public decimal StandardUnits { get; set; }

        private UnitType _unitType;
        public UnitType UnitType
        {
            get => _unitType;
            set => _unitType = value;
        }

        private string _category = "";
        public string Category
        {
            get => _category;
            set => _category = value;
        }

        private string _school = "";
        public string School { get => _school; set => _school = value; }

        private string _description = "";
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        private bool _isApproved;
        public bool IsApproved
        {
            get => _isApproved;
            set => _isApproved = value;
        }

        private DateTime _approvedDate;
        public DateTime ApprovedDate
        {
            get => _approvedDate;
            set => _approvedDate = value;
        }

        private bool _isEarned;
        public bool IsEarned
        {
            get => _isEarned;
            set => _isEarned = value;
        }

        decimal _earnedUnits;
        DateTime _earnedDate;
        bool _isPaid;
        DateTime _paidDate;
        decimal _paidAmount;

        public DateTime EarnedDate
        {
            get => _earnedDate;
            set => _earnedDate = value;
        }

        public bool IsPaid
        {
            get => _isPaid;
            set => _isPaid = value;
        }

        public DateTime PaidDate
        {
            get => _paidDate;
            set => _paidDate = value;
        }

        public decimal PaidAmount
        {
            get => _paidAmount;
            set => _paidAmount = value;
        }

        private string _notes = "";
        public string Notes
        {
            get => _notes;
            set => _notes = value;
        }

        private string _userID = "";

        /// <summary>
        /// The user ID of the person who last saved the record.
        /// </summary>
        public string UserID
        {
            get => _userID;
            set => _userID = value;
        }


        //
        //   These are not really part of the Units class. They are used during the "Find" operations.
        //

        string _unitsAmountFindString = "";
                
        public string UnitAmountFindString { get => _unitsAmountFindString; set => _unitsAmountFindString = value; }

        string _approvedDateFindString = "";
        public string ApprovedDateFindString { get => _approvedDateFindString; set => _approvedDateFindString = value; }

        string _earnedDateFindString = "";
        public string EarnedDateFindString { get => _earnedDateFindString; set => _earnedDateFindString = value; }

        string _paidDateFindString = "";
        public string PaidDateFindString { get => _paidDateFindString; set => _paidDateFindString = value; }

        string _earnedUnitsFindString = "";
        public string EarnedUnitsFindString { get => _earnedUnitsFindString; set => _earnedUnitsFindString = value; }

        string _paidAmountFindString = "";
        public string PaidAmountFindString { get => _paidAmountFindString; set => _paidAmountFindString = value; }

        private DateTime _timestamp;
        public DateTime Timestamp { get => _timestamp; set => _timestamp = value; }

        /// <summary>
        /// The ID is taken before Clear runs, and Clear never touches it, so every object keeps the
        /// ID it was built with.
        /// </summary>
        public Units()
        {
            _id = IDCounter++;
            Clear();
        }

        /// <summary>
        /// Convert any unit type to a "Semester" equivalent.
        /// </summary>
        public static decimal GetSemesterUnitEquivalent(decimal unitAmount, decimal hourConversionFactor, UnitType unitType)
        {
            // Quarter amounts are multiplied by 2 and then divided by 3, so 6 quarter units give
            // 12 / 3 = 4 semester units. Hours are divided by the conversion factor, so 45 hours
            // with a factor of 15 give 3. None or any other value gives 0.
            switch (unitType)
            {
                case UnitType.Quarter: return unitAmount * 2 / 3;
                case UnitType.Semester: return unitAmount;
                case UnitType.Hours:
                    // A zero factor returns 0 rather than dividing, which would throw
                    // DivideByZeroException for decimal.
                    if (hourConversionFactor == 0) return 0;
                    return unitAmount / hourConversionFactor;
                default: return 0;
            }
        }
        /// <summary>
        /// Uses this record's amount, type and earned flag, so an unearned record yields 0 whatever
        /// its amount.
        /// </summary>
        public decimal GetEarnedUnits(decimal hourConversionFactor)
        {
            return ComputeEarnedUnits(UnitAmount, IsEarned, hourConversionFactor, UnitType);
        }

        /// <summary>
        /// Earned units are the semester equivalent only when the earned flag is set; for example,
        /// 6 earned quarter units give 4, while the same units unearned give 0.
        /// </summary>
        public static decimal ComputeEarnedUnits(decimal unitAmount, bool isEarned, decimal hourConversionFactor, UnitType unitType)
        {
            if (isEarned)
            {
                return GetSemesterUnitEquivalent(unitAmount, hourConversionFactor, unitType);

            }
            return 0;
        }

        #region IMsgEncodable implementation.

        /// <summary>
        /// Dates reset to StandardValues.DefaultDate and the type to Semester, so a fresh or
        /// cleared record counts its amount as semester units.
        /// </summary>
        public virtual void Clear()
        {
            _unitAmount = 0;
            StandardUnits = 0;
            _unitType = UnitType.Semester;
            _category = "";
            _school = "";
            _description = "";
            _isApproved = false;
            _approvedDate = StandardValues.DefaultDate;
            _isEarned = false;
            _earnedDate = StandardValues.DefaultDate;
            _earnedUnits = 0;
            _isPaid = false;
            _paidDate = StandardValues.DefaultDate;
            _paidAmount = 0;
            _notes = "";
            _unitsAmountFindString = "";
            _approvedDateFindString = "";
            _earnedDateFindString = "";
            _earnedUnitsFindString = "";
            _paidAmountFindString = "";
            _paidDateFindString = "";
            _timestamp = StandardValues.DefaultDate;
            _userID = "";
            
        }

        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();

            // The unit amount is stored under the key "Units", not "UnitAmount", and MsgDecode
            // must read the same key.
            data.PutValue("Units", _unitAmount);
            data.PutValue("StandardUnits", StandardUnits);
            // The type is written as its enum name, such as "Quarter", which ParseUnitTypeString
            // reads back by its first letter.
            data.PutValue("UnitType", _unitType.ToString());
            data.PutValue("Category", _category);
            data.PutValue("School", _school);
            data.PutValue("Description", _description);
            data.PutValue("IsApproved", _isApproved);
            data.PutValue("ApprovedDate", _approvedDate);
            data.PutValue("IsEarned", _isEarned);
            data.PutValue("EarnedDate", _earnedDate);
            data.PutValue("EarnedUnits", _earnedUnits);
            data.PutValue("IsPaid", _isPaid);
            data.PutValue("PaidDate", _paidDate);
            data.PutValue("PaidAmount", _paidAmount);
            data.PutValue("Notes", _notes);
            data.PutValue("Timestamp", _timestamp);
            data.PutValue("UserID", _userID);
            return data;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first means every field starts from its default before its key is read,
            // rather than from whatever this object held before.
            Clear();
            MsgDataMap encoded = data as MsgDataMap;
            if (encoded == null) throw new MsgDataTypeException(GetType().Name);

            encoded.GetValue("Units", ref _unitAmount);
            StandardUnits = encoded.GetValue("StandardUnits", StandardUnits);
            encoded.GetValue("Category", ref _category);
            encoded.GetValue("School", ref _school);
            encoded.GetValue("Description", ref _description);
            encoded.GetValue("IsApproved", ref _isApproved);
            encoded.GetValue("ApprovedDate", ref _approvedDate);
            encoded.GetValue("IsEarned", ref _isEarned);
            encoded.GetValue("EarnedDate", ref _earnedDate);
            encoded.GetValue("EarnedUnits", ref _earnedUnits);
            encoded.GetValue("IsPaid", ref _isPaid);
            encoded.GetValue("PaidDate", ref _paidDate);
            encoded.GetValue("PaidAmount", ref _paidAmount);
            encoded.GetValue("Notes", ref _notes);
            encoded.GetValue("Timestamp", ref _timestamp);
            encoded.GetValue("UserID", ref _userID);
            // The type is read as text into a local starting as an empty string and then parsed;
            // an empty string parses to UnitType.None, not the Semester default set by Clear.
            string unitTypeString = "";
            encoded.GetValue("UnitType", ref unitTypeString);
            _unitType = ParseUnitTypeString(unitTypeString);
        }

        public static UnitType ParseUnitTypeString(string unitType)
        {

            // Only the first character matters, compared case-insensitively. "Hours", "h" or
            // "HOURLY" give Hours. An empty string, or an unknown letter such as the 'n' of
            // "None", gives None. A null argument throws on Length.
            if (unitType.Length == 0) return UnitType.None;
            switch (unitType.ToLower()[0])
            {
                case 'h': return UnitType.Hours;
                case 'q': return UnitType.Quarter;
                case 's': return UnitType.Semester;
                default: return UnitType.None;
            }
        }
        #endregion
    }
}
