/*
 * Describes one folder in the PDF-generator folder tree and converts it to and from a MsgDataMap;
 * a folder without ParentID is a root.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class PdfGeneratorFolder : IMsgEncodable, IFolder
    {
        public int ID { get; set; }
        public int? ParentID { get; set; }
        public string Name { get; set; } = "";

        /// <summary>
        /// When a PdfGeneratorFolder does not have a parent it is a top level (ROOT) folder.
        /// </summary>
        public bool IsTopLevelFolder => !ParentID.HasValue;

        public PdfGeneratorFolder()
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
            Name = "";
            ParentID = null;
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            // The folder ID travels under the key FolderID, not ID, here and in MsgEncode.
            ID = contents.GetValue("FolderID", ID);
            Name = contents.GetValue("Name", Name);
            // A ParentID of 0 or below, or an absent key, becomes null, and MsgEncode writes null
            // as 0. A root folder therefore round-trips as a root, while ParentID 5 stays 5.
            var parentID = contents.GetValue("ParentID", 0);
            if (parentID <= 0)
                ParentID = null;
            else
                ParentID = parentID;
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("FolderID", ID);
            contents.PutValue("Name", Name);
            contents.PutValue("ParentID", ParentID.GetValueOrDefault());
            return contents;
        }
    }
}
