/*
 * Hooks for handling a Msg on send, which returns a bool, and on receive.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public interface IMsgProcessor
    {
        bool ProcessSend(Msg msg, object[] args);
        void ProcessReceive( Msg msg );
    }
}
