/*
 * Static lookups, creation and deletion for subscription rows. Find narrows by user and by
 * purchase when given, FirstOrDefault matches both keys, and Delete uses that lookup before
 * removing the row. Creations and removals take effect only when the context is saved.
 */
using System.Linq;
using Sellerix.Purchases.DAL.Models;

namespace Sellerix.Purchases.DAL.Services
{
    public class SubsriptionPurchaseService
    {
        /// <summary>
        /// Returns the Purchase row with this id, not a subscription row.
        /// </summary>
        public static Purchase FirstOrDefault(long id, PurchaseContext context)
        {
            return context.Purchases.FirstOrDefault(x => x.Id == id);
        }

        public static SubsriptionPurchase FirstOrDefault(PurchaseContext context, long purchaseId, long userId)
        {
            return context.SubsriptionPurchases.FirstOrDefault(x => x.PurchaseId == purchaseId && x.UserId == userId);
        }

        public static IQueryable<SubsriptionPurchase> Find(PurchaseContext context, long? purchaseId = null, long? userId = null)
        {
            IQueryable<SubsriptionPurchase> query = context.SubsriptionPurchases;

            if (userId != null)
            {
                query = query.Where(x => x.UserId == userId.Value);
            }

            if (purchaseId.HasValue)
            {
                query = query.Where(x => x.PurchaseId == purchaseId.Value);
            }

            return query;
        }

        public static SubsriptionPurchase Create(PurchaseContext context, long userId, long purchaseId, int expiredAt)
        {
            var subsriptionPurchase = new SubsriptionPurchase(userId, purchaseId, expiredAt);

            return context.SubsriptionPurchases.Add(subsriptionPurchase);
        }

        public static SubsriptionPurchase Create(PurchaseContext context, Purchase purchase, long userId, int expiredAt)
        {
            // PurchaseId is left unset, and Entity Framework takes it from the linked Purchase
            // when saving. This overload therefore fits a purchase added in the same unit of work
            // that has no Id yet.
            var subsriptionPurchase = new SubsriptionPurchase {UserId = userId, Purchase = purchase, ExpiredAt = expiredAt};

            return context.SubsriptionPurchases.Add(subsriptionPurchase);
        }

        /// <summary>
        /// Takes userId before purchaseId, the reverse of FirstOrDefault's order, and returns false
        /// when no matching row exists.
        /// </summary>
        public static bool Delete(PurchaseContext context, long userId, long purchaseId)
        {
            var existingSubsriptionPurchase = FirstOrDefault(context, purchaseId, userId);
            if (existingSubsriptionPurchase == null)
            {
                return false;
            }

            context.SubsriptionPurchases.Remove(existingSubsriptionPurchase);

            return true;
        }
    }
}
