/*
 * Declares the Entity Framework context's shape: three entity sets, saving, and typed access to
 * added tracked entries.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Sellerix.Purchases.DAL.Models;

namespace Sellerix.Purchases.DAL {
    public interface IDbContext {
        DbSet<Purchase> Purchases { get; set; }
        DbSet<CustomSetting> CustomSettings { get; set; }
        DbSet<SubsriptionPurchase> SubsriptionPurchases { get; set; }

        int SaveChanges();
        /// <summary>
        /// Restricted to reference types because DbEntityEntry&lt;T&gt; requires a class.
        /// </summary>
        IEnumerable<DbEntityEntry<T>> Added<T>()
            where T : class;
    }
}
