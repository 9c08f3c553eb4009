/*
 * Holds a background image's ID and raw bytes, resets them to empty, and converts to and from a
 * MsgDataMap keyed by property name.
 */
using System.Drawing.Imaging;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// 图片背景
    /// </summary>
    public class ImageBackground : IMsgEncodable
    {
        public int ID { get; set; }

        public byte[] ImageBinary { get; set; }


        public ImageBackground()
        {
            // Starting from Clear means a new instance has an empty byte array, not null.
            Clear();
        }

        public void Clear()
        {
            ID = 0;
            ImageBinary = new byte[0];
        }

        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap map))
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            ID = map.GetValue(nameof(ID), ID);
            // A missing or null binary entry becomes an empty array.
            ImageBinary = map.GetBinary(nameof(ImageBinary))?.Data ?? new byte[0];
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue(nameof(ID), ID);
            map.PutItem(nameof(ImageBinary), new MsgDataBinary(ImageBinary));
            return map;
        }
    }
}
