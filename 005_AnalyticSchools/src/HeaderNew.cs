/*
 * Holds page header text in three columns, left, center and right, each an ordered list of
 * HeaderItem rows with text and font. It converts them to and from a MsgDataMap with one array per
 * column. HeaderColumn values index the internal array directly, and every accessor goes through
 * GetHeaderArray. Decoding clears first and then appends each decoded item, so the result holds
 * exactly the rows in the message. HeaderItem encodes its font as a nested object and its text as
 * a scalar.
 */
namespace Analytic.Schools {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using Analytic.Engine;

	/////////////////////////////////////////////////////////////////////////////
	// Header
	/////////////////////////////////////////////////////////////////////////////
	public class Header: IMsgEncodable {
		/// <summary>
		/// Three lists indexed by the integer value of HeaderColumn; a value outside 0 to 2 throws
		/// IndexOutOfRangeException.
		/// </summary>
		private List<HeaderItem>[] _headerItems = new List<HeaderItem>[ 3];

		public Header() {
			for( int i = 0; i < 3; i++) {
				_headerItems[ i] = new List<HeaderItem>();
			}
		}

		/// <summary>
		/// The sequences are copied with ToList, so later changes to them do not affect the header,
		/// and a null argument makes ToList throw.
		/// </summary>
		public Header(IEnumerable<HeaderItem> leftItems, IEnumerable<HeaderItem> centerItems,
			IEnumerable<HeaderItem> rightItems) {
			_headerItems[0] = leftItems.ToList();
			_headerItems[1] = centerItems.ToList();
			_headerItems[2] = rightItems.ToList();
		}

		public void Clear() {
			for( int i = 0; i < 3; i++) {
				_headerItems[ i].Clear();
			}
		}

		[ObfuscationAttribute(Exclude = true)]
		public List<HeaderItem> GetHeaderArray( HeaderColumn column) {
			return _headerItems[ (int)column];
		}

		public int GetHeaderColumnCount( HeaderColumn column) {
			List<HeaderItem> headerItems = GetHeaderArray( column);
			return headerItems.Count;
		}

		public HeaderItem GetHeaderItem( HeaderColumn column, int row) {
			List<HeaderItem> headerItems = GetHeaderArray( column);
			// A row past the end gives null rather than an exception; a negative row still throws
			// from the list indexer.
			if( row >= headerItems.Count) {
				return null;
			}
			return headerItems[ row];
		}

		public void SetHeaderItem( HeaderColumn column, int row, string text, FontInfo font) {
			List<HeaderItem> headerItems = GetHeaderArray( column);
			// Add until headerItems.Count > row
			while( headerItems.Count <= row) {
				headerItems.Add( new HeaderItem());
			}

			// headers is big enough to set the header row
			HeaderItem header = headerItems[ row];
			header.Text = text;
			header.Font = font;
		}

		public MsgData MsgEncode() {
			MsgDataMap mapData = new MsgDataMap();

			// Headers
			MsgDataArray leftArray = new MsgDataArray();
			List<HeaderItem> headers = GetHeaderArray( HeaderColumn.Left);
			foreach( HeaderItem header in headers) {
				leftArray.AddItem( header.MsgEncode());
			}
			mapData.PutItem( "Left", leftArray);

			MsgDataArray centerArray = new MsgDataArray();
			headers = GetHeaderArray( HeaderColumn.Center);
			foreach( HeaderItem header in headers) {
				centerArray.AddItem( header.MsgEncode());
			}
			mapData.PutItem( "Center", centerArray);

			MsgDataArray rightArray = new MsgDataArray();
			headers = GetHeaderArray( HeaderColumn.Right);
			foreach( HeaderItem header in headers) {
				rightArray.AddItem( header.MsgEncode());
			}
			mapData.PutItem( "Right", rightArray);

			return mapData;
		}

		/// <summary>
		/// Clear empties the lists in place, and a missing array key leaves that column empty. A
		/// message that is not a map throws InvalidOperationException here, not
		/// MsgDataTypeException.
		/// </summary>
		public virtual void MsgDecode( MsgData data) {
			// Load from the message
			Clear();
			MsgDataMap mapping = data as MsgDataMap;
			if( mapping == null) {
				throw new InvalidOperationException( "Incorrect MsgData type");
			}

			// Left headers
			MsgDataArray leftHeaders = mapping.GetArray( "Left");
			if( leftHeaders != null) {
				foreach( MsgData item in leftHeaders) {
					HeaderItem header = new HeaderItem();

					header.MsgDecode( item);

					GetHeaderArray(HeaderColumn.Left).Add( header);
				}
			}

			// Center headers
			MsgDataArray centerHeaders = mapping.GetArray( "Center");
			if( centerHeaders != null) {
				foreach( MsgData item in centerHeaders) {
					HeaderItem header = new HeaderItem();

					header.MsgDecode( item);

					GetHeaderArray(HeaderColumn.Center).Add( header);
				}
			}

			// Right headers
			MsgDataArray rightHeaders = mapping.GetArray( "Right");
			if( rightHeaders != null) {
				foreach( MsgData item in rightHeaders) {
					HeaderItem header = new HeaderItem();

					header.MsgDecode( item);

					GetHeaderArray(HeaderColumn.Right).Add( header);
				}
			}
		}
	}

	public class HeaderItem: IMsgEncodable {
		public string Text {
			get { return _text; }
			set { _text = value; }
		}
		private string _text = "";
		public FontInfo Font { get; set; } = new FontInfo( "Calibri", 8, FontInfo.FontOptions.Regular);

		public HeaderItem() {
			Clear();
		}

		public void Clear() {
			// A new FontInfo is built on every clear, so each item decodes its font into its own
			// fresh object.
			Font = new FontInfo( "Calibri", 8, FontInfo.FontOptions.Regular);
			_text = "";
		}

		public MsgData MsgEncode() {
			MsgDataMap mapData = new MsgDataMap();

			mapData.EncodeObject( "Font", Font);
			mapData.PutItem( "Text", new MsgDataScalar( _text));

			return mapData;
		}

		public virtual void MsgDecode( MsgData data) {
			// Clear runs first, so the text starts empty and the font starts at Calibri 8 regular
			// before the map is read.
			Clear();
			MsgDataMap mapData = data as MsgDataMap;
			if( mapData == null) {
				throw new MsgDataTypeException( this.GetType().Name);
			}

			mapData.DecodeObject( "Font", Font);
			mapData.GetValue( "Text", ref _text);
		}
	}
}
