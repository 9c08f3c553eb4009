/*
 * Declares the event handler signatures for status login, disconnect, error and socket events,
 * plus an authentication callback that returns whether a login string is accepted and passes an
 * error message out through its out parameter.
 */
namespace Analytic.Engine
{
    public delegate void StatusLoggedInEventHandler(object sender, StatusLoggedInEventArgs e);
    public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);
    public delegate void ErrorMessageEventHandler(object sender, ErrorMessageEventArgs e);
    public delegate void SSLServerListenerErrorEventHandler(object sender, SSLServerListenerErrorEventArgs args);
    public delegate void SocketErrorEventHandler(object sender, SocketErrorEventArgs e);
    public delegate bool AuthenticationCallback(string loginString, out string errorMessage);
}
