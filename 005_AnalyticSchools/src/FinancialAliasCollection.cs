/*
 * Keeps a list of Alias entries and encodes them as an "AliasArray" of alias maps. MsgDecode
 * rebuilds the list from such an array, and Lookup resolves a name to its value.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class FinancialAliasCollection : IMsgEncodable
    {
        public List<Alias> Aliases { get; set; } = new List<Alias>();

        public FinancialAliasCollection()
        {
            Clear();
        }

        public virtual void Clear()
        {
            Aliases.Clear();
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            
            var array = new MsgDataArray();
            
            foreach (var alias in Aliases)
            {
                array.AddItem(alias.MsgEncode());
            }
            
            map.PutItem("AliasArray", array);
            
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
            
            var array = map.GetArray("AliasArray");

            if (array != null)
            {
                // Each item goes to Alias.MsgDecode, which throws MsgDataTypeException for an item
                // that isn't a map. Aliases added before that item stay in the list.
                foreach (var dataBlank in array)
                {
                    var alias = new Alias();
                    alias.MsgDecode(dataBlank);
                    Aliases.Add(alias);
                }
            }
        }

        /// <summary>
        /// A linear, case-insensitive search where the first match in list order wins. With
        /// ("GL","100") before ("gl","200"), Lookup("Gl") returns "100". No match returns "", the
        /// same result as an alias whose value is empty.
        /// </summary>
        public string Lookup(string aliasName)
        {
            foreach (var alias in Aliases)
            {
                if (string.Compare(alias.AliasName, aliasName, true) == 0)
                {
                    return alias.Value;
                }
            }
            
            return "";
        }
    }
}
