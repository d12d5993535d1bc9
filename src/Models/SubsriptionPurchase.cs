/*
 * Links a user to the purchase behind a subscription and records when that subscription ends.
 * UserId and PurchaseId together identify the row, and the Purchase navigation reaches the full
 * purchase record.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.Purchases.DAL.Models
{
    public class SubsriptionPurchase
    {
        /// <summary>
        /// Both key parts use DatabaseGenerated None, so the caller must supply them. Column Order
        /// puts UserId first in the composite key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long UserId { get; set; }

        [Key]
        [Column(Order = 10)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long PurchaseId { get; set; }

        /// <summary>
        /// Дата окончания подписки
        /// </summary>
        public int ExpiredAt { get; set; }

        public virtual Purchase Purchase { get; set; }

        public SubsriptionPurchase() { }

        public SubsriptionPurchase(long userId, long purchaseId, int expiredAt)
            : this()
        {
            UserId = userId;
            PurchaseId = purchaseId;
            ExpiredAt = expiredAt;
        }

        public override string ToString()
        {
            return $"User id = {UserId}, purchaId = {PurchaseId}, expiredAt = {ExpiredAt}.";
        }
    }
}
