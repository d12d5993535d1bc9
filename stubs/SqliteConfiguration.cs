// Stands in for SQL Server, which can't run here: EF6 on SQLite through its served provider.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace SqliteStandIn
{
    /// <summary>
    /// Set it with DbConfiguration.SetConfiguration before Entity Framework is first used.
    /// </summary>
    public class SqliteConfiguration : DbConfiguration
    {
        public const string ProviderName = "System.Data.SQLite";

        public SqliteConfiguration()
        {
            SetProviderFactory(ProviderName, SQLiteFactory.Instance);
            SetProviderServices(ProviderName, (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDefaultConnectionFactory(new FileConnectionFactory());
            SetManifestTokenResolver(new FixedManifestTokenResolver());
            SetMigrationSqlGenerator(ProviderName, () => new SqliteMigrationSqlGenerator());
        }

        /// <summary>
        /// A name opens the SQLite file "name.db" in the working folder; a connection string is
        /// used as it is.
        /// </summary>
        private class FileConnectionFactory : IDbConnectionFactory
        {
            public DbConnection CreateConnection(string nameOrConnectionString)
            {
                string connectionString = nameOrConnectionString.Contains("=")
                    ? nameOrConnectionString
                    : "Data Source=" + nameOrConnectionString + ".db";
                return new SQLiteConnection(connectionString);
            }
        }

        /// <summary>
        /// The provider takes the whole connection string as its token, and EF writes the token
        /// into every model snapshot; a fixed one keeps file paths out of them.
        /// </summary>
        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection)
            {
                return "SQLite";
            }
        }
    }
}
