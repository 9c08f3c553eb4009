/*
 * Declares an internal callback that is handed a single AbstractMsg.
 */
namespace Analytic.Engine
{
    internal delegate void ReceivedMsgDelegate(AbstractMsg msg);
}
