/*
 * Holds one system setting as a key with a string payload and an integer payload, and can be
 * filled from a MsgDataMap. Only decoding is provided; there is no encode method. BoolData is
 * derived from the integer payload.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SystemValue
    {
        #region private members
        private string _key = "";
        private string _stringData = "";
        private int _intData = 0;
        #endregion

        #region public properties
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string StringData
        {
            get { return _stringData; }
            set { _stringData = value; }
        }

        public int IntData
        {
            get { return _intData; }
            set { _intData = value; }
        }

        /// <summary>
        /// True only for positive values. For example, 1 gives true, while 0 and -1 give false.
        /// </summary>
        public bool BoolData
        {
            get { return _intData > 0; }
        }
        #endregion

        #region public methods
        public void Clear()
        {
            _key = "";
            _stringData = "";
            _intData = 0;
        }

        public void MsgDecode(MsgData data)
        {
            // Resetting before reading means values from an earlier decode cannot carry over into
            // this one.
            Clear();

            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            map.GetValue("Key", ref _key);
            map.GetValue("StringData", ref _stringData);
            map.GetValue("IntData", ref _intData);
        }
        #endregion
    }
}
