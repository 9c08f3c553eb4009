/*
 * Exercises message helpers on Msg objects. It writes a header, carries the message data through a
 * binary round trip and reads it back. It also covers error and wait messages, the error formatter
 * and the login string builder. Each test builds fresh messages, so none share state.
 */
using System;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class MessageTests
    {
        [Fact]
        public void HeaderWrittenOnAMessageIsFoundAfterTransport()
        {
            var msg = new Msg();
            MsgHeader.WriteMsgHeader(msg, new MsgHeader(MsgSys.System, MsgRS.Permissions, MsgTrans.GetID, "HR"));
            var received = new Msg();
            // Moving only MessageData through binary into a new Msg shows that the header is
            // stored in the message data.
            received.MessageData.LoadFromBinary(msg.MessageData.ToBinary());

            Assert.True(MsgHeader.HasHeader(received, MsgSys.System, MsgRS.Permissions, MsgTrans.GetID));
            // Matching needs all three parts; the same system and record set with a different
            // transaction does not match.
            Assert.False(MsgHeader.HasHeader(received, new MsgHeader(MsgSys.System, MsgRS.Permissions, MsgTrans.Status)));
            // Writing a header also stores a readable description of its three parts under the
            // description key.
            Assert.Equal("System, Permissions, GetID", received.MessageData.GetString(Msg.MsgDescriptionKey));
            // The subsystem ID comparison ignores case, and the array overload matches if any
            // listed ID equals the stored one.
            Assert.True(MsgHeader.HasSubsystemID(received, "hr"));
            Assert.True(MsgHeader.HasSubsystemID(received, new[] { "PAY", "HR" }));
            Assert.False(MsgHeader.HasSubsystemID(new Msg(), "HR"));
            // A Msg with no header reads back as Null, Null, NoOp.
            Assert.Equal("Null, Null, NoOp", new MsgHeader(new Msg()).ToString());
        }

        [Fact]
        public void SpecialMessagesAreRecognisedByHeaderOrErrorFlag()
        {
            var wait = new Msg();
            // A wait message is recognised by the System/System/Status header; the error message
            // by what CreateErrorMessage writes.
            MsgHeader.WriteMsgHeader(wait, MsgSys.System, MsgRS.System, MsgTrans.Status);
            var error = new Msg();
            SpecialMessage.CreateErrorMessage(error, "Locked out");

            Assert.True(SpecialMessage.IsSpecialMessage(wait, SpecialMessageType.WaitMessage));
            Assert.True(SpecialMessage.IsSpecialMessage(error, SpecialMessageType.ErrorMessage));
            Assert.False(SpecialMessage.IsSpecialMessage(new Msg()));
            Assert.Equal("Locked out", SpecialMessage.GetErrorMessage(error));
            Assert.Null(SpecialMessage.GetErrorMessage(wait));
            // Reading wait data throws until a status value exists, and asking for a different
            // special type throws even after that.
            Assert.Throws<Exception>(() => SpecialMessage.GetSpecialMessageData(wait, SpecialMessageType.WaitMessage));
            wait.MessageData.PutValue("status", "50%");
            Assert.Equal("50%", ((MsgDataScalar)SpecialMessage.GetSpecialMessageData(wait, SpecialMessageType.WaitMessage)).Data);
            Assert.Throws<Exception>(() => SpecialMessage.GetSpecialMessageData(wait, SpecialMessageType.TimeoutMessage));
        }

        [Fact]
        public void ErrorMessageFormatterFlagsTheMessageAndReadsBackTextAndCaption()
        {
            var msg = new Msg { Flags = MsgFlags.Reply };
            // FormatErrorMsg adds the Error flag without clearing Reply and stores the text,
            // caption and close flag in an ErrorData map.
            ErrorMessageFormatter.FormatErrorMsg(msg, "No access", "Login", closeApp: true);

            Assert.Equal(MsgFlags.Reply | MsgFlags.Error, msg.Flags);
            Assert.True(ErrorMessageFormatter.GetErrorMessage(msg, out var message, out var caption));
            Assert.Equal(("No access", "Login", "No access"), (message, caption, ErrorMessageFormatter.GetErrorMessage(msg)));
            Assert.True(msg.MessageData.GetMap("ErrorData").GetBoolean("CloseApp"));
            // Without error data the string overload returns empty, and the out overload returns
            // false even when the Error flag is set.
            Assert.Equal("", ErrorMessageFormatter.GetErrorMessage(new Msg()));
            Assert.False(ErrorMessageFormatter.GetErrorMessage(new Msg { Flags = MsgFlags.Error }, out message, out caption));
        }

        [Fact]
        public void LoginStringListsEveryField()
        {
            // Fields are joined by semicolons in argument order; the first six values are quoted,
            // while AppType, Year and SessionID appear unquoted.
            var login = LoginString.Create("ana", "ABC123", "District", "Main", "4.2", "00-11", 3, "2025", "S1");

            Assert.Equal("UserID='ana';Password='ABC123';Client='District';Clone='Main';Version='4.2';MAC='00-11';AppType=3;Year=2025;SessionID=S1", login);
        }
    }
}
