using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Analytic.Engine
{
	/// <summary>
	/// The Binary Message was created to transfer non-native data over the socket, such as encrypted data,
	/// or any other buffer containing non-native data.  The encoding will always pass through raw, unmodified
	/// data. 
	/// </summary>
	/// <remarks>
	/// When converted to JSON, the data is base64 encoded, because the JSON format cannot hold binary
	/// data reliably.
	/// </remarks>
	public class MsgDataBinary : MsgData
	{
		public MsgDataBinary()
		{
			this.Type = MsgDataType.Binary;
			this.Clear();
		}

		public MsgDataBinary(byte[] byteArray)
		{
			this.Type = MsgDataType.Binary;
			this.Clear();
			this.Data = byteArray;
		}

		private byte[] _data;
		public byte[] Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = value;
			}
		}

		public void Clear()
		{
			_data = new byte[0];
		}

		public override bool Equals(MsgData obj)
		{
			// If the objects are not the same, stop processing.
			if (obj.Type != this.Type || !(obj is MsgDataBinary))
				return false;

			// They are the same, continue to check equality.
			MsgDataBinary o = (MsgDataBinary)obj;

			if (this.Data == null && o.Data != null)
				return false;
			if (this.Data != null && o.Data == null)
				return false;
			if (this.Data == null && o.Data == null)
				return true;

			return Enumerable.SequenceEqual(this.Data, o.Data);

		}

		/// <summary>
		/// Get the size of the data portion of a binary MsgData container.
		/// </summary>
		///
		internal override int GetDataEncodeLength()
		{
			return _data?.Length ?? 0;
		}

		public override void Encode(byte[] buffer, int offset)
		{
			int start = this.WriteItemHeader(buffer, offset);
			offset += start;
			if (_data != null)
				Array.Copy(_data, 0, buffer, offset, _data.Length);
		}


		public override void Decode(byte[] buffer, int offset)
		{
			// Clear this MsgDataBinary if it is not new
			Clear();

			int dataLength;
			MsgDataType type;
			System.Text.Encoding encoding;
			int bytesRead = base.ReadItemHeader(buffer, offset, out dataLength, out type, out encoding);
			this.Encoding = encoding;

			offset += bytesRead;
			if (dataLength < 0 || dataLength > buffer.Length - offset)
				return;
			_data = new byte[dataLength];

			Array.Copy(buffer, offset, _data, 0, dataLength);
		}

		public override JToken ToJson()
		{
			string binData = ((Data == null) ? "" : Convert.ToBase64String(Data));
			JObject obj = new JObject
			{
				["##msgdatatype"] = "binary",
				["binary"] = binData
			};
			return obj;
		}

		public void LoadFromJson(JObject jObj)
		{
			var token = jObj["binary"];
			if (token == null)
				return;
			Data = Convert.FromBase64String(token.Value<string>());
		}
	}
}
