/*
 * Supplies one shared en-US culture whose calendar reads two-digit years as falling no later than
 * 2050.
 */
using System.Globalization;

namespace Analytic.Engine {
	public static class DefaultCulture {
		static DefaultCulture() {
			Value = new CultureInfo("en-US");
			Value.Calendar.TwoDigitYearMax = 2050;
		}

		public static CultureInfo Value;
	}
}
