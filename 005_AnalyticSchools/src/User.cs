/*
 * Holds a login account (identity, type, stored password hash, contact details, expiry, status,
 * role names and allowed IP ranges) and converts it to and from a message map. Enums are written
 * as their names. Status is read back by its first letter through TranslateStatus, and user type
 * through Enum.TryParse. Role names go under "Groups", and IP ranges go in an array of small maps
 * with FromIP and ToIP. Clear resets every field and empties both lists; it runs in the
 * constructor and before decoding.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    public class User : IMsgEncodable
    {
        public int RecID { get; set; }

        private string _userID = "";
        public string UserID
        {
            get => _userID;
            set => _userID = value;
        }

        /// <summary>
        /// Both lists are emptied in place by Clear, not replaced, so callers holding a reference
        /// to a list see it cleared.
        /// </summary>
        public List<string> RoleNames { get; set; } = new List<string>();
        public List<IPRange> IPRanges { get; set; } = new List<IPRange>();

        private UserType _userType = UserType.Regular;
        public UserType UserType
        {
            get => _userType;
            set => _userType = value;
        }

        private string _passwordMD5 = "";
        public string PasswordMD5
        {
            get => _passwordMD5;
            set => _passwordMD5 = value;
        }

        private string _name = "";
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        private DateTime _expireDate;
        public DateTime ExpireDate
        {
            get => _expireDate;
            set => _expireDate = value;
        }

        private string _email = "";
        public string Email
        {
            get => _email;
            set => _email = value;
        }

        public UserStatus Status { get; set; }

        public string ModifiedBy { get; set; } = "";

        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;

        /// <summary>
        /// Constructor.
        /// </summary>
        public User()
        {
            Clear();
        }

        #region IMsgEncodable Support

        public void Clear()
        {
            RecID = 0;
            _userID = "";
            UserType = UserType.Regular;
            _passwordMD5 = "";
            _name = "";
            _email = "";
            // Expiry defaults to StandardValues.DefaultMaxDate, while Timestamp defaults to
            // StandardValues.DefaultDate.
            _expireDate = StandardValues.DefaultMaxDate;
            Status = UserStatus.Active;
            ModifiedBy = "";
            Timestamp = StandardValues.DefaultDate;
            RoleNames.Clear();
            IPRanges.Clear();

        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("UserRecID", RecID);
            map.PutValue("UserID", _userID);
            map.PutValue("UserType", _userType.ToString());
            map.PutValue("PasswordMD5", _passwordMD5);
            map.PutValue("Name", _name);
            map.PutValue("Email", _email);
            map.PutValue("ExpireDate", _expireDate);
            map.PutValue("Status", TranslateStatus(Status));
            map.PutValue("ModifiedBy", ModifiedBy);
            map.PutValue("Timestamp", Timestamp);
            // Role names are stored under the key "Groups"; MsgDecode reads them back only when
            // that key exists.
            map.PutItem("Groups", RoleNames.MsgEncode());

            MsgDataArray ipArray = new MsgDataArray();
            foreach (IPRange range in IPRanges)
            {
                MsgDataMap rangeMap = new MsgDataMap();
                rangeMap.PutValue("FromIP", range.FromIP);
                rangeMap.PutValue("ToIP", range.ToIP);
                ipArray.AddItem(rangeMap);
            }
            map.PutItem("IPArray", ipArray);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // The type check runs before Clear, so data of the wrong kind throws and leaves the
            // current values untouched.
            MsgDataMap map = data as MsgDataMap;
            if (map == null) throw new MsgDataTypeException(GetType().Name);
            Clear();
            RecID = map.GetValue("UserRecID", RecID);
            map.GetValue("UserID", ref _userID);
            UserType ut;
            // The fallback is the current type name, which is Regular after Clear, so a missing or
            // unparsable value keeps Regular.
            if (Enum.TryParse(map.GetValue("UserType", UserType.ToString()), out ut))
            {
                UserType = ut;
            }
            map.GetValue("PasswordMD5", ref _passwordMD5);
            map.GetValue("Name", ref _name);
            map.GetValue("Email", ref _email);
            map.GetValue("ExpireDate", ref _expireDate);
            ModifiedBy = map.GetValue("ModifiedBy", ModifiedBy);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            // Status is read as text with "Active" as the fallback and mapped by its first letter,
            // so a missing key gives Active.
            Status = TranslateStatus(map.GetValue("Status", "Active"));
            if (map.ContainsKey("Groups"))
            {
                RoleNames.MsgDecode(map.GetItem("Groups"));
            }

            MsgDataArray ipArray = map.GetArray("IPArray");
            if (ipArray != null)
            {
                foreach (MsgDataMap rangeMap in ipArray.Cast<MsgDataMap>())
                {
                    string fromIP = "0.0.0.0";
                    string toIP = "0.0.0.0";
                    rangeMap.GetValue("FromIP", ref fromIP);
                    rangeMap.GetValue("ToIP", ref toIP);
                    IPRange range = new IPRange() { FromIP = fromIP, ToIP = toIP };
                    IPRanges.Add(range);
                }
            }
        }

        #endregion

        /// <summary>
        /// Looks only at the first character, case-insensitively. "Inactive" gives Inactive and
        /// "Locked" gives Locked. Null, empty, or any other text such as "Active" gives Active.
        /// </summary>
        public static UserStatus TranslateStatus(string status)
        {
            if (string.IsNullOrEmpty(status))
            {
                return UserStatus.Active;
            }
            if (status.Substring(0, 1).ToLower() == "i")
            {
                return UserStatus.Inactive;
            }
            if (status.Substring(0, 1).ToLower() == "l")
            {
                return UserStatus.Locked;
            }
            else
            {
                return UserStatus.Active;
            }
        }

        /// <summary>
        /// Writes the enum name, which the string overload reads back to the same value for Active,
        /// Inactive and Locked.
        /// </summary>
        public static string TranslateStatus(UserStatus status)
        {
            return status.ToString();
        }
    }

    /// <summary>
    /// Holds the two bounds of an address range as plain strings; nothing here parses or compares
    /// them.
    /// </summary>
    public struct IPRange
    {
        public string FromIP { get; set; }
        public string ToIP { get; set; }
    }
}
