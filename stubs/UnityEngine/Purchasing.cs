// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: plain. The store knows the
// products it was configured with and the prices the host lists; it answers every purchase as
// unpaid unless a test's own call has set it to pay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            // The Google Play id is taken whatever the platform, falling back to the plain id,
            // whereas Unity IAP uses the id for the store it runs on.
            string storeId = storeIDs?.FirstOrDefault(p => p.Key == GooglePlay.Name).Value ?? id;
            products.Add(new Product(new ProductDefinition(id, storeId, type)));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; Unity IAP reports what the store returned.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        /// <summary>The device store's prices by product id; the host fills it.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
        private static bool pays;

        /// <summary>For a test's own call only: the store takes the next purchases as paid.</summary>
        public static void SetStorePaysForTest(bool value)
        {
            pays = value;
        }

        /// <summary>
        /// Unlike Unity IAP, which initializes asynchronously against the store and can report
        /// OnInitializeFailed, this stub calls OnInitialized before returning and never fails; a
        /// product missing from Prices gets an empty price string.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            foreach (Product product in builder.products)
            {
                product.metadata.localizedPriceString = Prices.TryGetValue(product.definition.id, out string price) ? price : string.Empty;
            }
            Store store = new Store(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (pays)
                {
                    // The Complete or Pending answer is ignored here, so a pending purchase is not
                    // redelivered as Unity IAP would do.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            // Nothing was ever paid on this device, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Receipt validation: the store stand-in has no receipts to check.</summary>
    public class IAPSecurityException : Exception
    {
    }
}
