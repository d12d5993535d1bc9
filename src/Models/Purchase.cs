/*
 * An entity for one recorded purchase: who bought, through which purchase system, its status,
 * receipt and transaction data, package and price. The full constructor chains to the
 * parameterless one, so every new instance gets Created from CustomDate.Now before its other
 * fields are set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Sellerix.Common;
using Sellerix.Purchases.Global.Common.Enums;

namespace Sellerix.Purchases.DAL.Models
{
    public class Purchase
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public short PurchaseSystem { get; set; }

        public PurchaseStatusType Status { get; set; }

        public string Receipt { get; set; }

        /// <summary>
        /// Entity Framework checks MaxLength limits when saving. A longer value makes SaveChanges
        /// throw and log the offending property.
        /// </summary>
        [MaxLength(512)]
        public string TransactionId { get; set; }

        public string Response { get; set; }

        public string PackageId { get; set; }

        /// <summary>
        /// 40 * 1024 allows up to 40960 characters.
        /// </summary>
        [MaxLength(40 * 1024)]
        public string PackageInfo { get; set; }

        public float HardPrice { get; set; }

        [MaxLength(64)]
        public string Price { get; set; }

        public int Created { get; set; }

        /// <summary>
        /// A typed view over the stored short PurchaseSystem. NotMapped keeps it out of the table,
        /// and both accessors convert through a cast.
        /// </summary>
        [NotMapped]
        public PurchaseSystemType PurchaseSystemType
        {
            get { return (PurchaseSystemType)PurchaseSystem; }
            set { PurchaseSystem = (byte)value; }
        }

        public Purchase()
        {
            Created = CustomDate.Now;
        }

        public Purchase(long userId, short purchaseSystem, PurchaseStatusType status, string receipt, string transactionId,
            string response, string packageId, string packageInfo, float hardPrice, string price)
            : this()
        {
            UserId = userId;
            PurchaseSystem = purchaseSystem;
            Status = status;
            Receipt = receipt;
            TransactionId = transactionId;
            Response = response;
            PackageId = packageId;
            PackageInfo = packageInfo;
            HardPrice = hardPrice;
            Price = price;
        }

        public override string ToString()
        {
            return $"Id = {Id}, user id = {UserId}, purchaSesystem = {PurchaseSystem}, status = {Status}, transaction id = {TransactionId}.";
        }
    }
}
