/*
 * Describes an index on one table and builds its CREATE INDEX statement.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Engine {
	public class DbIndex {
		public string ConstraintName { get; set; } = "";
		public DbTable Table { get; set; }
		public List<DbField> Fields { get; set; } = new List<DbField>();
		public bool IsUnique { get; set; }

		public DbIndex(DbTable table) {
			Table = table;
		}

		public string GetCreateStatement(string dbName) {
			var names = "[" + Fields.Select(x => x.FieldName).ToString("], [") + "]";
			var constraintNames = Fields.Select(x => x.FieldName).ToString("_");

			// The name is IX_ plus the table and field names joined by underscores, e.g.
			// IX_Orders_CustomerId_Date; UNIQUE appears only when IsUnique is set.
			return "CREATE " + (IsUnique ? "UNIQUE" : "") + " INDEX [IX_" + Table.Name + "_" + constraintNames + "] ON " + dbName + ".dbo.[" + Table.Name + "] (" + names + ")";
		}
	}
}
