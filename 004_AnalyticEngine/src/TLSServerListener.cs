/*
 * Defines the handler signature taking a sender object and SSLServerListenerResults arguments.
 */
namespace Analytic.Engine
{
    public delegate void SSLServerListenerConnectDelegate(object sender, SSLServerListenerResults args);
}
