// Stand-in for Unity IAP receipt types (UnityEngine.Purchasing.Security): the receipt shapes only; nothing here ever validates a receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public DateTime purchaseDate { get; }
        public string transactionID { get; }
    }
}
