/*
 * Tests ApiEmailer.Send against an HttpListener on the loopback address. SendThroughLocalApi
 * starts the listener, answers one request, and checks the path, Authorization header and query
 * parameters against the expected email. Send temporarily sets the static BaseUrl and ApiToken and
 * restores them afterwards. Because these settings are static, the finally block keeps one test's
 * values from carrying into another.
 */
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class ApiEmailerTests
    {
        private static async Task<GenericResult> Send(int port, string token)
        {
            var original = ApiEmailer.BaseUrl;
            try
            {
                ApiEmailer.BaseUrl = $"http://127.0.0.1:{port}/email";
                ApiEmailer.ApiToken = token;
                // Two recipients, an ampersand in the subject and HTML in the body check that
                // query values are escaped and that addresses are joined with a comma; IsHtml must
                // arrive as 1.
                return await new ApiEmailer().Send(new EmailDefinition { ToAddresses = new[] { "a@x.example", "b@x.example" }, Subject = "Pay & benefits", Body = "<b>Due</b>", IsHtml = true });
            }
            finally
            {
                ApiEmailer.BaseUrl = original;
                ApiEmailer.ApiToken = "";
            }
        }

        // A mail API on 127.0.0.1 that answers "success" only to a well-formed, authorized request.
        private static async Task<GenericResult> SendThroughLocalApi(string token)
        {
            int port = TransactionHandlerTests.FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server task handles exactly one context, so each call must send exactly one
            // request; awaiting the task after Send surfaces any server-side exception.
            var server = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var query = context.Request.QueryString;
                // Authorization must equal auth, a space and the token passed in, so any other
                // token gets the denied answer.
                bool ok = context.Request.Url.AbsolutePath == "/email" && context.Request.Headers["Authorization"] == "auth secret"
                    && query["from"] == "no-reply@mailer.example" && query["to"] == "a@x.example,b@x.example"
                    && query["subject"] == "Pay & benefits" && query["body"] == "<b>Due</b>" && query["isHtml"] == "1";
                var answer = Encoding.UTF8.GetBytes(ok ? "{\"status\":\"success\"}" : "{\"status\":\"denied\"}");
                await context.Response.OutputStream.WriteAsync(answer);
                context.Response.Close();
            });
            var result = await Send(port, token);
            await server;
            return result;
        }

        [Fact]
        public async Task SendPassesTheMailInTheQueryWithTheToken()
        {
            var result = await SendThroughLocalApi("secret");

            Assert.True(result.IsSuccess);
        }

        [Fact]
        public async Task SendReportsTheAnswerWhenTheApiRefuses()
        {
            var result = await SendThroughLocalApi("wrong");

            Assert.False(result.IsSuccess);
            // A refusal leaves exactly one message, which is the raw response body.
            Assert.Equal("{\"status\":\"denied\"}", Assert.Single(result.Messages));
        }

        [Fact]
        public async Task SendReportsAnUnreachableApi()
        {
            // Nothing listens on a freshly found free port, so the request fails and its error
            // text becomes the single message.
            var result = await Send(TransactionHandlerTests.FreePort(), "secret");

            Assert.False(result.IsSuccess);
            Assert.NotEmpty(Assert.Single(result.Messages));
        }
    }
}
