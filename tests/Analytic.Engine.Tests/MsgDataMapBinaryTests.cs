/*
 * Checks that a MsgDataMap holding a scalar, a nested map, an array and a byte blob comes back
 * intact through ToBinary and CreateFromBinary, and how CreateFromBinary handles short or empty
 * buffers. CreateSample builds the shared sample, and it places the same nested map instance both
 * under a key and inside the array.
 */
using Analytic.Engine;
using Xunit;

namespace Analytic.Engine.Tests
{
    public class MsgDataMapBinaryTests
    {
        private static MsgDataMap CreateSample()
        {
            var nested = new MsgDataMap();
            nested.PutValue("Name", "inner");
            var array = new MsgDataArray();
            array.AddItem(new MsgDataScalar("one"));
            array.AddItem(nested);
            var map = new MsgDataMap();
            map.PutValue("Scalar", "value");
            map.PutItem("Nested", nested);
            map.PutItem("Array", array);
            map.PutItem("Binary", new MsgDataBinary(new byte[] { 1, 2, 3, 250 }));
            return map;
        }

        [Fact]
        public void BinaryRoundTripKeepsEveryItem()
        {
            var map = CreateSample();

            var decoded = MsgDataMap.CreateFromBinary(map.ToBinary());

            Assert.True(map.Equals(decoded));
            Assert.Equal("value", decoded.GetString("Scalar"));
            Assert.Equal("inner", decoded.GetMap("Nested").GetString("Name"));
            Assert.Equal(2, decoded.GetArray("Array").Count);
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, decoded.GetBinary("Binary").Data);
        }

        [Fact]
        public void TruncatedBufferDecodesToEmptyMap()
        {
            var bytes = CreateSample().ToBinary();

            // Cutting the buffer in half decodes to an empty map rather than throwing, while a
            // zero-length buffer gives null, so callers must handle both outcomes.
            var decoded = MsgDataMap.CreateFromBinary(bytes[..(bytes.Length / 2)]);

            Assert.Empty(decoded.Keys);
            Assert.Null(MsgDataMap.CreateFromBinary(new byte[0]));
        }
    }
}
