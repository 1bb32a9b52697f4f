// Stand-in for Unity IAP's store controller (UnityEngine.Purchasing.IStoreController), headless: nothing is ever paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        ProductUnavailable, PaymentDeclined
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    /// <summary>
    /// An in-memory store listing a fixed catalogue. A purchase is recorded, takes the app to the
    /// background and back as a store's purchase dialog does, and is answered as failed
    /// (PaymentDeclined, or ProductUnavailable for an unknown id); no payment happens.
    /// </summary>
    public class StandInStore : IStoreController
    {
        public ProductCollection products { get; private set; }

        /// <summary>Stand-in record: the product id of every purchase asked for, in order.</summary>
        public readonly List<string> RequestedPurchases = new List<string>();

        /// <summary>Raised for every purchase asked for; the product is null for an unknown id.</summary>
        public event Action<Product, PurchaseFailureReason> PurchaseFailed;

        public StandInStore(params Product[] catalogue)
        {
            products = new ProductCollection(catalogue);
        }

        public void InitiatePurchase(string productId)
        {
            RequestedPurchases.Add(productId);
            Product product = products.WithID(productId);
            Headless.Away(0);
            if (PurchaseFailed != null)
            {
                PurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
