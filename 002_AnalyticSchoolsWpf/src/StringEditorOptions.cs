/*
 * Holds the settings copied into the string editor dialog's view model, with these values as
 * defaults.
 */
namespace Analytic.Schools.Wpf;
using System.Collections.Generic;

public class StringEditorOptions {
	public bool AllowBlank { get; set; }
	public bool RestrictCharacters { get; set; } = true;
	public int MaxLength { get; set; } = 100;
	public IEnumerable<string> ExcludeValues { get; set; } = Array.Empty<string>();
	public string ExcludeValueMessage { get; set; } = "This value already exists";
}
