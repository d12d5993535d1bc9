/*
 * Checks the subscription and setting services. Subscriptions are made from a saved purchase's id
 * or from a purchase not yet saved, then found, counted and deleted; settings are created, updated
 * or created by key, queried by key or value, and removed. Each step saves and reads through a new
 * context, so values come from the file rather than from a context's tracked objects.
 */
using System.Linq;
using Sellerix.Purchases.DAL.Models;
using Sellerix.Purchases.DAL.Services;
using Xunit;

namespace Sellerix.Purchases.DAL.Tests
{
    public class SubscriptionAndSettingsTests
    {
        [Fact]
        public void SubscriptionRecordsAreCreatedFoundAndDeleted()
        {
            long userId = TestDatabase.NewUserId();
            Purchase pending, saved;
            using (var context = TestDatabase.Open())
            {
                saved = TestDatabase.AddPurchase(context, userId, "T-1");
                context.SaveChanges();
                // This overload takes an id, so the purchase had to be saved first for saved.Id to
                // be set.
                SubsriptionPurchaseService.Create(context, userId, saved.Id, 100);
                pending = TestDatabase.AddPurchase(context, userId, "T-2");
                // Passing the unsaved Purchase lets its id reach PurchaseId when both are inserted
                // by the same save, as the assertion below checks.
                SubsriptionPurchase fromPending = SubsriptionPurchaseService.Create(context, pending, userId, 200);
                context.SaveChanges();
                Assert.Equal(pending.Id, fromPending.PurchaseId);
            }

            using (var context = TestDatabase.Open())
            {
                SubsriptionPurchase found = SubsriptionPurchaseService.FirstOrDefault(context, pending.Id, userId);
                Assert.Equal(200, found.ExpiredAt);
                // The purchase is reached through the subscription in a context that never loaded
                // it directly.
                Assert.Equal("T-2", found.Purchase.TransactionId);
                Assert.Equal(saved.Id, SubsriptionPurchaseService.FirstOrDefault(saved.Id, context).Id);
                Assert.Equal(2, SubsriptionPurchaseService.Find(context, userId: userId).Count());
                Assert.Equal(100, SubsriptionPurchaseService.Find(context, saved.Id, userId).Single().ExpiredAt);

                // Delete gives true while a row exists; after the save the same call finds none
                // and gives false.
                Assert.True(SubsriptionPurchaseService.Delete(context, userId, saved.Id));
                context.SaveChanges();
                Assert.False(SubsriptionPurchaseService.Delete(context, userId, saved.Id));
                Assert.Equal(new[] { pending.Id }, SubsriptionPurchaseService.Find(context, userId: userId).Select(x => x.PurchaseId));
            }
        }

        [Fact]
        public void SettingsAreCreatedUpdatedAndRemoved()
        {
            using (var context = TestDatabase.Open())
            {
                CustomSettingsService.Create(context, 7, "a");
                context.SaveChanges();
            }

            using (var context = TestDatabase.Open())
            {
                Assert.Equal("a", CustomSettingsService.Find(context, 7).Value);
                // Key 7 exists, so it is updated to "b"; key 8 does not, so it is created with
                // "c".
                CustomSettingsService.UpdateOrCreate(context, 7, "b");
                CustomSettingsService.UpdateOrCreate(context, 8, "c");
                context.SaveChanges();
            }

            using (var context = TestDatabase.Open())
            {
                Assert.Equal("b", CustomSettingsService.Query(context, 7).Single().Value);
                Assert.Equal(8, CustomSettingsService.Query(context, value: "c").Single().Key);
                // Remove only marks the setting; it is gone from Find after the save.
                CustomSettingsService.Remove(context, CustomSettingsService.Find(context, 7));
                context.SaveChanges();
                Assert.Null(CustomSettingsService.Find(context, 7));
            }
        }
    }
}
