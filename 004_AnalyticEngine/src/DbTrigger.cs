/*
 * Holds a trigger's name and its full definition text.
 */
namespace Analytic.Engine {
	public class DbTrigger {
		public string Name { get; set; } = "";
		public string Definition { get; set; } = "";
	}
}
