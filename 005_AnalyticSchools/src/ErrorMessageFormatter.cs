/*
 * Marks a Msg as an error by setting its Error flag. It also stores an ErrorData map holding the
 * message, an optional caption and a close-application flag, and reads the message back.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class ErrorMessageFormatter
    {
        public static void FormatErrorMsg(Msg msg, string errorMessage, string caption = "", bool closeApp = false) {
            msg.Flags |= MsgFlags.Error;

            MsgDataMap errorData = new MsgDataMap();
            errorData.PutValue("Message", errorMessage);

            if (caption != "") {
                errorData.PutValue("Caption", caption);
            }
            if (closeApp) {
                errorData.PutValue("CloseApp", true);
            }

            msg.MessageData.PutItem("ErrorData", errorData);
        }

        public static bool IsErrorMessage(Msg msg) {
            return (msg.Flags & MsgFlags.Error) != 0;
        }

        public static string GetErrorMessage(Msg msg) {
            // Gives empty text when the flag is unset, and null when GetMap yields no ErrorData
            // map.
            return IsErrorMessage(msg) ? msg.MessageData.GetMap("ErrorData")?.GetValue("Message", "") : "";
        }

        /// <summary>
        /// Returns false with empty outputs unless the flag is set and an ErrorData map exists.
        /// CloseApp is not read here.
        /// </summary>
        public static bool GetErrorMessage(Msg msg, out string message, out string caption) {
            message = "";
            caption = "";

            if ((msg.Flags & MsgFlags.Error) == 0) {
                return false;
            }

            if (!msg.MessageData.ContainsKey("ErrorData")) {
                return false;
            }
            MsgDataMap data = msg.MessageData.GetMap("ErrorData");
            if (data == null) {
                return false;
            }

            message = data.GetValue("Message", "");
            caption = data.GetValue("Caption", "");
            return true;
        }
    }
}
