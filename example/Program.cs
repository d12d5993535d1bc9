/*
 * Runs the data layer once, end to end, against a SQLite file. It chooses the SQLite configuration
 * and migrates, then creates two purchases in one context and saves them. It finds both again with
 * a comma-separated id list typed in a different case, adds a subscription and a setting, and
 * prints what it reads back. Last, it stages a purchase with an over-long price so that
 * SaveChanges throws a validation error, which is caught and printed.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using Sellerix.Common;
using Sellerix.Purchases.DAL.Migrations;
using Sellerix.Purchases.DAL.Models;
using Sellerix.Purchases.DAL.Services;
using Sellerix.Purchases.Global.Common.Enums;
using SqliteStandIn;

namespace Sellerix.Purchases.DAL.Example
{
    /// <summary>
    /// Runs the library on the SQLite stand-in; PurchaseEntities.db lies in the working folder.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // This must run before Entity Framework is first used; once EF has settled on a
            // configuration, setting another one throws.
            DbConfiguration.SetConfiguration(new SqliteConfiguration());
            Migrate.RunMigrations();
            Console.WriteLine("Migrated PurchaseEntities.db");

            using (var context = PurchaseContext.Create())
            {
                // The tick-based suffix keeps each run's transaction ids apart from rows left by
                // earlier runs on the same file, so the Find below returns just these two.
                string stamp = DateTime.UtcNow.Ticks.ToString();
                Purchase first = PurchaseService.Create(context, 42, "GPA.A-" + stamp, "{}", PurchaseStatusType.Completed,
                    (short)PurchaseSystemType.GooglePlay, "receipt-a", "gems", "{}", 1.99f, "1.99 USD");
                Purchase second = PurchaseService.Create(context, 42, "GPA.B-" + stamp, "{}", PurchaseStatusType.Pending,
                    (short)PurchaseSystemType.AppStore, "receipt-b", "coins", "{}", 4.99f, "4.99 USD");
                context.SaveChanges();
                Console.WriteLine("Saved: " + first);
                Console.WriteLine("Saved: " + second);

                // "gpa.a-" is lower case and the stored id is "GPA.A-"; the tests expect the list
                // to be split on commas and spaces and matched without regard to case, so both
                // purchases print.
                foreach (Purchase found in PurchaseService.Find(context, $"gpa.a-{stamp}, GPA.B-{stamp}"))
                {
                    Console.WriteLine("Found: " + found);
                }

                // 30 * 24 * 3600 = 2,592,000 seconds, so the subscription expires 30 days after
                // now in Unix seconds. first.Id is only set by the SaveChanges above.
                SubsriptionPurchaseService.Create(context, 42, first.Id, CustomDate.Now + 30 * 24 * 3600);
                CustomSettingsService.UpdateOrCreate(context, 1, "maintenance=off");
                context.SaveChanges();
                Console.WriteLine("Subscription: " + SubsriptionPurchaseService.FirstOrDefault(context, first.Id, 42));
                Console.WriteLine("Setting 1: " + CustomSettingsService.Find(context, 1).Value);

                // The 65-character price is one over the 64-character limit that UpdateToModel
                // gives Price. Create only stages the row, so the failure comes at the save below,
                // after the earlier rows are already stored.
                PurchaseService.Create(context, 42, "GPA.C-" + stamp, "{}", PurchaseStatusType.Pending,
                    (short)PurchaseSystemType.GooglePlay, "receipt-c", "gems", "{}", 1.99f, new string('9', 65));
                try
                {
                    context.SaveChanges();
                }
                catch (DbEntityValidationException ex)
                {
                    Console.WriteLine("Not saved: " + ex.Message);
                }
            }
        }
    }
}
