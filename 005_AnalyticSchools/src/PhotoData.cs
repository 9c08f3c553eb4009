/*
 * Carries an image and its thumbnail as raw byte arrays, together with an ID, a user ID and a
 * timestamp, and moves them through MsgDataMap messages as two binary items. The copy constructor
 * gives a copy whose arrays are independent of the source. IsEqual compares all five fields, with
 * the byte arrays compared by content. When encoding, a null array is sent as a
 * default-constructed MsgDataBinary. When decoding, both a null and a zero-length array come back
 * as null.
 */
using System;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class PhotoData : IMsgEncodable
    {
        //------------------
        public int ID { get; set; }
        public byte[] ImageBytes { get; set; }
        public byte[] ThumbnailBytes { get; set; }
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; }

        //------------------
        public PhotoData()
        {
            Clear();
        }

        /// <summary>
        /// Allocates new arrays and copies the bytes with Array.Copy, so changing one instance's
        /// bytes does not affect the other; null arrays stay null. A null photoData throws at the
        /// first field access.
        /// </summary>
        public PhotoData(PhotoData photoData)
        {
            Clear();
            ID = photoData.ID;
            UserID = photoData.UserID;
            Timestamp = photoData.Timestamp;
            if (photoData.ImageBytes == null)
                ImageBytes = null;
            else
            {
                ImageBytes = new byte[photoData.ImageBytes.Length];
                Array.Copy(photoData.ImageBytes, ImageBytes, photoData.ImageBytes.Length);
            }
            if (photoData.ThumbnailBytes == null)
                ThumbnailBytes = null;
            else
            {
                ThumbnailBytes = new byte[photoData.ThumbnailBytes.Length];
                Array.Copy(photoData.ThumbnailBytes, ThumbnailBytes, photoData.ThumbnailBytes.Length);
            }
        }

        /// <summary>
        /// Returns false for null or for a non-PhotoData. Each byte array matches only if both
        /// sides are null, or both are non-null with equal content under SequenceEqual. For
        /// example, a null thumbnail against a zero-length one is unequal. This does not override
        /// Equals or GetHashCode.
        /// </summary>
        public bool IsEqual(object obj)
        {
            PhotoData blob = obj as PhotoData;
            if (blob == null)
                return false;

            bool thumbNailEquals = ((blob.ThumbnailBytes == null && ThumbnailBytes == null)
                || (blob.ThumbnailBytes != null && ThumbnailBytes != null && blob.ThumbnailBytes.SequenceEqual(ThumbnailBytes)));
            bool imageEquals = ((blob.ImageBytes == null && ImageBytes == null)
                || (blob.ImageBytes != null && ImageBytes != null && blob.ImageBytes.SequenceEqual(ImageBytes)));
            return ((blob.ID == ID) && thumbNailEquals && imageEquals && (blob.UserID == UserID) && (blob.Timestamp == Timestamp));
        }

        /// <summary>
        /// Timestamp resets to StandardValues.DefaultDate rather than DateTime's default. Both
        /// constructors run this method.
        /// </summary>
        public void Clear()
        {
            ID = 0;
            ImageBytes = null;
            ThumbnailBytes = null;
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            MsgDataMap mapData = data as MsgDataMap ?? throw new MsgDataTypeException(GetType().Name);
            ID = mapData.GetValue("ID", ID);
            UserID = mapData.GetValue("UserID", UserID);
            Timestamp = mapData.GetValue("Timestamp", Timestamp);
            // When GetBinary returns null, a new MsgDataBinary stands in so the Data checks below
            // still run. A non-empty Data array is assigned directly, with no copy made here.
            MsgDataBinary bin = mapData.GetBinary("ImageBinary") ?? new MsgDataBinary();
            if (bin.Data == null || (bin.Data.Length == 0))
                ImageBytes = null;
            else
                ImageBytes = bin.Data;
            MsgDataBinary thumbnailBin = mapData.GetBinary("ThumbnailBinary") ?? new MsgDataBinary();
            if (thumbnailBin.Data == null || (thumbnailBin.Data.Length == 0))
                ThumbnailBytes = null;
            else
                ThumbnailBytes = thumbnailBin.Data;
        }

        public MsgData MsgEncode()
        {
            MsgDataMap mapData = new MsgDataMap();
            mapData.PutValue("ID", ID);
            mapData.PutValue("UserID", UserID);
            mapData.PutValue("Timestamp", Timestamp);
            MsgDataBinary bin = (ImageBytes == null) ? new MsgDataBinary() : new MsgDataBinary(ImageBytes);
            mapData.PutItem("ImageBinary", bin);
            MsgDataBinary thumbnailBin = (ThumbnailBytes == null) ? new MsgDataBinary() : new MsgDataBinary(ThumbnailBytes);
            mapData.PutItem("ThumbnailBinary", thumbnailBin);
            return mapData;
        }
    }
}
