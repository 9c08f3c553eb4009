/*
 * Stands in for IConfirmationService in tests. Run sets WasRun and completes at once with
 * ResultToReturn, which stays true unless a test changes it.
 */
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf
{
	public class TestingConfirmationService : IConfirmationService
	{
		public bool              WasRun { get; set; }
		public bool? ResultToReturn { get; set; } = true;

		public bool              SavedTitle { get; set; }
		public bool              SavedMessage { get; set; }

		public Task<bool?> Run(string title, string message, bool canCancel = false)
		{
			WasRun = true;
			return Task.FromResult<bool?>(ResultToReturn);
		}
	}
}
