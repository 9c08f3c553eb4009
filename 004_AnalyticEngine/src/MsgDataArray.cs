using System;
using System.Collections;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Analytic.Engine
{
	/// <summary>
	/// The data inner-class for transmitting an array of MsgData items over a MessageSocket.
	/// </summary>
	/// <remarks>
	/// In addition to the MsgDataArray object the API also features the following
	/// Inner data types for messaging as well:
	/// <para/>
	/// MsgDataMap - behaves much like a std::map or a Hashtable( Map ).
	/// MsgDataScalar - wraps a scalar value.
	/// MsgDataBinary - wraps raw binary data.
	/// MsgDataStream - wraps a stream.
	/// </remarks>
	public class MsgDataArray : MsgData, IEnumerable<MsgData>
	{
		private readonly List<MsgData> _array = new List<MsgData>();

		public MsgDataArray()
		{
			this.Type = MsgDataType.Array;
		}

		/// <summary>
		/// Converts any array of <c>MsgData</c> objects as well as objects
		/// that define MsgEncode to MsgData and places them into a MsgDataArray
		///  for transmission.
		/// </summary>
		public static MsgDataArray CreateFromObjects<T>(IEnumerable<T> objects)
		{
			var array = new MsgDataArray();
			foreach (var item in objects)
			{
				var msgItem = item as MsgData;
				if (msgItem != null)
				{
					array.AddItem(msgItem);
				}
				else
				{
					var encodeable = item as IMsgEncodable;
					if (encodeable != null)
						array.AddItem(encodeable.MsgEncode());
				}
			}
			return array;
		}

		/// <summary>
		/// Returns all the MsgDataMaps contained in this
		/// MsgDataArray, if any.
		/// </summary>
		public IEnumerable<MsgDataMap> GetMaps()
		{
			List<MsgDataMap> maps = new List<MsgDataMap>();
			foreach (var itemData in this)
			{
				var map = itemData as MsgDataMap;
				if (map != null)
					maps.Add(map);
			}
			return maps;
		}

		/// <summary>
		/// Clear the array.
		/// </summary>
		public void Clear()
		{
			this._array.Clear();
		}

		public override bool Equals(MsgData obj)
		{
			// If the objects are not the same, stop processing.
			if (obj.Type != this.Type || !(obj is MsgDataArray))
				return false;

			// They are the same, continue to check equality.
			var other = (MsgDataArray)obj;

			// Ensure the contents are identical.
			if (this.Count != other.Count)
				return false;

			// Compare the list's contents
			for (int i = 0; i < this.Count; ++i)
			{
				var myValue = this.GetItem(i);
				var otherValue = other.GetItem(i);
				if (!myValue.Equals(otherValue))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Adds a MsgData item to the end of the array.
		/// </summary>
		/// <param name="data">Scalar or Message data to be added to the array.</param>
		public void AddItem(MsgData data)
		{
			_array.Add(data);
		}

		public void AddItems(IMsgEncodable[] objects)
		{
			foreach (var item in objects)
			{
				this.AddItem(item.MsgEncode());
			}
		}

		/// <summary>
		/// Returns the data in its message representative
		/// format.
		/// </summary>
		/// <returns>MsgData item at the specified location.</returns>
		public MsgData GetItem(int index)
		{
			if (index < 0 || index >= this._array.Count)
				throw new MessagingException("The array index is out of bounds.");
			return _array[index];
		}

		/// <summary>
		/// Returns the number of elements in the array.
		/// </summary>
		public int Count
		{
			get
			{
				return this._array.Count;
			}
		}

		public MsgData this[int index]
		{
			get
			{
				return this._array[index];
			}
		}

		/// <summary>
		/// Determines the length of the data portion of an array of MsgData objects.
		/// Add four bytes to any count for number of objects in the stream.
		/// </summary>
		/// <returns>The encoded byte length of the array's data portion.</returns>
		internal override int GetDataEncodeLength()
		{
			int total = 0;
			for (int i = 0; i < this._array.Count; ++i)
			{
				MsgData temp = _array[i];
				total += temp.GetEncodeLength();
			}
			int encodedNumberOfObjetsInStreamRequirement = sizeof(int);
			return total + encodedNumberOfObjetsInStreamRequirement;
		}

		public override void Encode(byte[] buffer, int offset)
		{
			// Encode my item encoding
			int headerLength = this.WriteItemHeader(buffer, offset);
			offset += headerLength;

			// Write the number of items in the stream
			int numItemsEncode = this._array.Count;
			byte[] countBytes = BitConverter.GetBytes(numItemsEncode);
			Array.Copy(countBytes, 0, buffer, offset, sizeof(int));
			offset += sizeof(int);

			for (int i = 0; i < this._array.Count; ++i)
			{
				MsgData temp = this._array[i];
				// Simply fire each contained MsgData's encoding function
				temp.Encode(buffer, offset);
				offset += temp.GetEncodeLength();
			}
		}


		///
		/// Each item will need to be decoded in its own right. Remove any
		/// items, and subsequently release any allocations done for the items.
		/// This function assumes that the caller DID NOT decode the type of
		/// data being sent, and that the buffer contains a completely encoded
		/// message.
		public override void Decode(byte[] buffer, int offset)
		{
			// The inner buffer needs at least 7 bytes for decoding. If not skip it
			// This shouldn't happen, but is here to catch bad buffer values.
			if ((buffer.Length - offset) < 7)
				return;

			// Clear this MsgDataArray if it is not new
			Clear();

			int dataLength;
			MsgDataType type;
			int numberOfObjects, bytesRead;
			System.Text.Encoding encoding;
			bytesRead = base.ReadItemHeader(buffer, offset, out dataLength, out type, out encoding);
			this.Encoding = encoding;

			// If the overall type doesn't match array type, stop processing.
			if (type != Type)
				return;

			if (dataLength < 0 || (dataLength + bytesRead) > (buffer.Length - offset))
				return;

			offset += bytesRead;

			// Now decode the number of objects in this stream
			numberOfObjects = BitConverter.ToInt32(buffer, offset);
			offset += sizeof(int);

			// Now decode each object individually
			for (int i = 0; i < numberOfObjects; i++)
			{
				// inform MsgData of what kind of data is sent, then
				// change offset to skip that data, because the function
				// CreateMsgData will dump the data type to the instance
				// returned.
				MsgData itemData;
				Encoding itemEncoding;
				if ((buffer.Length - offset) < MinHeaderLength)
					return;
				bytesRead = base.ReadItemHeader(buffer, offset, out dataLength, out type, out itemEncoding);
				if (dataLength < 0 || dataLength > (buffer.Length - offset - bytesRead))
					return;
				itemData = CreateMsgData(type);
				itemData.Decode(buffer, offset);
				offset += bytesRead;
				offset += dataLength;
				this._array.Add(itemData);
			}
		}

		public override JToken ToJson()
		{
			JArray array = new JArray();
			foreach (var data in _array)
			{
				array.Add(data.ToJson());
			}
			return array;
		}

		public void LoadFromJson(JArray jArray)
		{
			Clear();
			foreach (var json in jArray)
			{
				AddItem(MsgData.CreateFromJson(json));
			}
		}

		public List<T> DecodeToList<T>() where T : IMsgEncodable, new()
		{
			var results = new List<T>();
			foreach (var MsgData in _array)
			{
				var o = new T();
				o.MsgDecode(MsgData);
				results.Add(o);
			}
			return results;
		}

		#region IEnumerable<MsgData> Members
		IEnumerator<MsgData> IEnumerable<MsgData>.GetEnumerator()
		{
			return this._array.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._array.GetEnumerator();
		}

		#endregion

	}
}
