/*
 * Tests the document types: settings read back from JSON either generically or through the typed
 * class for a DocumentType, assignment settings that drop unknown stipend types, import files
 * unpacked from a zip, saved emails carried in binary and as a JSON body, and web identifiers
 * sealed with StringEncryption. Most cases encode, pass through Wire or JSON and compare fields.
 * The identifier test changes static encryption settings and resets them in finally, so later
 * tests start with empty settings.
 */
using System;
using System.IO;
using System.Linq;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void DocumentSettingsAreReadFromJson()
        {
            var contracts = new ContractsDocumentSettings { Year = 2025, Title = "Contract", DocumentFormID = 7 };
            // The JSON from the Contracts subclass is read two ways: FromJson gives the common
            // DocumentSettings, while CreateSettings gives a ContractsDocumentSettings that also
            // keeps Year.
            var json = contracts.MsgEncode().ToJsonString();

            var common = DocumentSettings.FromJson(json);
            var typed = DocumentSettings.CreateSettings(DocumentType.Contracts);
            typed.MsgDecode(MsgData.CreateFromJsonText(json));

            Assert.Equal(("Contract", 7), (common.Title, common.DocumentFormID));
            // No participants were added, yet the decoded settings hold one whose second
            // notification is a pending-expiration reminder with parameter 2.
            var notifications = Assert.Single(common.Participants).Notifications;
            Assert.Equal((DocumentNotificationTrigger.ReminderPendingExpiration, "2"), (notifications[1].Trigger, notifications[1].Parameter));
            Assert.Equal(2025, Assert.IsType<ContractsDocumentSettings>(typed).Year);
            Assert.True(contracts.MsgEncode().Equals(typed.MsgEncode()));
            // Plain DocumentSettings has no form ID, empty text yields no participants, and a JSON
            // array in place of an object throws MsgDataTypeException.
            Assert.Null(DocumentSettings.FromJson(new DocumentSettings().MsgEncode().ToJsonString()).DocumentFormID);
            Assert.Empty(DocumentSettings.FromJson("").Participants);
            Assert.Throws<MsgDataTypeException>(() => DocumentSettings.FromJson("[1]"));
        }

        [Fact]
        public void AssignmentSettingsKeepKnownStipendTypesOnly()
        {
            var settings = new AssignmentsDocumentSettings { Year = 2024, ShowSteps = false, ShowHourlyBaseSalary = true, StipendTypes = { ExtraPayType.Stipend, ExtraPayType.Degree } };
            var map = (MsgDataMap)settings.MsgEncode();
            // The encoded stipend array is replaced by one that includes an unknown Bonus entry,
            // to check that decoding keeps only the recognised names, in order.
            map.PutItem("StipendTypeArray", new[] { "Stipend", "Bonus", "Degree" }.MsgEncode());

            var decoded = Wire.Send<AssignmentsDocumentSettings>(map);

            Assert.Equal((2024, false, true), (decoded.Year, decoded.ShowSteps, decoded.ShowHourlyBaseSalary));
            Assert.Equal(new[] { ExtraPayType.Stipend, ExtraPayType.Degree }, decoded.StipendTypes);
            // The decoded assignment settings hold a single Employee participant, although none
            // was added.
            Assert.Equal(DocumentParticipantType.Employee, decoded.Participants.Single().Type);
        }

        [Fact]
        public void ImportFilesComeFromAZipAndTravelAsBinary()
        {
            // A zero-length entry checks that empty files survive; names and bytes come back in
            // zip order.
            var zip = ZipUtilities.ZipByteArrays(new[] { new byte[] { 1, 2, 3 }, new byte[0] }, new[] { "staff.csv", "empty.txt" });

            var data = Wire.Send(ImportFileData.CreateFromZip(zip));

            Assert.Equal(new[] { "staff.csv", "empty.txt" }, data.Files.Select(f => f.Filename));
            Assert.Equal(new byte[] { 1, 2, 3 }, data.Files[0].FileBytes);
            Assert.Empty(data.Files[1].FileBytes);
            // Bytes that are not a zip throw InvalidDataException or a subtype of it.
            Assert.ThrowsAny<InvalidDataException>(() => ImportFileData.CreateFromZip(new byte[] { 1, 2, 3, 4 }).Files.Count);
        }

        [Fact]
        public void SavedEmailBodyTravelsAsBinaryAndAsJson()
        {
            var email = new SavedEmail { ID = 4, Title = "Welcome", Subject = "Hello", BodyText = "<p>Hi</p>", Encoding = EmailEncoding.Html, ReplyToAddress = "hr@district.example", ManagersOnly = true, CurrentEmployeeOnly = false, ReportID = 12 };

            // Title and ID are checked only on the binary copy, while both copies must agree on
            // the remaining fields.
            var decoded = Wire.Send(email);
            var fromJson = new SavedEmail();
            fromJson.DeserializeBody(email.SerializeBody());

            foreach (var copy in new[] { decoded, fromJson })
            {
                Assert.Equal(("Hello", "<p>Hi</p>", EmailEncoding.Html, "hr@district.example"), (copy.Subject, copy.BodyText, copy.Encoding, copy.ReplyToAddress));
                Assert.Equal((true, false, 12), (copy.ManagersOnly, copy.CurrentEmployeeOnly, copy.ReportID));
            }
            Assert.Equal(("Welcome", 4), (decoded.Title, decoded.ID));
            Assert.Throws<MsgDataTypeException>(() => fromJson.DeserializeBody("[]"));
            // Decoding an array into an existing email does not throw; it resets Subject to empty
            // and Encoding to Markup.
            decoded.MsgDecode(new MsgDataArray());
            Assert.Equal(("", EmailEncoding.Markup), (decoded.Subject, decoded.Encoding));
        }

        [Fact]
        public void WebIdentifierRoundTripsOnlyWithTheSamePassPhrase()
        {
            var identifier = new DocumentWebIdentifier { Client = "District", EmpID = 42, DocumentID = 9, Subsystem = "HR", IsDirectSign = false };
            try
            {
                // With both an IV and a pass phrase set, the identifier encrypts to a token that
                // decrypts back to the same fields.
                StringEncryption.EncryptionIV = "0123456789abcdef";
                StringEncryption.PassPhrase = "first phrase";
                var token = DocumentWebIdentifierEncryption.EncryptIdentifier(identifier);

                var decoded = DocumentWebIdentifierEncryption.DecryptIdentifier(token);

                Assert.Equal(("District", 42, 9, "HR", false), (decoded.Client, decoded.EmpID, decoded.DocumentID, decoded.Subsystem, decoded.IsDirectSign));
                // Failures return null rather than throwing: text that is not base64, a different
                // pass phrase on decrypt, and an empty IV on encrypt.
                Assert.Null(DocumentWebIdentifierEncryption.DecryptIdentifier("not base64!"));
                StringEncryption.PassPhrase = "other phrase";
                Assert.Null(DocumentWebIdentifierEncryption.DecryptIdentifier(token));
                StringEncryption.EncryptionIV = "";
                Assert.Null(DocumentWebIdentifierEncryption.EncryptIdentifier(identifier));
            }
            finally
            {
                StringEncryption.EncryptionIV = "";
                StringEncryption.PassPhrase = "";
            }
        }
    }
}
