/*
 * Describes a table and builds its CREATE TABLE statement from its fields and primary key;
 * indexes, foreign keys and triggers are held here but emitted by their own statements.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Engine {
	public class DbTable {

		public string Name { get; set; } = "";
		public List<DbField> Fields { get; set; } = new List<DbField>();
		public List<DbIndex> Indexes { get; set; } = new List<DbIndex>();
		public DbIndex? PrimaryKey { get; set; }
		public List<DbForeignKey> ForeignKeys { get; set; } = new List<DbForeignKey>();
		public List<DbTrigger> Triggers { get; set; } = new List<DbTrigger>();

		public override string ToString() {
			return Name;
		}

		public string GetCreateStatement(string dbName) {
			// The database name is bracketed unless it already contains a bracket, so "Sales" with
			// table Orders becomes [Sales].dbo.[Orders].
			if(dbName.IndexOf("[") == -1) {
				dbName = "[" + dbName + "]";
			}

			string name = dbName + ".dbo.[" + Name + "]";

			List<string> values = Fields.Select(x => x.ToString()).ToList();

			if(PrimaryKey != null) {
				string primaryNames = "[" + PrimaryKey.Fields.Select(x => x.FieldName).ToString("], [") + "]";
				values.Add("CONSTRAINT [PK_" + Name + "] PRIMARY KEY (" + primaryNames + ")");
			}

			// Column and key entries are separated by a comma, a line break and a tab.
			var create = "CREATE TABLE " + name + " (" + values.ToString(",\r\n\t") + ")";
			return create;
		}
	}
}
