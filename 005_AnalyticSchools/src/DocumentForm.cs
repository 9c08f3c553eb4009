/*
 * Holds one stored document's metadata (folder, title, owner, timestamp, storage path and size)
 * and converts it to and from a MsgDataMap keyed by the property names. The constructor calls
 * Clear, so a new instance starts with zero numbers, empty strings and StandardValues.DefaultDate
 * rather than DateTime's own default.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentForm : IMsgEncodable
    {
        public int ID { get; set; }
        public int FolderID { get; set; }
        public string Title { get; set; } = "";
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string BucketPath { get; set; } = "";
        public long Size { get; set; }

        public DocumentForm()
        {
            Clear();
        }

        public void Clear()
        {
            ID = 0;
            FolderID = 0;
            Title = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
            BucketPath = "";
            Size = 0;
        }

        /// <summary>
        /// Requires a MsgDataMap and throws MsgDataTypeException for anything else. Each read
        /// passes the property's current value as its default argument.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (!(data is MsgDataMap))
                throw new MsgDataTypeException(GetType().Name);

            ID = contents.GetValue("ID", ID);
            FolderID = contents.GetValue("FolderID", FolderID);
            Title = contents.GetValue("Title", Title);
            UserID = contents.GetValue("UserID", UserID);
            Timestamp = contents.GetValue("Timestamp", Timestamp);
            BucketPath = contents.GetValue("BucketPath", BucketPath);
            Size = contents.GetValue("Size", Size);
        }

        public MsgData MsgEncode()
        {
            // Keys match those read in MsgDecode, so an encoded form decodes back into the same
            // values.
            var contents = new MsgDataMap();
            contents.PutValue("ID", ID);
            contents.PutValue("FolderID", FolderID);
            contents.PutValue("Title", Title);
            contents.PutValue("UserID", UserID);
            contents.PutValue("Timestamp", Timestamp);
            contents.PutValue("BucketPath", BucketPath);
            contents.PutValue("Size", Size);
            return contents;
        }
    }
}
