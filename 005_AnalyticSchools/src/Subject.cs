/*
 * Holds a named subject record with a description, an inactive date, a timestamp and a user id,
 * and converts it to and from a MsgDataMap. The field initializers give the same values as Clear.
 * As a result, both constructors start from identical defaults before any decoding.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Subject : IMsgEncodable
    {
        #region private members
        private string    _name          = "";
        private string    _description   = "";
        /// <summary>
        /// Defaults to StandardValues.DefaultMaxDate, the same value Clear assigns.
        /// </summary>
        private DateTime  _inactiveDate  = StandardValues.DefaultMaxDate;
        private DateTime  _timestamp     = StandardValues.DefaultDate;
        private string    _userID        = "";
        #endregion
    
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DateTime InactiveDate
        {
            get { return _inactiveDate; }
            set { _inactiveDate = value; }
        }

        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public string UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        #endregion
    
        #region public constructors
        public Subject()
        {
            Clear();
        }

        /// <summary>
        /// No Clear is needed here, because the field initializers already hold the values Clear
        /// would set.
        /// </summary>
        public Subject(MsgData data)
        {
            MsgDecode(data);
        }
        #endregion
    
        #region public methods
        public override string ToString()
        {
            return _name;
        }

        public void Clear()
        {
            _name           = "";
            _description    = "";
            _inactiveDate   = StandardValues.DefaultMaxDate;
            _timestamp      = StandardValues.DefaultDate;
            _userID         = "";
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Name"          , _name        );
            map.PutValue("Description"   , _description );
            map.PutValue("InactiveDate"  , _inactiveDate);
            map.PutValue("Timestamp"     , _timestamp   );
            map.PutValue("UserID"        , _userID      );

            return map;
        }

        /// <summary>
        /// Clear is not called. Each field is read by ref starting from its current value, so a
        /// reused instance starts from the values it already holds.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            map.GetValue("Name"         , ref _name        );
            map.GetValue("Description"  , ref _description );
            map.GetValue("InactiveDate" , ref _inactiveDate);
            map.GetValue("Timestamp"    , ref _timestamp   );
            map.GetValue("UserID"       , ref _userID      );
        }
        #endregion
    }
}
