/*
 * Exception naming a required key that a MsgDataMap lacks; derives from InvalidOperationException.
 */
using System;

namespace Analytic.Engine
{
    public class MsgDataMapKeyException : InvalidOperationException
    {
        public MsgDataMapKeyException(string key)
            : base($"Expected key \"{key}\" was not found in MsgDataMap")
        {
        }
    }
}
