using System.Linq;
using Sellerix.Purchases.DAL.Migrations;
using Sellerix.Purchases.DAL.Services;
using Xunit;

namespace Sellerix.Purchases.DAL.Tests
{
    public class MigrateTests
    {
        [Fact]
        public void RunMigrationsBuildsTheModelsTablesOnceOnly()
        {
            // Deleting the file first means the column check sees what the migrations build from
            // nothing, not a file left by other tests.
            TestDatabase.Recreate();

            using (var context = TestDatabase.Open())
            {
                foreach (string table in new[]
                {
                    "Purchases:Id,UserId,PurchaseSystem,Status,Receipt,TransactionId,Response,PackageId,PackageInfo,HardPrice,Price,Created",
                    "SubsriptionPurchases:UserId,PurchaseId,ExpiredAt", "CustomSettings:Key,Value"
                })
                {
                    string[] nameAndColumns = table.Split(':');
                    string[] columns = context.Database.SqlQuery<string>("SELECT name FROM pragma_table_info(@p0)", nameAndColumns[0]).ToArray();
                    Assert.Equal(nameAndColumns[1].Split(',').OrderBy(x => x), columns.OrderBy(x => x));
                }

                long userId = TestDatabase.NewUserId();
                TestDatabase.AddPurchase(context, userId, "T-1");
                context.SaveChanges();
                Assert.Equal("T-1", PurchaseService.Find(context, userId: userId).Single().TransactionId);
            }

            int HistoryRows()
            {
                using (var context = TestDatabase.Open())
                {
                    return context.Database.SqlQuery<int>("SELECT COUNT(*) FROM __MigrationHistory").Single();
                }
            }

            // The count after the first run is the baseline. The second RunMigrations must leave
            // it unchanged, that is, apply no migration again.
            Assert.Equal(6, HistoryRows());
            Migrate.RunMigrations();
            Assert.Equal(6, HistoryRows());
        }
    }
}
