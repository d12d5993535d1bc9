// Stands in for SQL Server, which can't run here: writes the project's migrations as SQLite SQL,
// which no served package does.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;

namespace SqliteStandIn
{
    /// <summary>
    /// SQLite can't alter a column or a primary key, and its types and lengths are only advisory,
    /// so those operations write nothing. Foreign keys go into the CREATE TABLE of their table.
    /// </summary>
    public class SqliteMigrationSqlGenerator : MigrationSqlGenerator
    {
        /// <summary>
        /// The providerManifestToken argument is ignored here; EF's SQL Server generator uses it to
        /// choose SQL for the server version.
        /// </summary>
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            List<MigrationOperation> operations = migrationOperations.ToList();
            return operations.SelectMany(x => Generate(x, operations)).Select(x => new MigrationStatement { Sql = x }).ToList();
        }

        private static IEnumerable<string> Generate(MigrationOperation operation, List<MigrationOperation> operations)
        {
            switch (operation)
            {
                case CreateTableOperation createTable:
                    List<string> lines = createTable.Columns.Select(x => Column(x, false)).ToList();
                    if (!createTable.Columns.Any(x => x.IsIdentity))
                    {
                        lines.Add("PRIMARY KEY (" + Names(createTable.PrimaryKey.Columns) + ")");
                    }

                    lines.AddRange(operations.OfType<AddForeignKeyOperation>().Where(x => x.DependentTable == createTable.Name)
                        .Select(x => "FOREIGN KEY (" + Names(x.DependentColumns) + ") REFERENCES " + Name(x.PrincipalTable)
                            + " (" + Names(x.PrincipalColumns) + ")" + (x.CascadeDelete ? " ON DELETE CASCADE" : "")));
                    yield return "CREATE TABLE " + Name(createTable.Name) + " (" + string.Join(", ", lines) + ")";
                    break;
                case DropTableOperation dropTable:
                    yield return "DROP TABLE " + Name(dropTable.Name);
                    break;
                case AddColumnOperation addColumn:
                    yield return "ALTER TABLE " + Name(addColumn.Table) + " ADD COLUMN " + Column(addColumn.Column, true);
                    break;
                case DropColumnOperation dropColumn:
                    yield return "ALTER TABLE " + Name(dropColumn.Table) + " DROP COLUMN " + Name(dropColumn.Name);
                    break;
                case CreateIndexOperation createIndex:
                    yield return "CREATE " + (createIndex.IsUnique ? "UNIQUE " : "") + "INDEX " + Name(createIndex.Name)
                        + " ON " + Name(createIndex.Table) + " (" + Names(createIndex.Columns) + ")";
                    break;
                case DropIndexOperation dropIndex:
                    yield return "DROP INDEX " + Name(dropIndex.Name);
                    break;
                case HistoryOperation history:
                    // Each command tree is read as an insert of constant values; EF's SQL Server
                    // generator also writes deletes from history command trees.
                    foreach (DbInsertCommandTree tree in history.CommandTrees)
                    {
                        List<DbSetClause> clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
                        yield return "INSERT INTO " + Name(((DbScanExpression)tree.Target.Expression).Target.Table)
                            + " (" + Names(clauses.Select(x => ((DbPropertyExpression)x.Property).Property.Name)) + ") VALUES ("
                            + string.Join(", ", clauses.Select(x => Literal(((DbConstantExpression)x.Value).Value))) + ")";
                    }
                    break;
                case AlterColumnOperation _:
                case AddPrimaryKeyOperation _:
                case DropPrimaryKeyOperation _:
                case AddForeignKeyOperation _:
                case DropForeignKeyOperation _:
                    break;
                default:
                    // Operations not listed, such as renames or raw SQL, throw here, while EF's
                    // SQL Server generator writes SQL for them.
                    throw new NotSupportedException(operation.GetType().Name + " is not supported on SQLite.");
            }
        }

        /// <summary>
        /// A NOT NULL column added to a table with rows needs a default, so an added column takes
        /// its CLR type's default, as EF's SQL Server generator does.
        /// </summary>
        private static string Column(ColumnModel column, bool added)
        {
            string sql = Name(column.Name) + " " + StoreType(column.Type);
            if (column.IsIdentity)
            {
                sql += " PRIMARY KEY AUTOINCREMENT";
            }

            if (column.IsNullable == false)
            {
                sql += " NOT NULL";
                object defaultValue = column.DefaultValue ?? (added ? column.ClrDefaultValue : null);
                if (defaultValue != null)
                {
                    sql += " DEFAULT " + Literal(defaultValue);
                }
            }

            return sql;
        }

        private static string StoreType(PrimitiveTypeKind type)
        {
            switch (type)
            {
                case PrimitiveTypeKind.Binary:
                    return "blob";
                case PrimitiveTypeKind.String:
                    return "text";
                case PrimitiveTypeKind.Single:
                case PrimitiveTypeKind.Double:
                case PrimitiveTypeKind.Decimal:
                    return "real";
                default:
                    return "integer";
            }
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case byte[] bytes:
                    return "X'" + Convert.ToHexString(bytes) + "'";
                default:
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// SQLite has no schemas, so "dbo." is left out.
        /// </summary>
        private static string Name(string name)
        {
            return "\"" + name.Substring(name.LastIndexOf('.') + 1) + "\"";
        }

        private static string Names(IEnumerable<string> names)
        {
            return string.Join(", ", names.Select(Name));
        }
    }
}
