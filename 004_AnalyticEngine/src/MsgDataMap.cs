/*
 * Holds a map from string keys to MsgData items and converts it to and from a binary layout and
 * JSON. Keys are compared without regard to case. The items can be scalars, arrays, binary items,
 * nested maps or streams. Typed PutValue overloads turn numbers, booleans, dates and nulls into
 * string scalars, writing null as the NullIdentifier marker. The typed readers parse those strings
 * back and fall back to a caller-supplied default when the key is missing, the item is not a
 * scalar, or parsing fails. Encode writes the header, a 4-byte item count and each key followed by
 * its item's own encoding, and Decode reverses this while bounds-checking every length. ToBinary
 * sizes its buffer from GetEncodeLength before calling Encode, so the two must agree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Analytic.Engine
{
    public class MsgDataMap : MsgData, IEnumerable
    {
        /// <summary>
        /// Marker string stored in a scalar to stand for null. PutItems, PutNullableValue and the
        /// nullable PutValue overloads write it, and IsValueNull, GetNullableValue and the nullable
        /// readers turn it back into null.
        /// </summary>
        public const string NullIdentifier = "##NULL";

        /// <summary>
        /// Throws KeyNotFoundException from the dictionary when the key is absent, and the lookup
        /// ignores case like every other access to ItemMap.
        /// </summary>
        internal MsgData this[string key]
        {
            get { return ItemMap[key]; }
        }

        public IEnumerable<string> Keys
        {
            get { return ItemMap.Keys.Cast<string>(); }
        }

        /// <summary>
        /// Backing store for all items. OrdinalIgnoreCase makes "Id" and "ID" the same key, so a
        /// put under a different casing replaces the item stored earlier.
        /// </summary>
        private Dictionary<string, MsgData> ItemMap { get; } = new Dictionary<string, MsgData>(StringComparer.OrdinalIgnoreCase);


        public MsgDataMap()
        {
            Type = MsgDataType.Map;
        }

        public MsgDataMap(Dictionary<string, object> items)
        {
            Type = MsgDataType.Map;
            PutItems(items);
        }

        public void Clear()
        {

            ItemMap.Clear();
        }

        /// <summary>
        /// Two maps are equal when they hold the same number of keys and every key of this map
        /// exists in the other, ignoring case, with an item equal by that item's own Equals. Key
        /// order does not matter. Because the counts match first, checking containment one way is
        /// enough.
        /// </summary>
        public override bool Equals(MsgData obj)
        {
            if (obj.Type != Type || !(obj is MsgDataMap))
                return false;

            var cls = (MsgDataMap) obj;

            if (cls.ItemMap.Count != ItemMap.Count)
                return false;

            foreach (var entry in ItemMap)
            {
                var key = entry.Key;

                if (!cls.ContainsKey(key))
                    return false;

                var data = GetItem(key);
                var clsData = cls.GetItem(key);

                if (!data.Equals(clsData))
                    return false;
            }

            return true;
        }

        public bool ContainsKey(string key)
        {
            return ItemMap.ContainsKey(key);
        }

        /// <summary>
        /// Unlike the typed readers, this throws when the key is missing, which is why the readers
        /// here test ContainsKey first.
        /// </summary>
        public MsgData GetItem(string key)
        {
            if (!ContainsKey(key))
                throw new KeyNotFoundException("The key '" + key + "' could not be found in the message data map.");

            return ItemMap[key];
        }

        /// <summary>
        /// Overwrites any item already stored under the same key, compared without case.
        /// </summary>
        public void PutItem(string key, MsgData item)
        {
            ItemMap[key] = item;
        }

        /// <summary>
        /// Stores whatever the object's MsgEncode returns at the time of the call.
        /// </summary>
        public void PutItem(string key, IMsgEncodable item)
        {
            ItemMap[key] = item.MsgEncode();
        }

        /// <summary>
        /// Converts a loosely typed dictionary entry by entry, testing types in a fixed order. Null
        /// becomes NullIdentifier and MsgData is stored as is. Next string, int, DateTime, decimal,
        /// double and bool go through the matching PutValue, and IMsgEncodable is encoded last. Any
        /// other type, for example long or float, matches no branch and is left out of the map
        /// without error. Because MsgData is tested before IMsgEncodable, an object that is both is
        /// stored directly.
        /// </summary>
        public void PutItems(Dictionary<string, object> items)
        {
            foreach (var item in items)
            {
                var key = item.Key;
                var value = item.Value;

                if (value == null)
                { PutValue(key, NullIdentifier); continue; }

                var msgDataValue = value as MsgData;
                if (msgDataValue != null)
                { PutItem(key, msgDataValue); continue; }

                var s = value as string;
                if (s != null)
                { PutValue(key, s); continue; }

                // A boxed int? that has a value boxes as a plain int, so both tests match the same
                // objects and the cast unboxes either.
                if (value is int? || value is int)
                {
                    var i = (int) value;
                    PutValue(key, i);
                    continue;
                }

                if (value is DateTime? || value is DateTime)
                {
                    var i = (DateTime) value;
                    PutValue(key, i);
                    continue;
                }

                if (value is decimal? || value is decimal)
                {
                    var i = (decimal) value;
                    PutValue(key, i);
                    continue;
                }

                if (value is double? || value is double)
                {
                    var i = (double) value;
                    PutValue(key, i);
                    continue;
                }

                if (value is bool? || value is bool)
                {
                    var i = (bool) value;
                    PutValue(key, i);
                    continue;
                }

                var encodable = value as IMsgEncodable;
                if (encodable != null)
                { PutItem(key, encodable); continue; }
            }
        }

        public void RemoveItem(string key)
        {
            ItemMap.Remove(key);
        }

        /// <summary>
        /// Adds, for each entry, the encoded size of the key string and the value's
        /// GetEncodeLength, which is also the amount Encode advances after writing that item. It
        /// then adds 4 for the item count that Encode writes.
        /// </summary>
        internal override int GetDataEncodeLength()
        {
            var enumerator = (IDictionaryEnumerator) ItemMap.GetEnumerator();
            var itemsLength = 0;

            while (enumerator.MoveNext())
            {
                var key = (string) enumerator.Key;
                var value = (MsgData) enumerator.Value;

                var keyLength = GetEncodedStringLength(key);
                var valueLength = value.GetEncodeLength();

                itemsLength += keyLength + valueLength;
            }

            var mapLength = 4;

            return itemsLength + mapLength;
        }

        /// <summary>
        /// Writes at offset the item header, the item count as 4 bytes from BitConverter in machine
        /// byte order, then each key string followed by the value's own encoding. The buffer must
        /// already be large enough, as ToBinary ensures by sizing it from GetEncodeLength.
        /// </summary>
        public override void Encode(byte[] buffer, int offset)
        {
            var numCharsWritten = WriteItemHeader(buffer, offset);
            offset += numCharsWritten;

            var numOfItems = ItemMap.Count;

            var numOfItemsBytes = BitConverter.GetBytes(numOfItems);
            Array.Copy(numOfItemsBytes, 0, buffer, offset, 4);
            offset += 4;

            foreach (var kvpair in ItemMap)
            {
                var data = kvpair.Value;

                EncodeString(kvpair.Key, buffer, offset);
                // Steps past the key assuming one byte per character plus a one-byte terminator.
                offset += kvpair.Key.Length + 1;

                data.Encode(buffer, offset);
                // The child's GetEncodeLength keeps the offset aligned for the next key.
                offset += data.GetEncodeLength();
            }
        }

        /// <summary>
        /// Rebuilds the map from buffer and stops at the first length or count that does not fit.
        /// Items decoded before the stop stay in the map, and nothing is thrown. A buffer with
        /// fewer than 7 bytes left after offset is ignored without clearing. Any other input clears
        /// the map first, so a header of the wrong type leaves the map empty.
        /// </summary>
        public override void Decode(byte[] buffer, int offset)
        {
            if (buffer.Length - offset < 7)
                return;

            Clear();

            int bytesRead, dataLength;
            MsgDataType msgDataType;
            System.Text.Encoding encoding;

            bytesRead = ReadItemHeader(buffer, offset, out dataLength, out msgDataType, out encoding);
            Encoding = encoding;

            if (msgDataType != Type)
                return;

            // Checks that the declared map length plus its header fits in what is left of the
            // buffer. All later bounds use mapEnd rather than the end of the buffer.
            var dataBytesRemaining = buffer.Length - offset;
            if (dataLength < 0 || dataLength + bytesRead > dataBytesRemaining)
                return;

            offset += bytesRead;
            var mapEnd = offset + dataLength;

            var numOfItems = BitConverter.ToInt32(buffer, offset);
            offset += 4;

            // Each item needs at least one byte, so a count larger than the bytes left in the map
            // cannot be valid. For example, with 10 bytes left a count of 11 is rejected before
            // any item is read.
            if (numOfItems < 0 || numOfItems > mapEnd - offset)
                return;

            for (var i = 0; i < numOfItems; i++)
            {
                if (offset >= mapEnd)
                    return;

                // DecodeString reports how many bytes the key took, and a non-positive count stops
                // decoding.
                var key = DecodeString(buffer, offset, out int keyLength);
                offset += keyLength;

                if (keyLength <= 0 || offset >= mapEnd)
                    return;

                System.Text.Encoding itemEncoding;
                // Reads the child's header only to learn its type and length and to confirm the
                // whole child lies inside the map. The child then decodes itself from the same
                // offset, header included.
                bytesRead = ReadItemHeader(buffer, offset, out dataLength, out msgDataType, out itemEncoding);
                if (bytesRead <= 0 || dataLength < 0 || dataLength > mapEnd - offset - bytesRead)
                    return;

                var msgData = CreateMsgData(msgDataType);

                msgData.Decode(buffer, offset);

                // Moves past the child using the header and data lengths read here, not anything
                // the child reports.
                offset += bytesRead + dataLength;

                // A repeated key, compared without case, overwrites the earlier item.
                ItemMap[key] = msgData;
            }
        }

        /// <summary>
        /// Emits keys sorted by the default string comparer, so the output order does not depend on
        /// dictionary order. Each value supplies its own JSON form.
        /// </summary>
        public override JToken ToJson()
        {
            var json = new JObject();
            var orderedEntries = ItemMap.OrderBy(x => x.Key);
            foreach (var entry in orderedEntries)
            {
                json[entry.Key] = entry.Value.ToJson();
            }

            return json;
        }

        /// <summary>
        /// Replaces the contents: clears first, then builds each item through CreateFromJson,
        /// skipping properties whose token is null. Two properties differing only in case end up as
        /// one key, with the later one winning.
        /// </summary>
        public void LoadFromJson(JObject jObject)
        {
            Clear();
            foreach (var entry in jObject)
            {
                if (entry.Value == null)
                    continue;

                ItemMap[entry.Key] = CreateFromJson(entry.Value);
            }
        }

        public byte[] ToBinary()
        {
            var binaryData = new byte[GetEncodeLength()];
            Encode(binaryData, 0);

            return binaryData;
        }

        /// <summary>
        /// Returns this so the call can be chained. A malformed buffer gives a partial or empty map
        /// rather than an exception.
        /// </summary>
        public MsgDataMap LoadFromBinary(byte[] binaryEncoding)
        {
            Decode(binaryEncoding, 0);

            return this;
        }

        /// <summary>
        /// Returns null only for an empty array. Any other input gives a map, which may be empty if
        /// decoding stops early.
        /// </summary>
        public static MsgDataMap CreateFromBinary(byte[] binaryEncoding)
        {
            if (binaryEncoding.Length == 0)
                return null;

            var map = new MsgDataMap();
            map.LoadFromBinary(binaryEncoding);

            return map;
        }

        /// <summary>
        /// Yields boxed KeyValuePair&lt;string, MsgData&gt; entries.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return ItemMap.GetEnumerator();
        }

        /// <summary>
        /// Reads the stored string, using the default's name when the key is missing or not a
        /// scalar, and parses it with case-sensitive Enum.TryParse. Unknown names give
        /// defaultValue.
        /// </summary>
        public T GetEnumValue<T>(string key, T defaultValue) where T : struct, IConvertible
        {
            var rawValue = GetValue(key, defaultValue.ToString());
            return Enum.TryParse(rawValue, out T value) ? value : defaultValue;
        }

        /// <summary>
        /// A missing or non-scalar key reads as the empty string, so it counts as not null.
        /// </summary>
        public bool IsValueNull(string key)
        {
            return GetValue(key, "") == NullIdentifier;
        }

        /// <summary>
        /// Returns defaultValue both for a missing key and for a key holding a non-scalar item, so
        /// the result cannot tell those cases apart.
        /// </summary>
        public string GetString(string key, string defaultValue = "")
        {
            if (!ContainsKey(key))
                return defaultValue;

            var value = GetItem(key);

            if (value.Type != MsgDataType.Scalar)
                return defaultValue;

            var scalarData = (MsgDataScalar)value;

            return scalarData.Data;
        }

        public string GetValue(string key, string defaultValue)
        {
            return GetString(key, defaultValue);
        }

        /// <summary>
        /// Substituting NullIdentifier for a null default lets one comparison turn both a missing
        /// key and a stored marker into null. A non-null default is still returned for a missing
        /// key, but a stored marker always becomes null.
        /// </summary>
        public string GetNullableValue(string key, string defaultValue = null)
        {
            if (defaultValue == null) defaultValue = NullIdentifier;

            var value = GetString(key, defaultValue);
            if (value == NullIdentifier) value = null;

            return value;
        }

        /// <summary>
        /// Returns false and leaves value unchanged for a missing key. Unlike GetString, it throws
        /// MessagingException when the key holds a non-scalar item.
        /// </summary>
        public bool GetValue(string key, ref string value)
        {
            if (!ContainsKey(key))
                return false;

            var item = GetItem(key);
            if (item.Type != MsgDataType.Scalar)
                throw new MessagingException("The key is not associated with a value type.");

            var msgData = (MsgDataScalar)item;
            value = msgData.Data;

            return true;
        }

        /// <summary>
        /// Parses under the current culture. A non-scalar item reads as "" and NullIdentifier does
        /// not parse, so both give defaultValue.
        /// </summary>
        public int GetInt32(string key, int defaultValue = 0)
        {
            if (!ContainsKey(key))
                return defaultValue;
            var numberString = GetString(key);
            return (int.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;

        }

        public int? GetInt32Nullable(string key, int? defaultValue = null)
        {
            if (!ContainsKey(key))
                return defaultValue;

            var numberString = GetString(key);
            // A stored null marker gives null even when a non-null default was passed. Only a
            // missing key or unparseable text gives the default.
            if (numberString == NullIdentifier) return null;

            return (int.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;
        }

        public int GetValue(string key, int defaultValue)
        {
            return GetInt32(key, defaultValue);
        }

        public int? GetValue(string key, int? defaultValue)
        {
            return GetInt32Nullable(key, defaultValue);
        }

        /// <summary>
        /// Returns true for any present key; when the text does not parse, value is set to 0 rather
        /// than left unchanged. The long, decimal, double and bool ref overloads behave the same
        /// way.
        /// </summary>
        public bool GetValue(string key, ref int value)
        {
            if (!ContainsKey(key))
                return false;

            value = GetInt32(key);
            return true;
        }

        public long GetLong(string key, long defaultValue = 0)
        {

            if (!ContainsKey(key))
                return defaultValue;
            var numberString = GetString(key);
            return (long.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;
        }

        public long GetValue(string key, long defaultValue)
        {
            return GetLong(key, defaultValue);
        }
        public bool GetValue(string key, ref long value)
        {
            if (!ContainsKey(key))
                return false;

            value = GetLong(key);
            return true;
        }

        public decimal GetDecimal(string key, decimal defaultValue = 0m)
        {
            if (!ContainsKey(key))
                return defaultValue;
            var numberString = GetString(key);
            return (decimal.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;
        }

        public decimal GetValue(string key, decimal defaultValue = 0)
        {
            return GetDecimal(key, defaultValue);
        }

        /// <summary>
        /// Tests the null marker before the missing-key check, so a stored NullIdentifier gives
        /// null even when a default is supplied.
        /// </summary>
        public decimal? GetValue(string key, decimal? defaultValue = null)
        {
            if (IsValueNull(key)) return null;

            if (!ContainsKey(key))
                return defaultValue;
            var numberString = GetString(key);
            return (decimal.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;
        }

        public bool GetValue(string key, ref decimal value)
        {
            if (!ContainsKey(key))
                return false;

            value = GetDecimal(key, 0.0m);
            return true;
        }

        public double GetDouble(string key, double defaultValue = 0)
        {

            if (!ContainsKey(key))
                return defaultValue;
            var numberString = GetString(key);
            return (double.TryParse(numberString, out var numberValue)) ? numberValue : defaultValue;
        }

        public double GetValue(string key, double defaultValue = 0)
        {
            return GetDouble(key, defaultValue);
        }

        public bool GetValue(string key, ref double value)
        {
            if (!ContainsKey(key))
                return false;

            value = GetDouble(key, 0.0);
            return true;
        }

        /// <summary>
        /// A present value is true when it starts with a lowercase "t" or parses as the integer 1.
        /// So "true" and "1" give true, while "True", "yes" and "0" give false. defaultValue
        /// applies only to a missing key; a present but unrecognised value gives false.
        /// </summary>
        public bool GetBoolean(string key, bool defaultValue = false)
        {
            if (!ContainsKey(key))
                return defaultValue;

            return (GetString(key).Length > 0 && GetString(key).Substring(0, 1) == "t") || (GetInt32(key) == 1);
        }

        public bool GetValue(string key, bool defaultValue)
        {
            return GetBoolean(key, defaultValue);
        }

        public bool GetValue(string key, ref bool value)
        {
            if (!ContainsKey(key))
                return false;

            value = GetBoolean(key);
            return true;
        }

        public DateTime GetDateTime(string key)
        {
            return GetDateTime(key, default(DateTime));
        }

        /// <summary>
        /// Parses with DefaultCulture.Value and no styles. A missing key, a non-scalar item or
        /// unparseable text returns defaultValue.
        /// </summary>
        public DateTime GetDateTime(string key, DateTime defaultValue)
        {
            if (!ContainsKey(key))
                return defaultValue;

            return (DateTime.TryParse(GetString(key), DefaultCulture.Value, DateTimeStyles.None, out var value))
                ? value
                : defaultValue;
        }

        public DateTime GetValue(string key, DateTime defaultValue)
        {
            return GetDateTime(key, defaultValue);
        }

        /// <summary>
        /// A stored null marker does not parse, so here it gives defaultValue rather than null.
        /// </summary>
        public TimeSpan? GetValue(string key, TimeSpan? defaultValue)
        {
            if (!ContainsKey(key))
                return defaultValue;

            return (TimeSpan.TryParse(GetString(key), out var value))
                ? value
                : defaultValue;
        }

        /// <summary>
        /// Unlike the numeric ref readers, this returns false and leaves value unchanged when the
        /// text does not parse.
        /// </summary>
        public bool GetValue(string key, ref DateTime value)
        {
            if (!ContainsKey(key))
                return false;

            var dateString = GetString(key);
            if (DateTime.TryParse(dateString, DefaultCulture.Value, DateTimeStyles.None, out var parsedValue))
            {
                value = parsedValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A null marker or empty text gives null, while text that fails to parse gives
        /// defaultValue.
        /// </summary>
        public DateTime? GetDateTimeNullable(string key, DateTime? defaultValue)
        {
            if (!ContainsKey(key))
                return defaultValue;

            var dateString = GetString(key);
            if (dateString == NullIdentifier || dateString.Length == 0) return null;

            return (DateTime.TryParse(GetString(key), DefaultCulture.Value, DateTimeStyles.None, out var value))
                ? value
                : defaultValue;
        }

        /// <summary>
        /// Every failure, from a missing key to unparseable text, gives null.
        /// </summary>
        public TimeSpan? GetTimeSpanNullable(string key)
        {
            if (!ContainsKey(key))
                return null;

            var dateString = GetString(key);
            if (dateString == NullIdentifier || dateString == null || dateString.Length == 0) return null;

            return (TimeSpan.TryParse(GetString(key), out var value))
                ? value
                : (TimeSpan?)null;
        }

        /// <summary>
        /// Here the null marker and empty text give defaultValue, unlike GetDateTimeNullable, which
        /// returns null for them.
        /// </summary>
        public TimeSpan? GetTimeSpanNullable(string key, TimeSpan? defaultValue)
        {
            if (!ContainsKey(key))
                return defaultValue;

            var dateString = GetString(key);
            if (dateString == NullIdentifier || dateString == null || dateString.Length == 0) return defaultValue;

            return (TimeSpan.TryParse(GetString(key), out var value))
                ? value
                : defaultValue;
        }

        public DateTime? GetValue(string key, DateTime? defaultValue)
        {
            return GetDateTimeNullable(key, defaultValue);
        }

        /// <summary>
        /// Returns null when the key is missing or holds another kind of item. GetBinary, GetMap
        /// and GetStream follow the same pattern.
        /// </summary>
        public MsgDataArray GetArray(string key)
        {
            if (!ContainsKey(key))
                return null;

            var item = GetItem(key);
            if (item.Type != MsgDataType.Array)
                return null;

            return (MsgDataArray)item;
        }

        public MsgDataBinary GetBinary(string key)
        {
            if (!ContainsKey(key))
                return null;

            var item = GetItem(key);
            if (item.Type != MsgDataType.Binary)
                return null;

            return (MsgDataBinary)item;
        }

        public MsgDataMap GetMap(string key)
        {
            if (!ContainsKey(key))
                return null;

            var item = GetItem(key);
            if (item.Type != MsgDataType.Map)
                return null;

            return (MsgDataMap)item;
        }

        public MsgDataStream GetStream(string key)
        {
            if (!ContainsKey(key))
                return null;

            var item = GetItem(key);
            if (item.Type != MsgDataType.Stream)
                return null;

            return (MsgDataStream)item;
        }

        /// <summary>
        /// Passes the stored item to the object's MsgDecode. Returns false without touching the
        /// object when the key is missing.
        /// </summary>
        public bool DecodeObject(string key, IMsgEncodable decodingObject)
        {
            if (!ContainsKey(key))
                return false;

            decodingObject.MsgDecode(GetItem(key));
            return true;
        }

        /// <summary>
        /// A null value is stored as an empty string, because MsgDataScalar replaces null with "".
        /// PutNullableValue keeps null distinguishable.
        /// </summary>
        public void PutValue(string id, string value)
        {
            PutItem(id, new MsgDataScalar(value));
        }

        public void PutNullableValue(string id, string value)
        {
            PutItem(id, new MsgDataScalar(value ?? NullIdentifier));
        }

        /// <summary>
        /// Numbers are written with ToString under the current culture, the same culture the
        /// readers' TryParse calls use.
        /// </summary>
        public void PutValue(string id, int value)
        {
            PutValue(id, value.ToString());
        }

        public void PutValue(string id, int? value)
        {
            PutValue(id, value == null ? NullIdentifier : value.ToString());
        }

        public void PutValue(string id, long value)
        {
            PutValue(id, value.ToString());
        }

        public void PutValue(string id, uint value)
        {
            PutValue(id, value.ToString());
        }

        /// <summary>
        /// Booleans are stored as "1" or "0", which GetBoolean reads back through its integer test.
        /// </summary>
        public void PutValue(string id, bool value)
        {
            PutValue(id, value ? "1" : "0");
        }

        /// <summary>
        /// Dividing by one leaves the numeric value unchanged. It can alter only the decimal scale,
        /// and with it how many trailing zeros ToString prints.
        /// </summary>
        public void PutValue(string id, decimal value)
        {
            var d1 = (value / 1.0000000000000000000000000000m);
            PutValue(id, d1.ToString());
        }

        public void PutValue(string id, decimal? value)
        {
            if (value == null)
            { PutValue(id, NullIdentifier); return; }

            decimal? d1 = value / 1.0000000000000000000000000000m;
            PutValue(id, d1.ToString());
        }

        public void PutValue(string id, double value)
        {
            PutValue(id, value.ToString());
        }

        /// <summary>
        /// No culture is passed, so the current culture's date and time separators replace "/" and
        /// ":" in the pattern. GetDateTime parses with DefaultCulture.Value instead.
        /// </summary>
        public void PutValue(string id, DateTime value)
        {
            PutValue(id, value.ToString("MM/dd/yyyy HH:mm:ss"));
        }

        public void PutValue(string id, DateTime? value)
        {
            PutValue(id, (value == null) ? NullIdentifier : value.Value.ToString("MM/dd/yyyy HH:mm:ss"));
        }

        public void PutValue(string id, TimeSpan? value)
        {
            // "c" is the constant, culture-invariant TimeSpan format; for example, one day, two
            // hours, three minutes and four seconds is written 1.02:03:04.
            PutValue(id, (value == null) ? NullIdentifier : value.Value.ToString("c"));
        }

        /// <summary>
        /// Same effect as the IMsgEncodable overload of PutItem.
        /// </summary>
        public void EncodeObject(string key, IMsgEncodable encodingObject)
        {
            PutItem(key, encodingObject.MsgEncode());
        }
    }
}
