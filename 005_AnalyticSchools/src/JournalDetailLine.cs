/*
 * Holds one account line of a journal, with debit, credit and FTE amounts and an error marker. It
 * converts the line to and from a MsgDataMap whose amount keys are DBAmount, CRAmount and FTE.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class JournalDetailLine : IMsgEncodable
	{
		public int LineNumber { get; set; }
		public string Account { get; set; } = "";
		public decimal Debit { get; set; }
		public decimal Credit { get; set; }
		public decimal Fte { get; set; }
		public string Description { get; set; } = "";
		public int ErrorFieldIndex { get; set; }
		public JournalError ErrorCode { get; set; }

		public JournalDetailLine()
		{
			Clear();
		}

		public void Clear()
		{
			LineNumber = 0;
			Account = "";
			Debit = decimal.Zero;
			Credit = decimal.Zero;
			Fte = decimal.Zero;
			Description = "";
			// MsgDecode does not call Clear, so these values are the fallbacks when a fresh line
			// is decoded, as Journal does for each array element.
			ErrorFieldIndex = -1;
			ErrorCode = JournalError.OK;
		}

		public MsgData MsgEncode()
		{
			MsgDataMap line = new MsgDataMap();

			line.PutValue("LineNumber", LineNumber);
			line.PutValue("Account", Account);
			line.PutValue("DBAmount", Debit);
			line.PutValue("CRAmount", Credit);
			line.PutValue("FTE", Fte);
			line.PutValue("Description", Description);
			line.PutValue("FieldIndex", ErrorFieldIndex);
			line.PutValue("ErrorCode", (int)ErrorCode);

			return line;
		}

		public void MsgDecode(MsgData data)
		{
			MsgDataMap line = data as MsgDataMap;
			if (line == null)
				throw new MsgDataTypeException(GetType().Name);

			LineNumber = line.GetValue("LineNumber", LineNumber);
			Account = line.GetValue("Account", Account);
			Debit = line.GetValue("DBAmount", Debit);
			Credit = line.GetValue("CRAmount", Credit);
			Fte = line.GetValue("FTE", Fte);
			Description = line.GetValue("Description", Description);
			ErrorFieldIndex = line.GetValue("FieldIndex", ErrorFieldIndex);
			// ErrorCode travels as its integer value. It is read with 0 as the fallback instead of
			// the current ErrorCode, then cast back to JournalError.
			int errCode = line.GetValue("ErrorCode", 0);
			ErrorCode = (JournalError)errCode;
		}
	}
}
