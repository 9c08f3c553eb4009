using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Analytic.Schools {
    /// <summary>
    /// Import File Data Interface
    /// </summary>
    public class ImportFileData : IMsgEncodable {

        /// <summary>
        /// List of files.
        /// </summary>
        public List<ImportFile> Files { get; set; } = new List<ImportFile>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportFileData() {

        }

        /// <summary>
        /// Create an ImportFileData object from a Zip File byte array
        /// </summary>
        /// <param name="zipFile"></param>
        public static ImportFileData CreateFromZip(byte[] zipFile) {
            var byteArrays = ZipUtilities.UnzipToByteArrays(zipFile); // A tuple of (name, bytes).
            ImportFileData data = new ImportFileData();
            foreach (var (filename, fileBytes) in byteArrays) {
                data.AddFile(fileBytes, filename, filename);
            }
            return data;
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear() {
            Files.Clear();
        }

        /// <summary>
        /// MsgEncode
        /// </summary>
        public MsgData MsgEncode() {

            MsgDataMap map = new MsgDataMap();
            MsgDataArray array = new MsgDataArray();

            foreach (ImportFile item in Files) {
                MsgDataMap fileMap = new MsgDataMap();
                fileMap.PutValue("Filename", item.Filename);
                fileMap.PutItem("BinaryData", new MsgDataBinary(item.FileBytes));
                array.AddItem(fileMap);
            }
            map.PutItem("FileArray", array);
            return map;



        }

        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data) {
            Clear();
            if (!(data is MsgDataMap map)) {
                throw new MsgDataTypeException(this.GetType().Name);
            }

            MsgDataArray array = map.GetArray("FileArray");
            if (array != null) {
                foreach (MsgDataMap item in array.Cast<MsgDataMap>()) {
                    ImportFile file = new ImportFile();
                    file.Filename = item.GetValue("Filename", "");
                    var binary = item.GetBinary("BinaryData");
                    file.FileBytes = (binary == null) ? Array.Empty<byte>() : binary.Data;

                    Files.Add(file);
                }
            }

        }


        /// <summary>
        /// Add file to collection with given ID
        /// </summary>
        /// <param name="bytes">File bytes</param>
        /// <param name="ID">File ID</param>
        /// <param name="filename">File name</param>
        public void AddFile(byte[] bytes, string ID, string filename = "") {
            var file = new ImportFile() {
                Filename = filename,
                FileBytes = bytes
            };

            Files.Add(file);
        }


        /// <summary>
        /// Add file to collection with given ID
        /// </summary>
        /// <param name="path">File path to read</param>
        /// <param name="ID">File ID</param>
        public bool AddFile(string path, string ID) {
            if (!File.Exists(path)) return false;
            this.AddFile(File.ReadAllBytes(path), ID, Path.GetFileName(path));
            return true;
        }

    }
}
