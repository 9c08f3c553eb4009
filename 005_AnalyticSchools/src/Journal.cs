/*
 * Represents one accounting journal: a header of identifiers, dates, posting and unposting audit
 * fields and stored totals, plus two lists of JournalDetailLine, the regular lines and the error
 * lines. MsgEncode flattens the header into a MsgDataMap and nests each list as a MsgDataArray of
 * line maps. MsgDecode clears the object, reads the header back and rebuilds both lists with a
 * fresh JournalDetailLine per element. Several keys differ from the property names (RowCount,
 * DBAmount, CRAmount, FTE), so both methods must change together.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class Journal : IMsgEncodable
	{
		public int ID { get; set; }
		public JournalType Type { get; set; }
		public int TransactionID { get; set; }
		public string CustomID { get; set; } = "";
		public string Description { get; set; } = "";
		public bool Posted { get; set; }
		public DateTime JournalDate { get; set; }
		public string TransactionType { get; set; } = "";
		public DateTime? Timestamp { get; set; }
		/// <summary>
		/// Entries, Debit, Credit and Fte are stored header values. Nothing here derives them from
		/// Lines, so they are only as accurate as whoever set them.
		/// </summary>
		public int Entries { get; set; }
		public decimal Debit { get; set; }
		public decimal Credit { get; set; }
		public decimal Fte { get; set; }
		public DateTime CreateDate { get; set; }
		public List<JournalDetailLine> Lines { get; set; } = new List<JournalDetailLine>();
		public List<JournalDetailLine> ErrorLines { get; set; } = new List<JournalDetailLine>();
		public string Source { get; set; } = "";
		public int SourceID { get; set; }
		public string UserID { get; set; } = "";
		public DateTime? PostTimestamp { get; set; }
		public string PostUserID { get; set; } = "";
		public DateTime? UnpostTimestamp { get; set; }
		public string UnpostUserID { get; set; } = "";

		public Journal()
		{
			// The list initializers run before this body, so Clear can empty Lines and ErrorLines.
			Clear();
		}

		public void Clear()
		{
			ID = 0;
			TransactionID = 0;
			CustomID = "";
			Description = "";
			Posted = false;
			JournalDate = StandardValues.DefaultDate;
			TransactionType = "";
			// Timestamp is reset to DefaultDate rather than null, while the post and unpost
			// timestamps are reset to null.
			Timestamp = StandardValues.DefaultDate;
			Entries = 0;
			// MsgDecode passes JournalType.None, not this Budget value, as the fallback for Type.
			Type = JournalType.Budget;
			CreateDate = StandardValues.DefaultDate;
			Source = "";
			SourceID = 0;
			UserID = "";
			PostTimestamp = null;
			PostUserID = "";
			UnpostTimestamp = null;
			UnpostUserID = "";
			Debit = decimal.Zero;
			Credit = decimal.Zero;
			Fte = decimal.Zero;
			Lines.Clear();
			ErrorLines.Clear();
		}

		public MsgData MsgEncode()
		{
			MsgDataMap header = new MsgDataMap();

			header.PutValue("ID", ID);
			header.PutValue("Type", Type.ToString());
			header.PutValue("TransactionID", TransactionID);
			header.PutValue("CustomID", CustomID);
			header.PutValue("Description", Description);
			header.PutValue("Posted", Posted);
			header.PutValue("JournalDate", JournalDate);
			header.PutValue("TransactionType", TransactionType);
			header.PutValue("Timestamp", Timestamp);
			header.PutValue("RowCount", Entries);
			header.PutValue("DBAmount", Debit);
			header.PutValue("CRAmount", Credit);
			header.PutValue("FTE", Fte);
			header.PutValue("CreateDate", CreateDate);
			header.PutValue("Source", Source);
			header.PutValue("SourceID", SourceID);
			header.PutValue("UserID", UserID);
			header.PutValue("PostTimestamp", PostTimestamp);
			header.PutNullableValue("PostUserID", PostUserID);
			header.PutValue("UnpostTimestamp", UnpostTimestamp);
			header.PutNullableValue("UnpostUserID", UnpostUserID);

			// Add detail lines
			MsgDataArray lineArray = new MsgDataArray();
			// Each line encodes itself through JournalDetailLine.MsgEncode, and the array keeps
			// the list order.
			foreach (JournalDetailLine line in Lines)
				lineArray.AddItem(line.MsgEncode());
			header.PutItem("DetailArray", lineArray);

			MsgDataArray errArray = new MsgDataArray();
			foreach (JournalDetailLine line in ErrorLines)
				errArray.AddItem(line.MsgEncode());
			header.PutItem("ErrorArray", errArray);

			return header;
		}

		public void MsgDecode(MsgData data)
		{
			// Clearing first empties Lines and ErrorLines. Without it, decoding into a reused
			// journal would append to the old lines.
			Clear();

			MsgDataMap header = data as MsgDataMap;
			if (header == null)
				throw new MsgDataTypeException(GetType().Name);

			ID = header.GetValue("ID", ID);
			Type = header.GetEnumValue("Type", JournalType.None);
			TransactionID = header.GetValue("TransactionID", TransactionID);
			CustomID = header.GetValue("CustomID", CustomID);
			Description = header.GetValue("Description", Description);
			JournalDate = header.GetValue("JournalDate", JournalDate);
			Posted = header.GetValue("Posted", Posted);
			TransactionType = header.GetValue("TransactionType", TransactionType);
			Timestamp = header.GetValue("Timestamp", Timestamp);
			Entries = header.GetValue("RowCount", Entries);
			Debit = header.GetValue("DBAmount", Debit);
			Credit = header.GetValue("CRAmount", Credit);
			Fte = header.GetValue("FTE", Fte);
			CreateDate = header.GetValue("CreateDate", CreateDate);
			Source = header.GetValue("Source", Source);
			SourceID = header.GetValue("SourceID", SourceID);
			UserID = header.GetValue("UserID", UserID);
			PostTimestamp= header.GetValue("PostTimestamp", PostTimestamp);
			PostUserID = header.GetNullableValue("PostUserID", PostUserID);
			UnpostTimestamp = header.GetValue("UnpostTimestamp", UnpostTimestamp);
			UnpostUserID = header.GetNullableValue("UnpostUserID", UnpostUserID);

			// Decode detail lines
			MsgDataArray lineArray = header.GetArray("DetailArray");
			// When GetArray returns null, Lines stays empty and nothing fails. ErrorArray below is
			// handled the same way.
			if (lineArray != null)
			{
				foreach (MsgData MsgData in lineArray)
				{
					// A new line per element matters because JournalDetailLine.MsgDecode does not
					// clear. Its fallbacks therefore come from the constructor's Clear values,
					// such as ErrorFieldIndex -1.
					JournalDetailLine line = new JournalDetailLine();
					line.MsgDecode(MsgData);
					Lines.Add(line);
				}
			}

			MsgDataArray errArray = header.GetArray("ErrorArray");
			if (errArray != null)
			{
				foreach (MsgData MsgData in errArray)
				{
					JournalDetailLine line = new JournalDetailLine();
					line.MsgDecode(MsgData);
					ErrorLines.Add(line);
				}
			}
		}
	}
}
