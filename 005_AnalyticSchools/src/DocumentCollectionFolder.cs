/*
 * A folder in a tree of document collection folders, holding an ID, client, document type, name
 * and optional parent. The ID travels under the key "FolderID", and a null ParentID is encoded as
 * 0. Decoding turns any parent value of 0 or less back into null, so a root folder round-trips as
 * null and negative values are treated the same way. DocumentType parsing ignores case and keeps
 * None when the text is unrecognised.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class DocumentCollectionFolder : IMsgEncodable, IFolder
    {
        public int ID { get; set; }
        public string Client { get; set; } = "";
        public DocumentType DocumentType { get; set; }
        public string Name { get; set; } = "";
        public int? ParentID { get; set; } 

        public DocumentCollectionFolder() { Clear(); }
        public override string ToString()
        {
            // For example, ID 7, Name "Forms" and no parent give "7 - Forms, Parent: ".
            return String.Format("{0} - {1}, Parent: {2}", ID, Name, ParentID?.ToString() ?? "");
        }
        public void Clear()
        {
            ID = 0;
            Client = "";
            DocumentType = DocumentType.None;
            Name = "";
            ParentID = null;
        }
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            ID = dataMap.GetValue("FolderID", ID);
            Client = dataMap.GetValue("Client", Client);
            // The fallback is the current type's name, "None" after Clear, so a missing key parses
            // back to None.
            string dtText = dataMap.GetValue("DocumentType", DocumentType.ToString());
            if (Enum.TryParse<DocumentType>(dtText, true, out DocumentType dt))
            {
                DocumentType = dt;
            }
            Name = dataMap.GetValue("Name", Name);
            // A missing key reads as 0, which becomes a null parent.
            int pID = dataMap.GetValue("ParentID", 0);
            if (pID <= 0) ParentID = null;
            else ParentID = pID;
        }

        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("FolderID", ID);
            data.PutValue("Client", Client);
            data.PutValue("DocumentType", DocumentType.ToString());
            data.PutValue("Name", Name);
            data.PutValue("ParentID", ParentID ?? 0);
            return data;
        }
    }
}
