/*
 * Describes one folder in a document-form folder tree and converts it to and from a MsgDataMap. A
 * folder with no ParentID is a root. On the wire a missing parent is carried as 0, and decoding
 * turns any ID of 0 or below back into null, so null survives a round trip.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentFormFolder : IMsgEncodable, IFolder
    {
        public int ID { get; set; }
        public string Client { get; set; } = "";
        public string EntityType { get; set; } = "";
        public string Name { get; set; } = "";
        public int? ParentID { get; set; }

        /// <summary>
        /// When a DocumentFormFolder does not have a parent it is a top level (ROOT) folder.
        /// </summary>
        public bool IsTopLevelFolder => !ParentID.HasValue;

        public DocumentFormFolder()
        {
            Clear();
        }

        public override string ToString()
        {
            return $"{ID} - {Name}, Parent: {ParentID}";
        }

        public void Clear()
        {
            ID = 0;
            Client = "";
            EntityType = "";
            Name = "";
            ParentID = null;
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            ID = contents.GetValue("ID", ID);
            Client = contents.GetValue("Client", Client);
            // EntityType travels under the key Subsystem, here and in MsgEncode, so the two must
            // change together.
            EntityType = contents.GetValue("Subsystem", EntityType);
            Name = contents.GetValue("Name", Name);
            // Reading with a default of 0 and mapping values at or below 0 to null means ParentID
            // 7 decodes as 7, while 0, -1 or an absent key all yield a root folder.
            var parentID = contents.GetValue("ParentID", 0);
            if (parentID <= 0)
                ParentID = null;
            else
                ParentID = parentID;
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("ID", ID);
            contents.PutValue("Client", Client);
            contents.PutValue("Subsystem", EntityType);
            contents.PutValue("Name", Name);
            contents.PutValue("ParentID", ParentID.GetValueOrDefault());
            return contents;
        }
    }
}
