/*
 * Carries a field's name before and after a rename. Both names default to empty.
 */
using System;

namespace Analytic.Schools.Wpf
{
	public class NameChangeEventArgs
		:
		EventArgs
	{
		public string OldName { get; set; } = "";
		public string NewName { get; set; } = "";
	}
}
