namespace Sellerix.Purchases.Global.Common.Enums
{
    /// <summary>
    /// The store a purchase comes from, stored as a short code in Purchase.PurchaseSystem.
    /// </summary>
    public enum PurchaseSystemType
    {
        GooglePlay = 1,
        AppStore = 2
    }
}
