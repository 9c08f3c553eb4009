using System;
using System.Text;

namespace Analytic.Engine
{
    public class MsgDataStreamReader
    {
        private readonly MsgDataStream _stream;
        private int _dataBufferIndex;

        public MsgDataStreamReader(MsgDataStream stream)
        {
            _stream = stream;
        }

        public string ReadString()
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Determine the length of the string and allocate a buffer.
            var nextStringData = _stream.GetNullTerminatedData(_dataBufferIndex);

            // Transfer the data from the data stream into the string.
            var strData = _stream.Encoding.GetString(nextStringData);
            strData = strData.Substring(0, strData.Length - 1);
            _dataBufferIndex += nextStringData.Length;

            return strData;
        }

        public int ReadInt32()
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Read the bytes from the data stream and convert to int.
            var nextInt32Data = _stream.GetDataBlock(_dataBufferIndex, 4);
            var intData = BitConverter.ToInt32(nextInt32Data, 0);
            _dataBufferIndex += nextInt32Data.Length;

            return intData;
        }

        public bool ReadBoolean()
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Read the bytes from the data stream and convert to bool.
            var nextInt32Data = _stream.GetDataBlock(_dataBufferIndex, 1);
            var intData = BitConverter.ToBoolean(nextInt32Data, 0);
            _dataBufferIndex += nextInt32Data.Length;

            return intData;
        }

        public double ReadDouble()
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Read the bytes from the data stream and convert to double.
            var nextInt32Data = _stream.GetDataBlock(_dataBufferIndex, 8);
            var intData = BitConverter.ToDouble(nextInt32Data, 0);
            _dataBufferIndex += nextInt32Data.Length;

            return intData;
        }

        public DateTime ReadDateTime()
        {
            var stringVal = this.ReadString();
            return stringVal.ToDateTime();
        }

        public byte[] ReadByteArray()
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Get the length and data
            var bCount = this.ReadInt32();
            // Get the data block from the stream.
            var data = _stream.GetDataBlock(_dataBufferIndex, bCount);
            _dataBufferIndex += bCount;

            return data;
        }
    }
}
