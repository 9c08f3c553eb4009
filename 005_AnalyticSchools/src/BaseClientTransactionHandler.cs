/*
 * Base of the client-side transaction handlers: connects through the client connection, sends one
 * request per call with its route written by MsgHeader and the caller's values put into the map,
 * and turns a reply flagged as an error into a ServerException.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Analytic.Engine;
using Microsoft.Extensions.Logging;

namespace Analytic.Schools
{
    public abstract class BaseClientTransactionHandler
    {
        protected IClientConnection Connection { get; }

        private ILogger? Logger { get; }

        protected BaseClientTransactionHandler(IClientConnection connection)
        {
            Connection = connection;
        }

        protected BaseClientTransactionHandler(IClientConnection connection, ILoggerFactory loggerFactory)
            : this(connection)
        {
            Logger = loggerFactory.CreateLogger(GetType());
        }

        public Task<ConnectionResult> Initialize()
        {
            return Connection.Connect();
        }

        protected async Task<Msg> Send(MsgSys sys, MsgRS rs, MsgTrans trans, Dictionary<string, object>? data)
        {
            Msg msg = new Msg();
            if (data != null)
            {
                msg.MessageData.PutItems(data);
            }
            MsgHeader.WriteMsgHeader(msg, sys, rs, trans);

            Logger?.LogDebug("Sending {Msg}", msg);
            Msg reply = await Connection.Send(msg);

            if (SpecialMessage.IsSpecialMessage(reply, SpecialMessageType.ErrorMessage))
            {
                ErrorMessageFormatter.GetErrorMessage(reply, out string message, out string caption);
                Logger?.LogWarning("The server refused {Msg}: {Message}", msg, message);
                throw new ServerException(message, caption);
            }

            return reply;
        }
    }
}
