/*
 * Copies an encodable object by encoding it to MsgData and decoding that into a new instance.
 */
namespace Analytic.Engine
{
    public static class MsgEncodableClone
    {
        public static T Clone<T>(this T source) where T : IMsgEncodable, new()
        {
            var result = new T();
            result.MsgDecode(source.MsgEncode());
            return result;
        }
    }
}
