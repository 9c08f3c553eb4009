using System;

namespace Analytic.Engine
{
    public class MsgDataStreamWriter
    {
        private readonly MsgDataStream _stream;

        // -------------------------------------------------------------------------------
        // MsgDataStreamWriter.MsgDataStreamWriter (constructor)
        // -------------------------------------------------------------------------------
        public MsgDataStreamWriter(MsgDataStream stream)
        {
            _stream = stream;
        }

        public void Write(string value)
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Allocate a data array, fill it with the string data (which will
            // contain a null terminator), and put it into the block buffer.
            var numOfCharBytes = _stream.GetEncodedStringLength(value);
            var charBytes = new byte[numOfCharBytes];
            _stream.EncodeString(value, charBytes, 0);
            _stream.PutDataBlock(charBytes);
        }

        public void Write(int value)
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Convert the integer into bytes and place them
            // in the data block buffer.
            var intBytes = BitConverter.GetBytes(value);
            _stream.PutDataBlock(intBytes);
        }

        public void Write(bool value)
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");
            // Convert the boolean into bytes and place them
            // in the data block buffer.
            var intBytes = BitConverter.GetBytes(value);
            _stream.PutDataBlock(intBytes);
        }

        public void Write(double value)
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // Convert the double into bytes and place them
            // in the data block buffer.
            var intBytes = BitConverter.GetBytes(value);
            _stream.PutDataBlock(intBytes);
        }

        public void Write(DateTime value)
        {
            Write(value.ToString("MM/dd/yyyy HH:mm:ss", DefaultCulture.Value));
        }

        public void Write(byte[] byteData)
        {
            if (_stream == null)
                throw new InvalidNullStateException("_stream");

            // write the length and then the bytes.
            Write(byteData.Length);
            _stream.PutDataBlock(byteData, 0, byteData.Length);
        }
    }
}
