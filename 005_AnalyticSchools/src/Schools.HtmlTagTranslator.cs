/*
 * Turns bracket markup such as [B], [I], [U] and [LINK url=...] into HTML with case-sensitive
 * replacements, turns line feeds into <br>, and wraps the result in html and body tags.
 */
using System;

namespace Analytic.Schools {
	public static class HtmlTagTranslator {
		public static string TranslateTagsToHtml(string text) {
			string result = text.Replace("[B]", "<b>");
			result = result.Replace("[/B]", "</b>");
			result = result.Replace("[I]", "<i>");
			result = result.Replace("[/I]", "</i>");
			result = result.Replace("[U]", "<u>");
			result = result.Replace("[/U]", "</u>");
			result = result.Replace("[LINK url=", "<a href=");
			result = result.Replace("[/LINK]", "</a>");
			// Closes the link tag opened above, so [LINK url="x"] becomes <a href="x">.
			result = result.Replace("\"]", "\">");
			result = result.Replace("\n", "<br>");

			return "<html><body>" + result + "</body></html>";
		}
		public static bool VerifyTags(string text) {
			return true;
		}
	}
}
