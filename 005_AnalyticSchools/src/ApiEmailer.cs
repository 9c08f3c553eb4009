/*
 * Sends one email through an HTTP mail service. Every field of an EmailDefinition is URL-encoded
 * into the query string of a GET request, authorised by a shared static token. The service's reply
 * becomes a GenericResult.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ApiEmailer
    {
        /// <summary>
        /// This is shared by every instance and sent as given after the auth prefix, so it must be
        /// set before Send is called.
        /// </summary>
        public static string ApiToken { get; set; } = "";

        public static string BaseUrl { get; set; } = "https://api.mailer.example/email";

        public async Task<GenericResult> Send(EmailDefinition email)
        {
            // An empty sender is replaced on the caller's object itself, so the change remains
            // after Send returns.
            if (email.FromAddress == "") {
                email.FromAddress = "no-reply@mailer.example";
            }

            try {
                string from = WebUtility.UrlEncode(email.FromAddress);
                string to = WebUtility.UrlEncode(email.ToAddresses.ToString(","));
                string subject = WebUtility.UrlEncode(email.Subject);
                string body = WebUtility.UrlEncode(email.Body);
                string html = email.IsHtml ? "1" : "0";

                string url = BaseUrl + "?from=" + from + "&to=" + to + "&subject=" + subject + "&body=" + body + "&isHtml=" + html;

                using (HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Get, url))
                using (HttpClient client = new HttpClient()) {
                    httpRequest.Headers.Add("Authorization", "auth " + ApiToken);
                    var response = await client.SendAsync(httpRequest);

                    string responseString = await response.Content.ReadAsStringAsync();

                    // Any reply containing the word success counts as sent. Any other reply is
                    // returned as the error text. A thrown exception returns its message instead.
                    if (responseString.Contains("success")) {
                        return new GenericResult(true);
                    }
                    else {
                        return new GenericResult(false, responseString);
                    }
                }
            }
            catch (Exception exc) {
                return new GenericResult(false, exc.Message);
            }
        }
    }
}
