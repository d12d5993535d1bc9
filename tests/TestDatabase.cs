using System;
using System.Data.Entity;
using System.IO;
using System.Runtime.CompilerServices;
using Sellerix.Purchases.DAL;
using Sellerix.Purchases.DAL.Migrations;
using Sellerix.Purchases.DAL.Models;
using Sellerix.Purchases.DAL.Services;
using Sellerix.Purchases.Global.Common.Enums;
using SqliteStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sellerix.Purchases.DAL.Tests
{
    /// <summary>
    /// The tests share the "PurchaseEntities" SQLite file in the test folder, built anew once per
    /// run; each test keeps to its own user ids.
    /// </summary>
    public static class TestDatabase
    {
        private static bool migrated;
        private static long lastUserId = DateTime.UtcNow.Ticks;

        [ModuleInitializer]
        internal static void SetStandIn()
        {
            DbConfiguration.SetConfiguration(new SqliteConfiguration());
        }

        /// <summary>
        /// Deletes the database file and runs the migrations on the empty one.
        /// </summary>
        public static void Recreate()
        {
            File.Delete("PurchaseEntities.db");
            Migrate.RunMigrations();
            migrated = true;
        }

        public static PurchaseContext Open()
        {
            if (!migrated)
            {
                Recreate();
            }

            return new PurchaseContext();
        }

        public static long NewUserId()
        {
            return ++lastUserId;
        }

        public static Purchase AddPurchase(PurchaseContext context, long userId, string transactionId,
            PurchaseSystemType system = PurchaseSystemType.GooglePlay, PurchaseStatusType status = PurchaseStatusType.Completed,
            string receipt = null, string price = "1.99")
        {
            return PurchaseService.Create(context, userId, transactionId, "{}", status, (short)system, receipt,
                "gems", "{}", 1.99f, price);
        }
    }
}
