/*
 * Holds one alias name with its value and a deletion flag, and converts it to and from a message
 * map under the keys "Alias", "Value" and "CanDelete". MsgDecode resets the object first, so each
 * read gets the cleared value as its fallback argument.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Alias : IMsgEncodable
    {
        public string AliasName { get; set; } = "";
        public string Value { get; set; } = "";
        public bool CanDelete { get; set; }

        public Alias()
        {
        }
        
        public Alias(string aliasName, string value)
        {
            AliasName = aliasName;
            Value = value;
        }

        public virtual void Clear()
        {
            AliasName = "";
            Value = "";
            CanDelete = false;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            // The wire key is "Alias", not the property name. MsgDecode reads the same key, so
            // both places must change together.
            map.PutValue("Alias", AliasName);
            map.PutValue("Value", Value);
            map.PutValue("CanDelete", CanDelete);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;
            
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            AliasName = map.GetValue("Alias", AliasName);
            Value = map.GetValue("Value", Value);
            CanDelete = map.GetValue("CanDelete", CanDelete);
        }
    }
}
