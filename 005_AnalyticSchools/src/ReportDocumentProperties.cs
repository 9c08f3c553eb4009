/*
 * Holds a saved report's ID, folder ID, title, lock and public flags, optional timestamp and user
 * ID, and maps them to and from a MsgDataMap under keys named like the properties. Clear, which
 * the constructor also runs, sets zeros, empty strings, false and a null timestamp.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ReportDocumentProperties : IMsgEncodable
    {
        public int ID { get; set; }
        public int FolderID { get; set; }
        public string Title { get; set; } = "";
        public bool IsLocked { get; set; }
        public bool IsPublic { get; set; }
        public DateTime? Timestamp { get; set; }
        public string UserID { get; set; } = "";

        public ReportDocumentProperties()
        {
            Clear();
        }

        public void Clear()
        {
            ID = 0;
            FolderID = 0;
            Title = "";
            IsLocked = false;
            IsPublic = false;
            Timestamp = null;
            UserID = "";
        }

        public void MsgDecode(MsgData data)
        {
            // Null or a non-map throws MsgDataTypeException naming the runtime type.
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            // Nothing is reset first, so each fallback is the property's present value, and
            // decoding into a used object keeps whatever the map omits.
            ID = contents.GetValue("ID", ID);
            FolderID = contents.GetValue("FolderID", FolderID);
            Title = contents.GetValue("Title", Title);
            IsLocked = contents.GetValue("IsLocked", IsLocked);
            IsPublic = contents.GetValue("IsPublic", IsPublic);
            Timestamp = contents.GetValue("Timestamp", Timestamp);
            UserID = contents.GetValue("UserID", UserID);
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("ID", ID);
            contents.PutValue("FolderID", FolderID);
            contents.PutValue("Title", Title);
            contents.PutValue("IsLocked", IsLocked);
            contents.PutValue("IsPublic", IsPublic);
            contents.PutValue("Timestamp", Timestamp);
            contents.PutValue("UserID", UserID);
            return contents;
        }
    }
}
