/*
 * An Entity Framework context over purchases, custom settings and subscription purchases. Its
 * static constructor runs before any instance exists and turns off database initialization, so
 * this context never creates or changes the schema. SaveChanges reports validation failures and
 * then passes the exception on.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using Sellerix.Logger;
using Sellerix.Purchases.DAL.Models;

namespace Sellerix.Purchases.DAL
{
    public class PurchaseContext : DbContext, IDbContext
    {
        public class Initializer : IDatabaseInitializer<PurchaseContext>
        {
            /// <summary>
            /// Does nothing, so a context that uses this initializer leaves the database as it is.
            /// </summary>
            public void InitializeDatabase(PurchaseContext context)
            {
                
            }
        }

        static PurchaseContext()
        {
            Database.SetInitializer<PurchaseContext>(null);
        }

        public PurchaseContext() : this("PurchaseEntities")
        {
        }

        public PurchaseContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
            // Lets virtual navigation properties such as SubsriptionPurchase.Purchase load on
            // first access.
            Configuration.LazyLoadingEnabled = true;
        }

        public DbSet<Purchase> Purchases { get; set; }

        public DbSet<CustomSetting> CustomSettings { get; set; }

        public DbSet<SubsriptionPurchase> SubsriptionPurchases { get; set; }

        /// <summary>
        /// Returns entries the context has added but not yet saved. The filter runs over tracked
        /// entries in memory and reads nothing from the database.
        /// </summary>
        public IEnumerable<DbEntityEntry<T>> Added<T>() where T : class
        {
            return ChangeTracker.Entries<T>().Where(e => e.State == EntityState.Added);
        }

        public static PurchaseContext Create()
        {
            return new PurchaseContext();
        }

        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                foreach (DbEntityValidationResult item in ex.EntityValidationErrors)
                {
                    Log.e($"Entity of type \"{item.Entry.Entity.GetType().Name}\" in state \"{item.Entry.State}\" has the following validation errors:");
                    foreach (DbValidationError ve in item.ValidationErrors)
                    {
                        Log.e("- Property: \"" + ve.PropertyName + "\", Error: \"" + ve.ErrorMessage + "\"");
                    }
                }

                // A bare throw rethrows the same exception with its stack intact, so callers still
                // see the failure.
                throw;
            }
        }
    }
}
