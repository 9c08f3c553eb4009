using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Analytic.Engine
{
	public class MsgProgressReceivedEventArgs : EventArgs
	{
		public int Bytes { get; set; }
		public int TotalSize { get; set; }
	}

	public class Msg : AbstractMsg
	{
		/// <summary>
		/// The underlying data storage for the message.  This API provides several
		/// inner datatypes to store information.  All messages should have one of
		/// these inner types as the top-level datatype.  The specific decoding/encoding
		/// used to transmit this data is specified in each subclass of the <c>AbstractMsg</c> class.
		/// This type can store an object which a Map,Array,Stream, scalar, binary, etc.
		/// </summary>
		///
		public MsgDataMap MessageData { get; } = new MsgDataMap();

		/// <summary>
		/// A flags parameter for passing along flags.  To clear or set any
		/// flags use a bitwise OR operation, ie:
		/// Msg.Flags |= MsgFlags.Reply;
		/// </summary>
		public MsgFlags Flags { get; set; }
		/// <summary>
		/// A unique monotonically increasing id that is stamped with every message.
		/// </summary>
		public uint ID { get; set; }

		/// <summary>
		/// The constant string that is used as a key in a <c>MsgMap</c> to identify the
		/// msg description.
		/// </summary>
		public const string MsgDescriptionKey = "##desc";

		private static uint s_idCounter = 0;
		private static readonly object s_idLockObject = new object();

		///
		/// The constructors for MsgData and any class inheriting from it (all
		/// message classes) have the following constructors.  These constructors
		/// can be used to create a new/blank message, or a Msg already populated
		/// with data.
		///

		public Msg()
		{
			// Set an ID
			lock (s_idLockObject)
			{
				this.ID = s_idCounter++;
				if (s_idCounter == UInt32.MaxValue)
					s_idCounter = 0;
			}

			this.Type = MsgType.Standard;
		}

		public Msg(Dictionary<string, object> data)
			: this()
		{
			this.MessageData = new MsgDataMap(data);
		}

		internal override bool Encode(byte[] buffer, int offset)
		{
			if (buffer.Length < (GetEncodeLength()))
				return false;
			// Implicit offset of 8 for the protocol overhead

			// First: encode the flags.
			byte[] intbuff = BitConverter.GetBytes((int)this.Flags);
			byte[] uintbuff = BitConverter.GetBytes(this.ID);
			intbuff.CopyTo(buffer, offset);
			offset += intbuff.Length;
			uintbuff.CopyTo(buffer, offset);
			offset += uintbuff.Length;
			this.MessageData.Encode(buffer, offset);
			return true;
		}



		public override string ToString()
		{
			string idString = this.ID.ToString();
			if ((this.Flags & MsgFlags.Reply) != 0)
			{
				string ridString = this.MessageData.GetValue("##replyid", "");
				if (ridString != "")
					idString = "R" + ridString;
			}

			string descString = this.MessageData.GetValue(MsgDescriptionKey, "");
			if (descString != "")
				descString = " - " + descString;

			return "[ID: " + idString + descString + "]";
		}

		internal override void DecodeHeader(byte[] buffer, int offset)
		{
			this.Flags = (MsgFlags)(BitConverter.ToUInt32(buffer, offset));
			offset += 4;
			this.ID = BitConverter.ToUInt32(buffer, offset);
		}

		internal override void DecodeData(byte[] buffer, int offset)
		{
			this.MessageData.Decode(buffer, offset);
		}

		internal override int GetEncodeLength()
		{
			return 8 + this.MessageData.GetEncodeLength();
		}

		internal override int GetHeaderLength()
		{
			return 8;
		}

		/// <summary>
		/// Create a new msg that responds to this one.
		/// Sets the msgs ID internally.
		/// </summary>
		/// <returns></returns>
		public Msg CreateReplyMsg()
		{
			var m = new Msg();
			m.MessageData.PutValue("##replyid", this.ID);
			m.Flags |= MsgFlags.Reply;
			return m;
		}

		internal const int HeaderLength = 8;
	}
}
