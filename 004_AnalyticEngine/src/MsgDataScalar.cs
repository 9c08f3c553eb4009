/*
 * Holds a single string, the leaf type in which MsgDataMap stores numbers, dates, booleans and
 * null markers. The string is kept non-null: the setter, the string constructor, Clear and the
 * encoding paths all fall back to "". Encode writes the item header followed by the encoded
 * string. Decode reads the header and then the string.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Analytic.Engine
{
    public class MsgDataScalar : MsgData
    {
        private string _data = "";

        public string Data
        {
            get => _data;
            set
            {
                _data = value;
                if (_data == null)
                    _data = "";
            }
        }

        public MsgDataScalar()
        {
            Type = MsgDataType.Scalar;
        }

        public override string ToString()
        {
            return Data;
        }

        // -------------------------------------------------------------------------------
        // MsgDataScalar.MsgDataScalar (constructor)
        // -------------------------------------------------------------------------------
        public MsgDataScalar(string data) : this()
        {
            _data = data;
            if (_data == null)
                _data = "";
        }

        public void Clear()
        {
            _data = "";
        }

        public override bool Equals(MsgData obj)
        {
            if (obj.Type != Type || !(obj is MsgDataScalar))
                return false;

            var cls = (MsgDataScalar)obj;
            // The comparison is ordinal and case-sensitive, so "1" and "01" are different.
            return (cls.Data == Data);
        }

        internal override int GetDataEncodeLength()
        {
            if (_data == null)
                _data = "";
            return GetEncodedStringLength(_data);
        }

        public override void Encode(byte[] buffer, int offset)
        {
            var bytesWritten = WriteItemHeader(buffer, offset);
            offset += bytesWritten;

            if (_data == null)
                _data = "";
            EncodeString(_data, buffer, offset);
        }

        public override void Decode(byte[] buffer, int offset)
        {
            Clear();

            int bytesRead, dataLength;
            MsgDataType msgDataType;
            System.Text.Encoding encoding;

            bytesRead = ReadItemHeader(buffer, offset, out dataLength, out msgDataType, out encoding);
            Encoding = encoding;
            offset += bytesRead;

            // The length read from the header is not used here; DecodeString alone determines the
            // text.
            _data = DecodeString(buffer, offset, out _);
        }

        public override JToken ToJson()
        {
            return new JValue(Data);
        }

        public void LoadFromJson(JValue jValue)
        {
            // Converts the token to text, and a JSON null becomes "".
            Data = jValue.Value<string>() ?? "";
        }
    }
}
