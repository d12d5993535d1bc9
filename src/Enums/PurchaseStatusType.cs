namespace Sellerix.Purchases.Global.Common.Enums
{
    /// <summary>
    /// Stored in the int column Purchases.Status.
    /// </summary>
    public enum PurchaseStatusType
    {
        Pending = 0,
        Completed = 1
    }
}
