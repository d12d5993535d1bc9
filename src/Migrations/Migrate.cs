/*
 * Applies pending Entity Framework migrations to the database, by default those defined by
 * Configuration.
 */
using System.Linq;

namespace Sellerix.Purchases.DAL.Migrations {
    public class Migrate {
        public static void RunMigrations() {
            RunMigrations<Configuration>();
        }

        protected static void RunMigrations<T>()
            where T : System.Data.Entity.Migrations.DbMigrationsConfiguration, new() {
            var migrator = new System.Data.Entity.Migrations.DbMigrator(new T());
            var pending = migrator.GetPendingMigrations();
            // Update is called only when migrations are pending.
            if (pending.Any()) {
                migrator.Update();
            }
        }

    }
}
