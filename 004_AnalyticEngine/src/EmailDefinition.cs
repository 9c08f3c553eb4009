/*
 * Carries an email's sender, recipients, subject, body and attachments, and moves it through
 * messages as a single JSON string.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

using Newtonsoft.Json;

namespace Analytic.Engine {

	public class EmailDefinition : IMsgEncodable {
		public string FromName { get; set; } = "";
		public string FromAddress { get; set; } = "";
		public string ReplyToAddress { get; set; } = "";
		public IEnumerable<string> ToAddresses { get; set; } = Array.Empty<string>();
		public IEnumerable<string> CcAddresses { get; set; } = Array.Empty<string>();
		public IEnumerable<string> BccAddresses { get; set; } = Array.Empty<string>();
		public string Subject { get; set; } = "";
		public bool IsHtml { get; set; }
		public string Body { get; set; } = "";
		public IEnumerable<Attachment> Attachments { get; set; } = Array.Empty<Attachment>();

		/// <summary>
		/// Data that isn't a scalar string, or JSON that deserializes to null, is ignored without
		/// an exception and leaves the instance unchanged. Otherwise every property is replaced
		/// from a freshly deserialized copy.
		/// </summary>
		public void MsgDecode(MsgData data) {
			if(!(data is MsgDataScalar str)) {
				return;
			}

			EmailDefinition? email = JsonConvert.DeserializeObject<EmailDefinition>(str.Data);
			if(email == null) {
				return;
			}

			FromName = email.FromName;
			FromAddress = email.FromAddress;
			ReplyToAddress = email.ReplyToAddress;
			ToAddresses = email.ToAddresses;
			CcAddresses = email.CcAddresses;
			BccAddresses = email.BccAddresses;
			Subject = email.Subject;
			IsHtml = email.IsHtml;
			Body = email.Body;
			Attachments = email.Attachments;
		}

		public MsgData MsgEncode() {
			// MsgDecode reads this same JSON back, so both sides must keep the same property
			// names.
			return new MsgDataScalar(JsonConvert.SerializeObject(this)); // Not efficient but handles the quotes in the string.
		}
	}
}
