/*
 * Sets Entity Framework migration options for PurchaseContext, with no seed data added after
 * migrations run.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace Sellerix.Purchases.DAL.Migrations {
    internal sealed class Configuration : DbMigrationsConfiguration<PurchaseContext> {
        public Configuration() {
            // Schema changes must come from explicit migration classes, not inferred from model
            // differences.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(PurchaseContext context) {
        }
    }
}
