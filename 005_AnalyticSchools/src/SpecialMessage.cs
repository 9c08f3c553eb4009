/*
 * Recognizes and builds the framework's special messages: status, error, permission, shutdown,
 * file-check and progress. Most kinds are recognized by a System header through
 * MsgHeader.HasHeader, while errors are recognized by the Error bit in Flags. Status and progress
 * payloads are read from the "status" and "progress" data items. Error text lives in a "Message"
 * entry of an "ErrorData" map, which CreateErrorMessage writes and GetErrorMessage reads.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Kinds tested by IsSpecialMessage. Adding a kind needs a case there and a term in the
    /// any-kind overload.
    /// </summary>
    public enum SpecialMessageType
    {
        WaitMessage,
        ErrorMessage,
        PermissionMessage,
        TimeoutMessage,
        ClientFileVerificationMessage,
        Progress
    }

    public static class SpecialMessage
    {
        public static bool IsSpecialMessage( Msg message, SpecialMessageType specialMessageType )
        {
            switch( specialMessageType )
            {
                case SpecialMessageType.WaitMessage:
                    // HasHeader ignores the subsystem ID, so any message carrying this header
                    // counts, whatever its subsystem.
                    return MsgHeader.HasHeader( message, MsgSys.System, MsgRS.System, MsgTrans.Status );
                case SpecialMessageType.ErrorMessage:
                    return ( message.Flags & MsgFlags.Error ) != 0; // means that it was flagged as an error
                case SpecialMessageType.PermissionMessage:
                    return MsgHeader.HasHeader( message, MsgSys.System, MsgRS.Permissions, MsgTrans.GetID );
                case SpecialMessageType.TimeoutMessage:
                    return MsgHeader.HasHeader( message, MsgSys.System, MsgRS.System, MsgTrans.Shutdown );
                case SpecialMessageType.ClientFileVerificationMessage:
                    return MsgHeader.HasHeader( message, MsgSys.System, MsgRS.System, MsgTrans.CheckMD5 );
                case SpecialMessageType.Progress:
                    return MsgHeader.HasHeader( message, MsgSys.System, MsgRS.System, MsgTrans.Progress );
                default:
                    return false;
            }
        }

        /// <summary>
        /// True if the message matches any of the six kinds. Each header check rebuilds a MsgHeader
        /// from the message, and the error check alone looks at Flags.
        /// </summary>
        public static bool IsSpecialMessage( Msg message )
        {
            return ( IsSpecialMessage( message, SpecialMessageType.WaitMessage )
                     || IsSpecialMessage( message, SpecialMessageType.ErrorMessage )
                     || IsSpecialMessage( message, SpecialMessageType.PermissionMessage )
                     || IsSpecialMessage( message, SpecialMessageType.TimeoutMessage )
                     || IsSpecialMessage( message, SpecialMessageType.ClientFileVerificationMessage )
                     || IsSpecialMessage( message, SpecialMessageType.Progress ) );
        }

        /// <summary>
        /// Only WaitMessage and Progress carry a payload here. Any other kind throws, as does a
        /// message missing its item. The header is not checked against the requested kind.
        /// </summary>
        public static MsgData GetSpecialMessageData( Msg message, SpecialMessageType specialMessageType )
        {
            switch( specialMessageType )
            {
                case SpecialMessageType.WaitMessage:
                    if( !message.MessageData.ContainsKey( "status" ) )
                    {
                        throw new Exception( "The status message contained invalid data." );
                    }
                    return message.MessageData.GetItem( "status" );
                case SpecialMessageType.Progress:
                    if( !message.MessageData.ContainsKey( "progress" ) )
                    {
                        throw new Exception( "The progress message contained invalid data." );
                    }
                    return message.MessageData.GetItem( "progress" );
                default:
                    throw new Exception( "The associated message is not a special message type." );
            }
        }

        public static string GetErrorMessage( Msg msg )
        {
            // Returns null when GetMap gives no map or the map lacks a "Message" entry, so callers
            // can tell missing text apart from stored text.
            MsgDataMap dataMap = msg.MessageData.GetMap( "ErrorData" );
            if( dataMap != null )
            {
                if( !dataMap.ContainsKey( "Message" ) )
                {
                    return null;
                }
                return dataMap.GetValue( "Message", "" );
            }
            return null;
        }

        public static void CreateErrorMessage( Msg msg, string message )
        {
            // Assignment, rather than OR, leaves Error as the only flag on the message, and Error
            // is the bit IsSpecialMessage tests.
            msg.Flags = MsgFlags.Error;
            MsgDataMap dataMap = new MsgDataMap();
            dataMap.PutValue( "Message", message );
            // Uses the same "ErrorData" and "Message" keys that GetErrorMessage reads.
            msg.MessageData.PutItem( "ErrorData", dataMap );
        }
    }
}
