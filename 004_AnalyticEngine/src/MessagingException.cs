/*
 * Exception carrying only a message string, which it passes to Exception.
 */
using System;

namespace Analytic.Engine
{
    public class MessagingException : Exception
    {
        public MessagingException(string message)
            : base(message)
        {
        }
    }
}
