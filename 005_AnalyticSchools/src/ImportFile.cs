using System;
using System.IO;
using System.IO.Compression;

namespace Analytic.Schools {
    /// <summary>
    /// Import File Interface
    /// </summary>
    public class ImportFile {

        /// <summary>
        /// Filename
        /// </summary>
        public string Filename { get; set; } = "";

        /// <summary>
        /// File Bytes
        /// </summary>
        public byte[] FileBytes { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportFile() {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileBytes"></param>
        public ImportFile(byte[] fileBytes) {
            FileBytes = fileBytes;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="fileBytes"></param>
        public ImportFile(string filename, byte[] fileBytes) {
            Filename = filename;
            FileBytes = fileBytes;
        }



    }
}
