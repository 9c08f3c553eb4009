/*
 * Holds a single string value and a flag marking it as a system value, encoded as a map with the
 * keys Value and IsSystemValue. ToString returns the bare value, so the item displays as its text.
 */
namespace Analytic.Engine
{
    public class ValueListItem : IMsgEncodable
    {
        #region Properties

        public bool IsSystemValue { get; set; }
        public string Value { get; set; } = "";

        #endregion Properties

        #region Members

        public ValueListItem()
        {
            Clear();
        }

        public ValueListItem(string value) : this()
        {
            Clear();
            Value = value;
        }

        public void Clear()
        {
            Value = "";
            IsSystemValue = false;
        }

        public override string ToString()
        {
            return Value;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Value", Value);
            map.PutValue("IsSystemValue", IsSystemValue);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // Clear runs before the type check, so input that is not a map throws with the item
            // already reset to an empty, non-system value.
            Clear();

            if (!(data is MsgDataMap map))
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Value = map.GetValue("Value", Value);
            IsSystemValue = map.GetValue("IsSystemValue", IsSystemValue);
        }

        #endregion Members
    }
}
