/*
 * Lets a type turn itself into MsgData and fill itself back in from MsgData.
 */
namespace Analytic.Engine
{
    public interface IMsgEncodable
    {
        MsgData MsgEncode();
        void MsgDecode(MsgData data);
    }
}
