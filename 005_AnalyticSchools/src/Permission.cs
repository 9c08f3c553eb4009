/*
 * A single key/value permission entry, converted to and from a MsgDataMap, plus a helper that
 * splits a "key:value" string.
 */
using System;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Permission : IMsgEncodable
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";

        public Permission()
        {
            Clear();
        }

        public void Clear()
        {
            Key = Value = "";
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("Key", Key);
            contents.PutValue("Value", Value);
            return contents;
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            Key = contents.GetValue("Key", Key);
            Value = contents.GetValue("Value", Value);
        }

        /// <summary>
        /// Splits on ':' and trims each part. " edit : Yes " gives ("edit", "Yes"), "Yes" gives
        /// ("", "Yes"), and "a:b:c" gives ("a", "b"), dropping the rest. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public static (string, string) ParsePermissionString(string permissionString)
        {
            var parts = permissionString.Split(':').Select(x => x.Trim()).ToArray();
            if (parts.Length == 0)
                return ("", "");
            if (parts.Length == 1)
                return ("", parts[0]);
            return (parts[0], parts[1]);
        }
    }
}
