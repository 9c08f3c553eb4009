/*
 * Describes a foreign key between two tables and builds the ALTER TABLE statement that adds it,
 * with optional cascade or set-null actions on delete and update.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Engine {
	public class DbForeignKey {
		public string ConstraintName { get; set; } = "";
		public DbTable? DependentTable { get; set; }
		public List<DbField> DependentFields { get; set; } = new List<DbField>();
		public DbTable? PrincipleTable { get; set; }
		public List<DbField> PrincipleFields { get; set; } = new List<DbField>();
		public DbForeignKeyAction DeleteAction { get; set; } = DbForeignKeyAction.None;
		public DbForeignKeyAction UpdateAction { get; set; } = DbForeignKeyAction.None;

		public override string ToString() {
			return ConstraintName;
		}

		public string GetCreateStatement(string dbName) {
			// Missing tables give empty names here rather than an exception.
			string dependentTableName = DependentTable?.Name ?? "";
			string principleTableName = PrincipleTable?.Name ?? "";

			string dependentFieldNames = "[" + DependentFields.Select(x => x.FieldName).ToString("], [") + "]";
			string principleFieldNames = "[" + PrincipleFields.Select(x => x.FieldName).ToString("], [") + "]";

			// Without a constraint name, one is built from the two table names, e.g.
			// FK_Orders_Customers.
			string constraintName = string.IsNullOrEmpty(ConstraintName) ? $"FK_{dependentTableName}_{principleTableName}" : ConstraintName;
			// dbName is inserted as given, with no brackets added, unlike
			// DbTable.GetCreateStatement.
			string statement = $"ALTER TABLE {dbName}.dbo.[{dependentTableName}] WITH CHECK ADD CONSTRAINT [{constraintName}] FOREIGN KEY ({dependentFieldNames}) REFERENCES {dbName}.dbo.[{principleTableName}] ({principleFieldNames}) ";

			// Actions other than Cascade and SetNull add no clause, leaving SQL Server's default
			// of no action.
			switch(DeleteAction) {
				case DbForeignKeyAction.Cascade:
					statement += " ON DELETE CASCADE";
					break;
				case DbForeignKeyAction.SetNull:
					statement += " ON DELETE SET NULL";
					break;
			}
			switch(UpdateAction) {
				case DbForeignKeyAction.Cascade:
					statement += " ON UPDATE CASCADE";
					break;
				case DbForeignKeyAction.SetNull:
					statement += " ON UPDATE SET NULL";
					break;
			}

			return statement;
		}
	}
}
