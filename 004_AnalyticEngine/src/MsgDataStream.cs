/*
 * Stores a growable byte sequence in 1024-byte blocks and tracks its logical length separately, so
 * appending never copies earlier data. PutDataBlock writes or overwrites bytes at any position up
 * to the current end. GetDataBlock copies a range back out across block boundaries, and
 * GetNullTerminatedData locates a string's end. Each of these first checks that the block count
 * matches the length. The binary form is the item header, a 4-byte length and the raw bytes; the
 * JSON form carries the bytes as base64.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Analytic.Engine
{
    public class MsgDataStream : MsgData
    {
        private const int BlockSize = 1024;
        /// <summary>
        /// Count of meaningful bytes; the last block may have unused space after them.
        /// </summary>
        private int _streamLength;
        public int Length => _streamLength;

        /// <summary>
        /// Holds byte[] blocks of exactly BlockSize bytes each, in stream order.
        /// </summary>
        private readonly ArrayList _dataBlockArray = new ArrayList();

        public MsgDataStream()
        {
            Type = MsgDataType.Stream;
        }

        public void Clear()
        {
            _dataBlockArray.Clear();
            _streamLength = 0;
        }

        /// <summary>
        /// Compares lengths first, then the full byte contents copied out of both streams.
        /// </summary>
        public override bool Equals(MsgData obj)
        {
            if (obj.Type != Type || !(obj is MsgDataStream))
                return false;

            var cls = (MsgDataStream)obj;

            if (Length != cls.Length) return false;

            var data = GetDataBlock(0, Length);
            var clsData = cls.GetDataBlock(0, cls.Length);

            return data.SequenceEqual(clsData);
        }

        /// <summary>
        /// 4 bytes for the length prefix plus the stored bytes; block padding is not encoded.
        /// </summary>
        internal override int GetDataEncodeLength()
        {
            return 4 + _streamLength;
        }

        public override void Encode(byte[] buffer, int offset)
        {
            var numCharsWritten = WriteItemHeader(buffer, offset);
            offset += numCharsWritten;

            // This is where the length indicator would go in streams.
            var numOfCharsBytes = BitConverter.GetBytes(_streamLength);
            Array.Copy(numOfCharsBytes, 0, buffer, offset, 4);
            offset += 4;

            var dataBlock = GetDataBlock(0, _streamLength);
            Array.Copy(dataBlock, 0, buffer, offset, dataBlock.Length);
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

            // The data length comes from the 4-byte prefix after the header, not from the header's
            // dataLength.
            var dataBytesRemaining = BitConverter.ToInt32(buffer, offset);
            offset += 4;

            PutDataBlock(0, buffer, offset, dataBytesRemaining);
        }

        /// <summary>
        /// The block count must equal the length rounded up to whole blocks. So 1024 bytes need 1
        /// block, and 1025 need 2, because (1025 - 1) / 1024 = 1 is the last block index. An empty
        /// stream must have no blocks, and any mismatch throws MessagingException.
        /// </summary>
        private void VerifyDataConsistency()
        {
            var okay = ((_streamLength == 0) && (_dataBlockArray.Count == 0));
            if (!okay)
            {
                if (_streamLength == 0 || (_streamLength - 1) / BlockSize != _dataBlockArray.Count - 1)
                    throw new MessagingException("The data length does not correspond to the number of message blocks allocated.");
            }
        }

        public void PutDataBlock(byte[] dataBytes)
        {
            PutDataBlock(dataBytes, 0, dataBytes.Length);
        }

        public void PutDataBlock(byte[] dataBytes, int offset, int length)
        {
            PutDataBlock(_streamLength, dataBytes, offset, length);
        }

        /// <summary>
        /// Overwrites existing bytes and adds zero-filled blocks when the write runs past the last
        /// one. Since startPos may not exceed the current length, no gap can form, and the length
        /// grows only when the write ends beyond it. Example: with 1000 bytes stored, writing 100
        /// bytes at 1000 puts 24 bytes in block 0 and 76 in a new block 1, giving length 1100.
        /// </summary>
        public void PutDataBlock(int startPos, byte[] dataBytes, int offset, int length)
        {
            VerifyDataConsistency();

            if (startPos < 0 || startPos > _streamLength || dataBytes.Length - offset < length)
            {
                throw new ArgumentException("The arguments to PutDataBlock() were invalid.");
            }

            byte[] block;
            // -1 means no block exists yet, so the first write into an empty stream always
            // allocates.
            var lastBlock = (_streamLength == 0) ? -1 : (_streamLength - 1) / BlockSize;
            var nextDataBlock = startPos / BlockSize;
            var nextDataPos = startPos % BlockSize;

            var currentPos = 0;
            while (currentPos < length)
            {
                if (nextDataBlock > lastBlock)
                {
                    block = new byte[BlockSize];
                    _dataBlockArray.Add(block);
                }
                else block = (byte[])_dataBlockArray[nextDataBlock];

                var dataBytesToCopy = Math.Min(length - currentPos, BlockSize - nextDataPos);

                Array.Copy(dataBytes, offset + currentPos, block, nextDataPos, dataBytesToCopy);

                currentPos += dataBytesToCopy;
                nextDataBlock++;
                // Only the first block touched can start partway; every later block is filled from
                // position 0.
                nextDataPos = 0;
            }

            if (startPos + length > _streamLength)
                _streamLength = startPos + length;
        }

        /// <summary>
        /// Copies a range into a new array, walking blocks the same way PutDataBlock does. Length 0
        /// returns an empty array, and a range past the end throws ArgumentException.
        /// </summary>
        public byte[] GetDataBlock(int startPos, int length)
        {
            VerifyDataConsistency();

            if (length < 0 || startPos < 0 || startPos + length > _streamLength)
            {
                throw new ArgumentException("The arguments to GetDataBlock() were invalid.");
            }

            var nextBlock = startPos / BlockSize;
            var nextPos = startPos % BlockSize;

            var currentPos = 0;
            var dataBlock = new byte[length];
            while (currentPos < length)
            {
                var block = (byte[])_dataBlockArray[nextBlock];
                var dataBytesToCopy = Math.Min(length - currentPos, BlockSize - nextPos);

                Array.Copy(block, nextPos, dataBlock, currentPos, dataBytesToCopy);

                currentPos += dataBytesToCopy;
                nextBlock++;
                nextPos = 0;
            }

            return dataBlock;
        }

        public override JToken ToJson()
        {
            // Only the stored bytes are serialized, not the unused tail of the last block.
            var byteArray = GetDataBlock(0, _streamLength);
            var encodedString = Convert.ToBase64String(byteArray);

            var json = new JObject
            {
                ["##msgdatatype"] = "stream",
                ["binary"] = encodedString
            };
            return json;
        }

        /// <summary>
        /// With no "binary" property the stream is left empty; otherwise the base64 text is decoded
        /// and appended to the cleared stream.
        /// </summary>
        public void LoadFromJson(JObject jObj)
        {
            Clear();

            var array = jObj["binary"];
            if (array == null)
                return;

            var decodedData = Convert.FromBase64String(array.Value<string>());
            PutDataBlock(decodedData);
        }

        /// <summary>
        /// Returns the bytes from startPos through the terminator inclusive, so callers must drop
        /// the terminator themselves. Throws when startPos is outside the data or no terminator
        /// follows.
        /// </summary>
        public byte[] GetNullTerminatedData(int startPos)
        {
            VerifyDataConsistency();

            if (startPos < 0 || startPos >= _streamLength)
            {
                throw new ArgumentException("the arguments to GetTerminatedData() were invalid.");
            }

            // If this a Unicode stream, differentiate between a normal 0
            // encoded in Unicode and the end-string terminator of 0x00 0x00,
            // which would be the terminator
            if (Encoding is System.Text.UnicodeEncoding)
            {
                var lastIndex = 0;
                var requiredTerminatorFound = false;

                // Steps two bytes at a time from startPos, so only a zero pair aligned to startPos
                // counts. Example: bytes 41 00 00 00 read from 0 do not match at 0, match at 2,
                // and return 4 bytes.
                for (var index = startPos; index < _streamLength;)
                {
                    // A single trailing byte cannot hold a two-byte terminator.
                    if (index + 1 >= _streamLength) break;

                    if (GetSingleByte(index) == 0 && GetSingleByte(index + 1) == 0)
                    {
                        requiredTerminatorFound = true;
                        lastIndex = index;
                        break;
                    } else
                        index += 2;
                }

                if (!requiredTerminatorFound)
                    throw new MessagingException("Terminator was not found in the stream data.");

                var byteCount = lastIndex + 2 - startPos;

                var rawData = GetDataBlock(startPos, byteCount);
                return rawData;
            }

            // For other encodings, find the first 0, and use that
            // as the end of string.

            var i = startPos;
            for (; i < _streamLength; i++)
            {
                if (GetSingleByte(i) == 0)
                    break;
            }

            if (i == _streamLength)
                throw new MessagingException("Terminator was not found in the stream data.");

            // Includes the zero byte: for "hi" followed by 0, read from 0, i is 2 and 3 bytes are
            // returned.
            var byteCount2 = i + 1 - startPos;

            var rawData2 = GetDataBlock(startPos, byteCount2);
            return rawData2;
        }

        /// <summary>
        /// Does no bounds check; every caller keeps position below _streamLength.
        /// </summary>
        private byte GetSingleByte(int position)
        {
            var blockPos = position / BlockSize;
            var byteIndex = position % BlockSize;

            var dataBlock = (byte[])_dataBlockArray[blockPos];
            return dataBlock[byteIndex];
        }
    }
}
