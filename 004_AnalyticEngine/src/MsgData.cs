using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Analytic.Engine
{
	/// <summary>
	/// The data inner-class for transmitting complex data over a MessageSocket.  The <c>AbstractMsg</c> class
	/// will contain a MsgData object to hold, encode and decode any complex or simple data encapsulated
	/// by the message.
	/// </summary>
	/// <remarks>
	/// This simple message envelope specifies the encoding and type of data being contained in a message.
	/// The encoding is specified in the upper four bits of a byte and the lower four bits are used to identify
	/// what data type is being used.  Data items may be embedded within a msg of a different encoding, and will
	/// be decoded using their own encoding.
	/// <para />
	/// When the messages are encoded, they will be encoded as appropriately typed objects
	/// with the proper header, length, and encoding indicator which allows for Msgs
	/// to be embedded.
	/// </remarks>
	public abstract class MsgData
	{
		// The general format is 4 bytes that specify the length of the data,
		// followed by a byte whose upper four bits hold the encoding
		// (ASCII or Unicode) and whose lower four bits hold the data type,
		// followed by the data itself.

		private MsgDataType _type;
		internal abstract int GetDataEncodeLength();
		public abstract void Encode(byte[] buffer, int offset);
		public abstract void Decode(byte[] buffer, int offset);

		public MsgDataType Type
		{
			get
			{
				return _type;
			}
			protected set
			{
				_type = value;
			}
		}

		public Encoding Encoding
		{
			get
			{
				return _encoding;
			}
			set
			{
				_encoding = value;
			}
		}

		internal System.Text.Encoding _encoding = Encoding.ASCII;
		protected internal static MsgData CreateMsgData(MsgDataType type)
		{
			switch (type)
			{
				case MsgDataType.Scalar:
					return new MsgDataScalar();
				case MsgDataType.Map:
					return new MsgDataMap();
				case MsgDataType.Array:
					return new MsgDataArray();
				case MsgDataType.Binary:
					return new MsgDataBinary();
                case MsgDataType.Stream:
                    return new MsgDataStream();
                default:
					// impossible but let's catch it anyway.
					throw new ArgumentException("MsgDataType not supported");
			}
		}

		public int GetEncodeLength()
		{
			var dataLength = GetDataEncodeLength();
			int lengthFieldLength = sizeof(int);
			int typeLength = 1;
			return lengthFieldLength + typeLength + dataLength;
		}

		/// <summary>
		/// These are protected convenience functions for dealing with Msgs.
		/// </summary>
		///
		//
		// Encodes a given string converting it to binary, placing it at the
		// nth offset of the buffer, followed by a null terminator.
		//
		internal void EncodeString(string str, byte[] buffer, int offset)
		{
			byte[] stringBytes = Encoding.GetBytes(str);
			int terminatorLength = (Encoding is System.Text.UnicodeEncoding) ? 2 : 1;

			stringBytes.CopyTo(buffer, offset);
			for (int i = 0; i < terminatorLength; i++)
				buffer[(stringBytes.Length + offset + i)] = 0;
		}

		//
		// Get the number of bytes take to encode a string
		//
		internal int GetEncodedStringLength(string s)
		{
			return Encoding.GetByteCount(s) + Encoding.GetByteCount('\0'.ToString());
		}

		internal string DecodeString(byte[] buffer, int offset, out int bytesRead)
		{
			string str;
			if (Encoding is System.Text.UnicodeEncoding)
			{
				// find 16-bit null
				int pos = -1;
				for (int i = offset; i < buffer.Length; i += 2)
				{
					if (buffer[i] == 0 && buffer[i + 1] == 0)
					{
						pos = i;
						break;
					}
				}
				str = Encoding.GetString(buffer, offset, pos - offset);
				bytesRead = (str.Length + 1) * 2;	// to account for null
			}
			else
			{
				int pos = -1;
				for (int i = offset; i < buffer.Length; i++)
				{
					if (buffer[i] == 0)
					{
						pos = i;
						break;
					}
				}
				// find 8-bit null
				str = Encoding.GetString(buffer, offset, pos - offset);
				bytesRead = str.Length + 1;	// to account for null
			}

			return str;
		}


		protected internal int WriteItemHeader(byte[] buffer, int offset)
		{
			int start = offset;
			int itemLength = GetDataEncodeLength();
			byte[] lenBytes = BitConverter.GetBytes(itemLength);
			Array.Copy(lenBytes, 0, buffer, offset, sizeof(int));
			offset += sizeof(int);

			int encoding = 0;
            if ((Encoding is System.Text.UnicodeEncoding))
            {
                encoding = 0x10;
            }

            int typeVal = ((byte)Type | encoding);

			buffer[offset] = (byte)typeVal;
			offset += 1;
			return offset - start;
		}

		private const int TypeMask = 0x0F;
		private const int EncodingMask = 0xF0;
		private const int TypeSize = sizeof(byte);
		public const int IntSize = sizeof(int);
		protected const int MinHeaderLength = TypeSize + IntSize;

		protected internal int ReadItemHeader(byte[] buffer, int offset, out int length, out MsgDataType type, out System.Text.Encoding encoding)
		{
			length = BitConverter.ToInt32(buffer, offset);
			offset += sizeof(int);

			byte typebyte = buffer[offset];

			int typeval = (int)typebyte;

			int encodingval = (int)(MsgData.EncodingMask & typebyte);

			switch ((MsgDataEncoding)(byte)encodingval)
			{
				case MsgDataEncoding.ASCII:
					encoding = Encoding.ASCII;
					break;
				case MsgDataEncoding.Unicode:
					encoding = Encoding.Unicode;
					break;
				default:
					// default can arise if the binary encoding of the msg was encoded using a different
					// version of MessagingAPI, with more encodings available than this one.
					encoding = Encoding.ASCII;
					break;
			}
			type = (MsgDataType)((byte)(MsgData.TypeMask & typeval));

			// Account for type size, and int size.
			return 5;
		}

		/// <summary>
		/// This function should not yet be used.
		/// </summary>
		/// <param name="obj">The compared object.</param>
		public virtual bool Equals(MsgData obj)
		{
			// If the objects are not the same, stop processing.
			if (obj.Type != this.Type)
				return false;

			// They are the same, continue to check equality.
			return true;
		}

		public virtual JToken ToJson()
		{
			return new JObject();
		}

		public virtual string ToJsonString()
		{
			return ToJson().ToString();
		}

		public static MsgData CreateFromJson(JToken json)
		{
			if (json is JArray)
			{
				var array = new MsgDataArray();
				array.LoadFromJson(json as JArray);
				return array;
			}

			if (json is JValue)
			{
				var scalar = new MsgDataScalar();
				scalar.LoadFromJson(json as JValue);
				return scalar;
			}
			if (json is JObject)
			{
				var obj = json as JObject;
				string type = (obj["##msgdatatype"]?.Value<string>() ?? "");
				switch (type)
				{
					case "binary":
						{
							var mapObj = new MsgDataBinary();
							mapObj.LoadFromJson(obj);
							return mapObj;
						}
					case "stream":
						{
							MsgDataStream mapObj = new MsgDataStream();
							mapObj.LoadFromJson(obj);
							return mapObj;
						}
					default:
						{
							var mapObj = new MsgDataMap();
							mapObj.LoadFromJson(obj);
							return mapObj;
						}
				}
			}
			throw new ArgumentException("Invalid json encoding");
		}

		public static MsgData CreateFromJsonText(string jsonString)
		{
			var json = JsonConvert.DeserializeObject(jsonString) as JToken;
			if (json == null)
				return null;
			return CreateFromJson(json);
		}
	}
}
