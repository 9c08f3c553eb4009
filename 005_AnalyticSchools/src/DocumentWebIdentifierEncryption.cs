/*
 * Converts a DocumentWebIdentifier to and from an opaque string. Its five fields go into a map,
 * and the map's JSON is encrypted with StringEncryption. The encrypted text's ASCII bytes are then
 * Base64-encoded, and decryption runs these steps backwards. Failures come back as return values
 * and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class DocumentWebIdentifierEncryption
    {
        /// <summary>
        /// Returns null for bad Base64, failed decryption or JSON that is not a map. Keys missing
        /// from the map take defaults, and IsDirectSign defaults to true.
        /// </summary>
        public static DocumentWebIdentifier DecryptIdentifier(string encryptedIdentifier)
        {
            try {
                byte[] bytes = Convert.FromBase64String(encryptedIdentifier);
                string text = Encoding.ASCII.GetString(bytes);

                string json = StringEncryption.Decrypt(text);

                MsgData msgData = MsgData.CreateFromJsonText(json);

                if (!(msgData is MsgDataMap map)) {
                    return null;
                }

                DocumentWebIdentifier identifier = new DocumentWebIdentifier();
                identifier.Client = map.GetValue("Client", "");
                identifier.EmpID = map.GetValue("EmpID", 0);
                identifier.Subsystem = map.GetValue("Subsystem", "");
                identifier.DocumentID = map.GetValue("DocumentID", 0);
                identifier.IsDirectSign = map.GetValue("IsDirectSign", true);
                return identifier;
            }
            catch (CryptographicException) {
                return null;
            }
            catch (Exception exc) {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return null;
            }
        }

        /// <summary>
        /// A cryptographic failure yields an empty string and any other exception yields null, so
        /// callers must check for both.
        /// </summary>
        public static string EncryptIdentifier(DocumentWebIdentifier identifier)
        {
            try {
                MsgDataMap map = new MsgDataMap(new Dictionary<string, object>
                {
                    { "Client", identifier.Client },
                    { "EmpID", identifier.EmpID },
                    { "DocumentID", identifier.DocumentID },
                    { "Subsystem", identifier.Subsystem },
                    { "IsDirectSign", identifier.IsDirectSign }
                });
                string json = map.ToJsonString();

                string encryptedData = StringEncryption.Encrypt(json);

                byte[] bytes = Encoding.ASCII.GetBytes(encryptedData);
                return Convert.ToBase64String(bytes);
            }
            catch (CryptographicException) {
                return "";
            }
            catch (Exception exc) {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return null;
            }
        }
    }
}
