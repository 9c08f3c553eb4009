/*
 * Declares a pool that hands out ClientConnection instances, takes them back on release, and can
 * send a message itself.
 */
using System.Threading.Tasks;

namespace Analytic.Engine
{
    public interface IConnectionPool
    {
        Task<ClientConnection> GetAvailableConnection();
        void ReleaseConnection(ClientConnection connection);
        Task<Msg> Send(Msg msg);
    }
}
