/*
 * Event data for socket failures: an error code and a message, set once by the constructor and
 * exposed through read-only properties.
 */
using System;

namespace Analytic.Engine {
    public class SocketErrorEventArgs : EventArgs {
        private int _errorCode;
        private string _errorMessage;

        public int ErrorCode {
            get { return _errorCode; }
        }

        public string ErrorMessage {
            get { return _errorMessage; }
        }

        public SocketErrorEventArgs(int errorCode, string errorMessage) {
            _errorCode = errorCode;
            _errorMessage = errorMessage;
        }
    }
}
