using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Analytic.Engine
{
    public static class StringEncryption
    {
        public static string EncryptionIV { get; set; } = "";

        public static string PassPhrase { get; set; } = "";

        private const int keysize = 256;

        public static string Encrypt(string plainText) => Encrypt(plainText, PassPhrase);

        public static string Decrypt(string cipherText) => Decrypt(cipherText, PassPhrase);

        public static string Encrypt(string plainText, string passPhrase)
        {
            if (EncryptionIV == null || EncryptionIV.Length != 16)
            {
                throw new InvalidOperationException("StringEncryption must have initialized with an EncryptionIV");
            }

            // 1. To ensure every possible platform can interpret these strings, convert
            // the input password, IV and plaintext strings into bytes arrays
            // NOTE: The IV must be 16 characters, or UTF8-encoded as 16 bytes.
            byte[] initVectorBytes = Encoding.UTF8.GetBytes(EncryptionIV);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // 2. For encryption we need to generate a key from passPhrase.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            byte[] keyBytes = password.GetBytes(keysize / 8);

            // 3. We use the AES algorithm to perform encryption
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;

            ICryptoTransform Encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            // 4. Before we perform encryption we need a storage area for the encrypted data to reside.
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            cryptoStream.FlushFinalBlock();

            // 5. Extract the encrypted bytes from the memory stream
            byte[] cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();

            // 6. Convert the encrypted byte array to a base 64 encoded 
            // string so that it remains usable as we move it around
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            if (EncryptionIV == null || EncryptionIV.Length != 16)
            {
                throw new InvalidOperationException("StringEncryption must have initialized with an EncryptionIV");
            }

            // 1. To ensure every possible platform can interpret these strings, convert
            // the input password, IV and encoded-ciphertext strings into bytes arrays
            byte[] initVectorBytes = Encoding.UTF8.GetBytes(EncryptionIV);
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // 2. For decryption we need to generate a key from passPhrase, using the 
            // same algorithm as in the encryption step.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            byte[] keyBytes = password.GetBytes(keysize / 8);

            // 3. We use the AES algorithm again in its various forms
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;

            ICryptoTransform Decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // 4. Before we perform decryption we need a storage area for the encrypted data to reside.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // 5. Extract the decrypted bytes from the memory stream
            int decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
            memoryStream.Close();
            cryptoStream.Close();

            // 6. Convert the plaintext to a string and return it
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }
    }
}
