// Stand-in for the engine's in-app purchase module (UnityEngine.Purchasing), a billing service that is not
// rebuilt. Initialize answers OnInitialized on a later frame with the builder's products, priced from the
// host's store listing. Every purchase is declined (unpaid) unless a test's own call to PayNextPurchase
// says otherwise. Apple's RestoreTransactions finds nothing to restore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's listing: product id to its localized price, as the host gives it.</summary>
        public static readonly Dictionary<string, string> StoreListing = new Dictionary<string, string>();

        static bool payNext;

        /// <summary>For a test's own call only: the next purchase is answered as paid.</summary>
        public static void PayNextPurchase() => payNext = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (var id in builder.ids)
                store.products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    metadata = new ProductMetadata { localizedPriceString = StoreListing.TryGetValue(id, out var p) ? p : "" },
                    availableToPurchase = true
                });
            Console.WriteLine("[store] initialize " + string.Join(", ", builder.ids));
            // Initialization here always succeeds, and an id missing from StoreListing gets an
            // empty price; the real module can answer OnInitializeFailed instead.
            EngineHost.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                bool paid = payNext;
                payNext = false;
                Console.WriteLine("[store] purchase " + product.definition.id + (paid ? ": paid" : ": declined"));
                EngineHost.Later(() =>
                {
                    // The result of ProcessPurchase is dropped, so answering Pending changes
                    // nothing; the real module keeps a Pending purchase and delivers it again
                    // until it is confirmed.
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                Console.WriteLine("[store] restore: nothing to restore");
                EngineHost.Later(() => callback(true));
            }
        }
    }
}
