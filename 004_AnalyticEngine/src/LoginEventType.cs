namespace Analytic.Engine
{
    public enum LoginEventType : int
    {
        /// <summary>
        /// Fired when an attempt to connect the socket is about to be made
        /// </summary>
        BeginConnection,

        /// <summary>
        /// Fired after the login message has been sent to the server socket
        /// </summary>
        LoginSent,

        /// <summary>
        /// Fired after the primary client socket is connected to the server socket
        /// </summary>
        MainSocketLoggedIn
    }
}
