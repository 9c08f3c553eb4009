/*
 * Holds the tables and views that make up one database schema.
 */
using System.Collections.Generic;

namespace Analytic.Engine {
	public class DbSchema {
		public List<DbTable> Tables { get; set; } = new List<DbTable>();
		public List<DbView> Views { get; set; } = new List<DbView>();
	}
}
