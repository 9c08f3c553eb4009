/*
 * Tests zipping, the encrypted cache file and string encryption against real files in a temporary
 * folder. xUnit makes a new instance for each test, so each test gets its own folder, which
 * Dispose deletes with all its contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Analytic.Engine;
using Xunit;

namespace Analytic.Engine.Tests
{
    public sealed class FileAndCryptoTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("engine-tests").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void ZipRoundTripsSingleFilesAndByteArrays()
        {
            var path = Path.Combine(_dir, "report.txt");
            File.WriteAllText(path, "payroll report");
            var names = new[] { "a.bin", "b.txt" };
            var arrays = new[] { new byte[] { 1, 2, 3 }, Encoding.UTF8.GetBytes("second") };

            var single = ZipUtilities.UnzipSingleFile(ZipUtilities.ZipSingleFile(path));
            var many = ZipUtilities.UnzipToByteArrays(ZipUtilities.ZipByteArrays(arrays, names)).ToList();

            Assert.Equal("payroll report", Encoding.UTF8.GetString(single));
            Assert.Equal(names, many.Select(x => x.Item1));
            Assert.Equal(arrays, many.Select(x => x.Item2));
            // A two-entry archive makes UnzipSingleFile throw InvalidOperationException. A name
            // count that does not match the array count makes ZipByteArrays throw
            // ArgumentException.
            Assert.Throws<InvalidOperationException>(() => ZipUtilities.UnzipSingleFile(ZipUtilities.ZipByteArrays(arrays, names)));
            Assert.Throws<ArgumentException>(() => ZipUtilities.ZipByteArrays(arrays, new[] { "only.bin" }));
        }

        [Fact]
        public void CacheFileIsWrittenEncryptedAndReadBack()
        {
            var path = Path.Combine(_dir, "cache.dat");
            const string text = "log line one\nlog line two";
            var cache = new CacheFile(path);
            using (var writer = new StreamWriter(cache.Open(false)))
                writer.Write(text);
            cache.Close();

            // The plain text must not appear in the file's bytes, which shows that the cache is
            // stored encrypted.
            Assert.DoesNotContain("log line", Encoding.UTF8.GetString(File.ReadAllBytes(path)));
            using (var reader = new StreamReader(cache.Open(true)))
                Assert.Equal(text, reader.ReadToEnd());
            // Assert.Throws requires exactly Exception. The cache is still open here, so a second
            // Open is refused.
            Assert.Throws<Exception>(() => cache.Open(true));
            cache.Close();
            Assert.Throws<Exception>(() => new CacheFile(Path.Combine(_dir, "missing.dat")).Open(true));
        }

        [Fact]
        public void StringEncryptionRoundTripsWithIvAndThrowsWithout()
        {
            // Twenty repeats give a text many cipher blocks long.
            var text = string.Concat(Enumerable.Repeat("Employee salary 45,000.00; ", 20));
            StringEncryption.PassPhrase = "phrase";
            // PassPhrase and EncryptionIV are static, so these settings are shared with any other
            // code in the same process. With an empty IV, both directions throw.
            StringEncryption.EncryptionIV = "";
            Assert.Throws<InvalidOperationException>(() => StringEncryption.Encrypt(text));
            Assert.Throws<InvalidOperationException>(() => StringEncryption.Decrypt("AAAA"));

            StringEncryption.EncryptionIV = "0123456789abcdef";
            var cipher = StringEncryption.Encrypt(text);

            Assert.NotEqual(text, cipher);
            Assert.Equal(text, StringEncryption.Decrypt(cipher));
        }
    }
}
