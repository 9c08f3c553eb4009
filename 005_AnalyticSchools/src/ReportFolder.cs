/*
 * Holds a folder's ID, optional parent ID and name, and maps them to and from a MsgDataMap. On the
 * wire, a folder without a parent has ParentID 0.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ReportFolder : IMsgEncodable, IFolder
    {
        public int ID { get; set; }
        public int? ParentID { get; set; }
        public string Name { get; set; } = "";

        public ReportFolder()
        {
            Clear();
        }

        public void Clear()
        {
            ID = 0;
            ParentID = null;
            Name = "";
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            ID = contents.GetValue("ID", ID);
            Name = contents.GetValue("Name", Name);
            // The fallback of 0 also makes a missing key a root folder; any value of 0 or below,
            // such as -3, gives null, while 7 stays 7.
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
            contents.PutValue("Name", Name);
            contents.PutValue("ParentID", ParentID.GetValueOrDefault());
            return contents;
        }
    }
}
