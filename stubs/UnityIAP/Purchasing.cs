// Stand-in for Unity IAP (UnityEngine.Purchasing, Unity's in-app purchasing package): billing that answers UNPAID. Products exist with metadata, none is ever owned, every purchase fails (PaymentDeclined), restore restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
        }

        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The title is the product id, and the price and description strings are empty,
            // whereas the real package fills metadata from the store.
            metadata = new ProductMetadata(string.Empty, definition.id, string.Empty);
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// This is true for every product, whatever the store holds.
        /// </summary>
        public bool availableToPurchase => true;

        /// <summary>False: nothing is ever bought here, so no product has a receipt.</summary>
        public bool hasReceipt => false;

        public string receipt => null;
    }

    public class ProductCollection
    {
        readonly Product[] _products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToArray();
        }

        public Product[] all => (Product[])_products.Clone();

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Both module arguments are ignored, and the builder only collects product
            // definitions.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.RemoveAll(p => p.id == id);
            _products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IEnumerable<ProductDefinition> Definitions => _products;
    }

    public static class UnityPurchasing
    {
        /// <summary>Initialises the store at once: the listener gets OnInitialized with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Definitions.Select(d => new Product(d)));
            Debug.Log("Purchasing: store initialised with " + store.products.all.Length + " product(s); nothing can be bought here");
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store: every purchase is declined; restoring finds nothing.</summary>
    sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchasing: purchase of " + (product == null ? "null" : product.definition.id) + " declined (no payment here)");
            // The failure is reported to the listener inside this call: ProductUnavailable for a
            // null product, and PaymentDeclined for any other.
            _listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Purchasing: restore finished, nothing to restore");
            // The callback runs inside this call with true, and a null callback is skipped.
            if (callback != null) callback(true);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}
