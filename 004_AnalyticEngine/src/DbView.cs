/*
 * Holds a view's name and its full definition text, returned unchanged as its create statement.
 */
namespace Analytic.Engine {
	public class DbView {
		public string Name { get; set; } = "";
		public string Definition { get; set; } = "";

		public string GetCreateStatement() {
			return Definition;
		}
	}
}
