/*
 * Stores a saved email definition and persists it in two forms. MsgEncode writes ID, Title, UserID
 * and Timestamp as plain map values and packs sender, body, subject, encoding and recipient filter
 * flags into a versioned binary map from EncodeBodyBinary, which MsgDecode unpacks through
 * DecodeBodyBinary. SerializeBody and DeserializeBody carry the same body fields as JSON text,
 * without the version key or the outer fields. Every decode path calls Clear first, so keys absent
 * from the data fall back to Clear's defaults.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
	{
	public class SavedEmail : IMsgEncodable
		{
		public int ID { get; set; }
		public string Title { get; set; } = "";
		public string SenderName { get; set; } = "";
		public string SenderAddress { get; set; } = "";
		public string ReplyToAddress { get; set; } = "";
		public string BodyText { get; set; } = "";
		public string Subject { get; set; } = "";
		public string UserID { get; set; } = "";
		/// <summary>
		/// Encoding is stored by member name and restored with Enum.Parse, so stored text must keep
		/// matching an EmailEncoding member name.
		/// </summary>
		public EmailEncoding Encoding { get; set; }
		public bool CurrentEmployeeOnly { get; set; }
		public bool UsePositionFoundSet { get; set; }
		public bool UseEmployeeFoundSet { get; set; }
		public bool FilterPositions { get; set; }
		public bool UnregisteredOnly { get; set; }
		public bool ManagersOnly { get; set; }
		public int ReportID { get; set; }
		public DateTime Timestamp { get; set; }

		public SavedEmail()
			{
			Clear();
			}

		// IMsgEncodable
		public void Clear()
			{
			Title = "";
			UserID = "";
			SenderName = "";
			SenderAddress = "";
			ReplyToAddress = "";
			BodyText = "";
			Subject = "";
			Encoding = EmailEncoding.Markup;
			// Timestamp defaults to the local time of the Clear call, so a new email is stamped at
			// construction; CurrentEmployeeOnly is the only flag that defaults to true, and Clear
			// leaves ID unchanged.
			Timestamp = DateTime.Now;
			UseEmployeeFoundSet = false;
			UsePositionFoundSet = false;
			FilterPositions = false;
			UnregisteredOnly = false;
			ManagersOnly = false;
			ReportID = 0;
			CurrentEmployeeOnly = true;
			}
		public MsgData MsgEncode()
			{
			var map = new MsgDataMap();

			map.PutValue( "ID", ID );
			map.PutValue( "Title", Title );
			map.PutValue( "UserID", UserID );
			map.PutValue( "Timestamp", Timestamp );
			map.PutItem( "BodyTextBinary", new MsgDataBinary() { Data = EncodeBodyBinary( this ) } );
			return map;
			}
		public void MsgDecode( MsgData data )
			{
			Clear();

			// Unlike DeserializeBody, a non-map input returns quietly with the cleared defaults
			// rather than throwing.
			if ( data.Type != MsgDataType.Map )
				return;

			var map = (MsgDataMap) data;

			ID = map.GetValue( "ID", ID );
			Title = map.GetValue( "Title", Title );
			UserID = map.GetValue( "UserID", UserID );
			Timestamp = map.GetValue( "Timestamp", Timestamp );
			MsgDataBinary block = map.GetBinary( "BodyTextBinary" );

			// Without a body block, sender, body, subject, encoding and filters keep Clear's
			// defaults.
			if ( block?.Data != null )
				{
				DecodeBodyBinary( this, block.Data );
				}
			}
		public string SerializeBody()
			{
			var map = new MsgDataMap();
			map.PutValue( "SenderName", SenderName );
			map.PutValue( "SenderAddress", SenderAddress );
			map.PutValue( "ReplyToAddress", ReplyToAddress );
			map.PutValue( "Encoding", Encoding.ToString() );
			map.PutValue( "BodyText", BodyText );
			map.PutValue( "Subject", Subject );
			map.PutValue( "CurrentEmployeeOnly", CurrentEmployeeOnly );
			map.PutValue( "UsePositionFoundSet", UsePositionFoundSet );
			map.PutValue( "UseEmployeeFoundSet", UseEmployeeFoundSet );
			map.PutValue( "FilterPositions", FilterPositions );
			map.PutValue( "UnregisteredOnly", UnregisteredOnly );
			map.PutValue( "ManagersOnly", ManagersOnly );
			map.PutValue( "ReportID", ReportID );
			return map.ToJsonString();
			}
		public void DeserializeBody( string encoding )
			{
			Clear();
			// The JSON must parse to a map and carry an Encoding that names an EmailEncoding
			// member; a missing Encoding reads as "", and Enum.Parse throws on that.
			var data = MsgData.CreateFromJsonText( encoding );

			if ( ! (data is MsgDataMap) )
				throw new MsgDataTypeException( GetType().Name );

			var map = (MsgDataMap) data;
			var encodingType = map.GetValue( "Encoding", "" );
			Encoding = (EmailEncoding) Enum.Parse( typeof(EmailEncoding), encodingType );
			SenderName = map.GetValue( "SenderName", "" );
			SenderAddress = map.GetValue( "SenderAddress", "" );
			ReplyToAddress = map.GetValue( "ReplyToAddress", "" );
			BodyText = map.GetValue( "BodyText", "" );
			Subject = map.GetValue( "Subject", "" );
			CurrentEmployeeOnly = map.GetValue( "CurrentEmployeeOnly", true );
			UsePositionFoundSet = map.GetValue( "UsePositionFoundSet", false );
			UseEmployeeFoundSet = map.GetValue( "UseEmployeeFoundSet", false );
			FilterPositions = map.GetValue( "FilterPositions", false );
			UnregisteredOnly = map.GetValue( "UnregisteredOnly", false );
			ManagersOnly = map.GetValue( "ManagersOnly", false );
			ReportID = map.GetValue( "ReportID", 0 );
			}
		public static void DecodeBodyBinary( SavedEmail email, byte[] bodyBinary )
			{
			var map = new MsgDataMap();

			map.Decode( bodyBinary, 0 );
			// A block with no Version key is read as version 1; any other version leaves the
			// email's body fields as they were.
			int version = map.GetValue( "Version", 1 );

			if ( version == 1 )
				{
				string encodingType = "";
				map.GetValue( "Encoding", ref encodingType );
				// If Encoding is absent, encodingType stays empty and Enum.Parse throws
				// ArgumentException.
				email.Encoding = (EmailEncoding) Enum.Parse( typeof(EmailEncoding), encodingType );

				email.SenderName = map.GetValue( "SenderName", "" );
				email.SenderAddress = map.GetValue( "SenderAddress", "" );
				email.ReplyToAddress = map.GetValue( "ReplyToAddress", "" );
				email.BodyText = map.GetValue( "BodyText", "" );
				email.Subject = map.GetValue( "Subject", "" );
				email.CurrentEmployeeOnly = map.GetValue( "CurrentEmployeeOnly", true );
				email.UsePositionFoundSet = map.GetValue( "UsePositionFoundSet", false );
				email.UseEmployeeFoundSet = map.GetValue( "UseEmployeeFoundSet", false );
				email.FilterPositions = map.GetValue( "FilterPositions", false );
				email.UnregisteredOnly = map.GetValue( "UnregisteredOnly", false );
				email.ManagersOnly = map.GetValue( "ManagersOnly", false );
				email.ReportID = map.GetValue( "ReportID", 0 );
				}
			}
		public static byte[] EncodeBodyBinary( SavedEmail email )
			{
			var map = new MsgDataMap();

			map.PutValue( "Version", 1 );
			map.PutValue( "SenderName", email.SenderName );
			map.PutValue( "SenderAddress", email.SenderAddress );
			map.PutValue( "ReplyToAddress", email.ReplyToAddress );
			map.PutValue( "Encoding", email.Encoding.ToString() );
			map.PutValue( "BodyText", email.BodyText );
			map.PutValue( "Subject", email.Subject );
			map.PutValue( "CurrentEmployeeOnly", email.CurrentEmployeeOnly );
			map.PutValue( "UsePositionFoundSet", email.UsePositionFoundSet );
			map.PutValue( "UseEmployeeFoundSet", email.UseEmployeeFoundSet );
			map.PutValue( "FilterPositions", email.FilterPositions );
			map.PutValue( "UnregisteredOnly", email.UnregisteredOnly );
			map.PutValue( "ManagersOnly", email.ManagersOnly );
			map.PutValue( "ReportID", email.ReportID );
			// The buffer is sized by GetEncodeLength before Encode writes from offset 0, matching
			// DecodeBodyBinary, which reads from offset 0.
			var binary = new byte[map.GetEncodeLength()];
			map.Encode( binary, 0 );
			return binary;
			}
		}
	}
