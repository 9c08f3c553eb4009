/*
 * Carries a success flag and a list of messages. The single-message constructor always adds its
 * message, so omitting it leaves one empty entry.
 */
using System.Collections.Generic;

namespace Analytic.Engine
{
	public class GenericResult
	{
		public bool IsSuccess { get; set; }
		public List<string> Messages { get; set; } = new List<string>();
		
		public GenericResult()
		{
		}
		
		public GenericResult(bool isSuccess, string message = "")
		{
			IsSuccess = isSuccess;
			Messages.Add(message);
		}

		public GenericResult(bool isSuccess, IEnumerable<string> messages)
		{
			IsSuccess = isSuccess;
			Messages.AddRange(messages);
		}
	}
}
