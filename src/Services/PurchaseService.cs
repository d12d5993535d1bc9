/*
 * Static lookups and creation for purchase rows. The FirstOrDefault overloads and LastOrDefault
 * match by id, by transaction plus user plus system, or by system plus receipt. Find combines
 * optional filters into one query, and GetCodeFromString turns a free-text list of transaction ids
 * into lower-case codes for it. Create builds a Purchase and adds it to the context without
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellerix.Purchases.DAL.Models;
using Sellerix.Purchases.Global.Common.Enums;

namespace Sellerix.Purchases.DAL.Services
{
    public class PurchaseService
    {
        /// <summary>
        /// Separator characters for transaction id lists: space, comma, slash, semicolon and line
        /// breaks.
        /// </summary>
        public static readonly char[] Separate = { ' ', ',', '/', ';', '\n', '\r' };

        public static Purchase FirstOrDefault(long id, PurchaseContext context)
        {
            return context.Purchases.FirstOrDefault(x => x.Id == id);
        }

        public static Purchase FirstOrDefault(PurchaseContext context, string transactionId, long userId, PurchaseSystemType purchaseSystemType)
        {
            // PurchaseSystemType is cast to short so it can be compared with the stored column.
            return context.Purchases.FirstOrDefault(x => x.TransactionId == transactionId && x.UserId == userId && x.PurchaseSystem == (short)purchaseSystemType);
        }

        public static Purchase LastOrDefault(PurchaseContext context, long userId, PurchaseSystemType purchaseSystemType)
        {
            // The newest purchase for this user and system is taken to be the one with the highest
            // Id.
            return
                context.Purchases.OrderByDescending(x => x.Id).FirstOrDefault(x => x.UserId == userId && x.PurchaseSystem == (short)purchaseSystemType);
        }

        public static Purchase FirstOrDefault(PurchaseSystemType purchaseType, string receipt,
            PurchaseContext context)
        {
            // A null receipt returns null without querying.
            if (receipt == null)
            {
                return null;
            }

            return context.Purchases.FirstOrDefault(x => x.PurchaseSystem == (short)purchaseType && x.Receipt.Equals(receipt));
        }

        public static IQueryable<Purchase> Find(PurchaseContext context,
            string transactionIdFilter = null,
            long? userId = null,
            List<string> shopItemTypes = null,
            List<PurchaseSystemType> purchaseSystemTypes = null,
            List<PurchaseStatusType> purchaseStatusTypes = null,
            int? completedOnFrom = null,
            int? completedOnTo = null,
            long? idFrom = null,
            long? idTo = null)
        {
            IQueryable<Purchase> query = context.Purchases;

            if (!string.IsNullOrEmpty(transactionIdFilter))
            {
                // A non-empty transaction id filter returns at once with only that condition, so
                // every other filter passed with it is ignored. Stored ids are lowered to match
                // the lower-case codes.
                List<string> transactionIds = GetCodeFromString(transactionIdFilter).ToList();

                return query.Where(x => transactionIds.Contains(x.TransactionId.ToLower()));
            }

            if (userId != null)
            {
                query = query.Where(x => x.UserId == userId.Value);
            }

            if (shopItemTypes?.Count > 0)
            {
                query = query.Where(x => shopItemTypes.Contains(x.PackageId));
            }

            if (purchaseSystemTypes?.Count > 0)
            {
                IEnumerable<short> purchaseSystems = purchaseSystemTypes.Select(x => (short)x);
                query = query.Where(x => purchaseSystems.Contains(x.PurchaseSystem));
            }

            if (purchaseStatusTypes?.Count > 0)
            {
                query = query.Where(x => purchaseStatusTypes.Contains(x.Status));
            }

            if (completedOnFrom != null)
            {
                // Both Created bounds are inclusive: completedOnFrom 100 and completedOnTo 200
                // keep rows whose Created is from 100 to 200.
                query = query.Where(x => x.Created >= completedOnFrom.Value);
            }

            if (completedOnTo != null)
            {
                query = query.Where(x => x.Created <= completedOnTo.Value);
            }

            if (idFrom.HasValue)
            {
                query = query.Where(x => x.Id >= idFrom.Value);
            }

            if (idTo.HasValue)
            {
                query = query.Where(x => x.Id <= idTo.Value);
            }

            return query;
        }

        public static IEnumerable<string> GetCodeFromString(string str)
        {
            // Example: "AB12, cd34;;EF/" loses the trailing slash in the trim and splits into
            // AB12, cd34 and EF. The empty piece between the semicolons is dropped, and the codes
            // come out as ab12, cd34 and ef.
            string[] codes = str.Trim(Separate).Split(Separate, StringSplitOptions.RemoveEmptyEntries);

            return codes.Select(x => x.ToLower().Trim(Separate));
        }

        public static Purchase Create(IDbContext context,
            long userId,
            string transactionId,
            string response,
            PurchaseStatusType purchaseStatus,
            short purchaseType,
            string receipt,
            string packageId,
            string packageInfo,
            float hardPrice,
            string price)
        {
            var purchase = new Purchase(userId, purchaseType, purchaseStatus, receipt, transactionId, response,
                packageId, packageInfo, hardPrice, price);

            // Add marks the purchase as Added and returns it. Id is assigned only when the context
            // saves.
            return context.Purchases.Add(purchase);
        }
    }
}
