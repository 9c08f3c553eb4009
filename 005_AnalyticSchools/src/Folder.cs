using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// A collection of budget years
    /// </summary>
    public class Folder : IMsgEncodable
    {
        public int Id { get; set; }
        public string Name { get; set; } = "";
        public int? ParentId { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Folder()
        {
            Clear();
        }

        /// <summary>
        /// Clear the folder properties
        /// </summary>
        public void Clear()
        {
            Id = 0;
            Name = "";
            ParentId = 0;
        }

        /// <summary>
        /// Encode into MsgData for transmission
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Id", Id);
            map.PutValue("Name", Name);
            map.PutValue("ParentId", ParentId);

            return map;
        }

        /// <summary>
        /// Decode data message
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Id = map.GetValue("Id", Id);
            Name = map.GetValue("Name", Name);
            ParentId = map.GetValue("ParentId", ParentId);
        }
    }
}
