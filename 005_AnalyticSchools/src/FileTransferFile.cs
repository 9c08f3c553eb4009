/*
 * Records one transferred file's name, uploading user, size, and upload and modified dates, and
 * converts them to and from a message map. MsgDecode clears the fields and then reads each one by
 * key.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class FileTransferFile : IMsgEncodable
    {
        public string Filename { get; set; } = "";
        public string UserID { get; set; } = "";
        public int Size { get; set; }
        public DateTime UploadDate { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The constructor doesn't call Clear, so a new instance has default(DateTime) dates rather
        /// than StandardValues.DefaultDate until Clear or MsgDecode runs.
        /// </summary>
        public FileTransferFile()
        {
        }

        public void Clear()
        {
            Filename = "";
            UserID = "";
            Size = 0;
            UploadDate = StandardValues.DefaultDate;
            ModifiedDate = StandardValues.DefaultDate;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Filename", Filename);
            map.PutValue("Size", Size);
            map.PutValue("UserID", UserID);
            map.PutValue("UploadDate", UploadDate);
            map.PutValue("ModifiedDate", ModifiedDate);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;

            if (map == null)
            {
                // A non-map payload throws after Clear, leaving the fields reset.
                throw new MsgDataTypeException(GetType().Name);
            }

            Filename = map.GetValue("Filename", Filename);
            Size = map.GetValue("Size", Size);
            UserID = map.GetValue("UserID", UserID);
            UploadDate = map.GetValue("UploadDate", UploadDate);
            ModifiedDate = map.GetValue("ModifiedDate", ModifiedDate);
        }
    }
}
