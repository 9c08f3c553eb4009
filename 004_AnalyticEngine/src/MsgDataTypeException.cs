/*
 * Exception reporting that a class's MsgDecode received a MsgData item of the wrong type.
 */
using System;

namespace Analytic.Engine
{
    public class MsgDataTypeException : InvalidOperationException
    {
        public MsgDataTypeException(string className)
            : base(className + ".MsgDecode() encountered incorrect MsgData type")
        {
        }
    }
}
