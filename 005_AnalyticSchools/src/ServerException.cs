/*
 * An Exception that carries a Caption string beside its message, both given to the constructor.
 */
using System;

namespace Analytic.Schools
{
    public class ServerException : Exception
    {
        public string Caption { get; }

        public ServerException(string message, string caption)
            : base(message)
        {
            Caption = caption;
        }
    }
}
