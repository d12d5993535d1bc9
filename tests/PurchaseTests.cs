/*
 * Exercises PurchaseService and the context against the shared SQLite file. The tests cover
 * parsing of id lists, which file a context opens, values filled in on save, the single-row
 * lookups, every Find filter, a failed save and the list of pending inserts. Each test takes a
 * fresh user id from TestDatabase and filters by it, so rows left by other tests do not change the
 * results.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using Sellerix.Common;
using Sellerix.Purchases.DAL.Models;
using Sellerix.Purchases.DAL.Services;
using Sellerix.Purchases.Global.Common.Enums;
using Xunit;

namespace Sellerix.Purchases.DAL.Tests
{
    public class PurchaseTests
    {
        /// <summary>
        /// Sorting by id makes the assertions independent of the order in which Find returns rows.
        /// </summary>
        private static long[] Ids(IQueryable<Purchase> query)
        {
            return query.Select(x => x.Id).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void GetCodeFromStringSplitsOnSeparatorsAndLowercases()
        {
            // Commas, a slash, spaces, CR/LF and a semicolon all separate codes. Empty pieces are
            // dropped and letters are lowercased: " A1,,b2/ \r\nC3;" gives "a1", "b2", "c3".
            Assert.Equal(new[] { "a1", "b2", "c3" }, PurchaseService.GetCodeFromString(" A1,,b2/ \r\nC3;"));
        }

        [Fact]
        public void ContextsOpenTheDatabaseTheyAreGiven()
        {
            // Opening once makes sure the migrated PurchaseEntities.db exists before it is copied.
            // A name without "=" opens name.db, so "OtherEntities" opens the copy.
            TestDatabase.Open().Dispose();
            File.Copy("PurchaseEntities.db", "OtherEntities.db", true);
            long userId = TestDatabase.NewUserId();

            using (var other = new PurchaseContext("OtherEntities"))
            {
                TestDatabase.AddPurchase(other, userId, "T-1");
                other.SaveChanges();
            }

            using (var other = new PurchaseContext("OtherEntities"))
            using (var context = PurchaseContext.Create())
            {
                Assert.Single(PurchaseService.Find(other, userId: userId));
                Assert.Empty(PurchaseService.Find(context, userId: userId));
            }
        }

        [Fact]
        public void CreateThenSaveGivesIdAndCreated()
        {
            using (var context = TestDatabase.Open())
            {
                // Created is in whole seconds and InRange is inclusive, so a save within the same
                // second as before still passes.
                int before = CustomDate.Now;
                Purchase purchase = TestDatabase.AddPurchase(context, TestDatabase.NewUserId(), "T-1");
                context.SaveChanges();

                Assert.True(purchase.Id > 0);
                Assert.InRange(purchase.Created, before, CustomDate.Now);
            }
        }

        [Fact]
        public void FirstOrDefaultAndLastOrDefaultFindOnePurchase()
        {
            using (var context = TestDatabase.Open())
            {
                long userId = TestDatabase.NewUserId();
                // The receipt carries the user id, so the receipt lookup below can match only this
                // purchase.
                Purchase first = TestDatabase.AddPurchase(context, userId, "T-1", receipt: "R-" + userId);
                Purchase last = TestDatabase.AddPurchase(context, userId, "T-2");
                context.SaveChanges();

                // Assert.Same holds because the lookups return the instance this context already
                // tracks, not a new copy.
                Assert.Same(first, PurchaseService.FirstOrDefault(first.Id, context));
                Assert.Same(first, PurchaseService.FirstOrDefault(context, "T-1", userId, PurchaseSystemType.GooglePlay));
                Assert.Null(PurchaseService.FirstOrDefault(context, "T-1", userId, PurchaseSystemType.AppStore));
                Assert.Same(first, PurchaseService.FirstOrDefault(PurchaseSystemType.GooglePlay, "R-" + userId, context));
                // A null receipt gives null, even though T-2 and other rows were stored without a
                // receipt.
                Assert.Null(PurchaseService.FirstOrDefault(PurchaseSystemType.GooglePlay, null, context));
                // The user has T-1 and then T-2, and LastOrDefault is expected to give T-2.
                Assert.Same(last, PurchaseService.LastOrDefault(context, userId, PurchaseSystemType.GooglePlay));
            }
        }

        [Fact]
        public void FindAppliesEachFilter()
        {
            using (var context = TestDatabase.Open())
            {
                long userId = TestDatabase.NewUserId();
                Purchase a = TestDatabase.AddPurchase(context, userId, "Ab12-" + userId);
                Purchase b = TestDatabase.AddPurchase(context, userId, "cd34-" + userId, PurchaseSystemType.AppStore, PurchaseStatusType.Pending);
                // These values overwrite Created before the save, giving the date filter below
                // known values.
                a.Created = 100;
                b.Created = 200;
                context.SaveChanges();
                long[] both = { a.Id, b.Id };

                // The ids are given in upper case yet match "Ab12-" and "cd34-". A userId of 0 and
                // an idTo of 0 restrict nothing, so both rows come back.
                Assert.Equal(both, Ids(PurchaseService.Find(context, $"AB12-{userId}, CD34-{userId}", userId: 0, idTo: 0)));
                // An empty string and empty lists also restrict nothing.
                Assert.Equal(both, Ids(PurchaseService.Find(context, "", userId, new List<string>(),
                    new List<PurchaseSystemType>(), new List<PurchaseStatusType>())));
                // Every purchase here was created with "gems", so a "coins" filter leaves none.
                Assert.Empty(Ids(PurchaseService.Find(context, userId: userId, shopItemTypes: new List<string> { "coins" })));
                Assert.Equal(new[] { b.Id }, Ids(PurchaseService.Find(context, userId: userId,
                    purchaseSystemTypes: new List<PurchaseSystemType> { PurchaseSystemType.AppStore })));
                Assert.Equal(new[] { a.Id }, Ids(PurchaseService.Find(context, userId: userId,
                    purchaseStatusTypes: new List<PurchaseStatusType> { PurchaseStatusType.Completed })));
                // Both ends of the Created range are inclusive: 100 to 100 matches a (Created 100)
                // but not b (Created 200).
                Assert.Equal(new[] { a.Id }, Ids(PurchaseService.Find(context, userId: userId, completedOnFrom: 100, completedOnTo: 100)));
                Assert.Equal(new[] { b.Id }, Ids(PurchaseService.Find(context, userId: userId, idFrom: b.Id, idTo: b.Id)));
            }
        }

        [Fact]
        public void SaveChangesLogsValidationErrorsThrowsAndSavesNothing()
        {
            // The user id is taken before the failing save, so a fresh context can later prove
            // that none of this user's rows were stored.
            long userId = TestDatabase.NewUserId();
            TextWriter error = Console.Error;
            var log = new StringWriter();
            // Log.e writes to Console.Error, so redirecting it captures the validation details
            // that the failed save is expected to log.
            Console.SetError(log);
            try
            {
                using (var context = TestDatabase.Open())
                {
                    TestDatabase.AddPurchase(context, userId, "T-1");
                    TestDatabase.AddPurchase(context, userId, "T-2", price: new string('9', 65));
                    Assert.Throws<DbEntityValidationException>(() => context.SaveChanges());
                }
            }
            finally
            {
                // Restoring in finally keeps standard error working for later tests even when an
                // assertion above fails.
                Console.SetError(error);
            }

            Assert.Contains("- Property: \"Price\"", log.ToString());
            using (var context = TestDatabase.Open())
            {
                // Even the valid T-1 is missing, because the one SaveChanges that covered both
                // rows failed as a whole.
                Assert.Empty(PurchaseService.Find(context, userId: userId));
            }
        }

        [Fact]
        public void AddedListsPendingInsertsUntilSaved()
        {
            using (var context = TestDatabase.Open())
            {
                Purchase purchase = TestDatabase.AddPurchase(context, TestDatabase.NewUserId(), "T-1");
                // Added lists only entries of the given type that are waiting to be inserted, so
                // CustomSetting has none and the list empties after saving.
                Assert.Same(purchase, context.Added<Purchase>().Single().Entity);
                Assert.Empty(context.Added<CustomSetting>());

                context.SaveChanges();
                Assert.Empty(context.Added<Purchase>());
            }
        }
    }
}
