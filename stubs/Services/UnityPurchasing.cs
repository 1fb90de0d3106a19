// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): a plain billing
// stand-in, no store. Initialize answers at once with the products the builder asked for; those in
// catalog.txt (beside the program: id|title|price string) can be bought, with that metadata. Every purchase answers unpaid (OnPurchaseFailed, PaymentDeclined) unless a test's own
// code has set StandInStore.payForTests; then ProcessPurchase is called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }
}

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>Only a test sets this; while false every purchase is declined.</summary>
        public static bool payForTests;

        /// <summary>The store's products by id, read from catalog.txt on each Initialize.</summary>
        internal static Dictionary<string, ProductMetadata> ReadCatalog()
        {
            Dictionary<string, ProductMetadata> catalog = new Dictionary<string, ProductMetadata>();
            string path = Path.Combine(AppContext.BaseDirectory, "catalog.txt");
            if (!File.Exists(path))
                return catalog;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('|');
                if (f.Length < 3)
                    continue;
                catalog[f[0].Trim()] = new ProductMetadata(f[1], f[2]);
            }
            return catalog;
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    /// <summary>Store-specific ids of a product: id per store name.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                byStore[store] = id;
        }

        IEnumerator IEnumerable.GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// The modules passed in are ignored here, unlike Unity IAP, where they decide which store
        /// the products are configured for.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The stand-in store answers as Apple's on Apple platforms, else as Google Play.
            string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
                ? AppleAppStore.Name : GooglePlay.Name;
            string storeSpecificId;
            if (storeIDs == null || !storeIDs.byStore.TryGetValue(store, out storeSpecificId))
                storeSpecificId = id;
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; private set; }
        public string localizedPriceString { get; private set; }
        public string localizedDescription { get; private set; }

        /// <summary>
        /// Only a title and a price string are kept here, and the description is always empty;
        /// Unity IAP's metadata also carries a description from the store, a numeric price and an
        /// ISO currency code.
        /// </summary>
        public ProductMetadata(string title, string priceString)
        {
            localizedTitle = title;
            localizedPriceString = priceString;
            localizedDescription = string.Empty;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata ?? new ProductMetadata(string.Empty, string.Empty);
            availableToPurchase = metadata != null;
        }
    }

    public class ProductCollection
    {
        readonly Product[] all;

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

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

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The listener is answered before this call returns, while Unity IAP answers later, once
        /// the store has replied, so code that sets state after Initialize runs after OnInitialized
        /// here.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, ProductMetadata> catalog = StandInStore.ReadCatalog();
            Product[] products = builder.products.ConvertAll(d =>
            {
                ProductMetadata metadata;
                catalog.TryGetValue(d.id, out metadata);
                return new Product(d, metadata);
            }).ToArray();
            if (!Array.Exists(products, p => p.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInController controller = new StandInController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>One listener's connection to the stand-in store; also its Apple extension.</summary>
    class StandInController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        readonly List<Product> owned = new List<Product>();

        public ProductCollection products { get; private set; }

        public StandInController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (!product.availableToPurchase)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (!StandInStore.payForTests)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else
            {
                if (product.definition.type != ProductType.Consumable && !owned.Contains(product))
                    owned.Add(product);
                // The returned result is ignored. The enum has only Complete, whereas Unity IAP
                // also offers Pending, which keeps a purchase open until ConfirmPendingPurchase.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>Hands the non-consumables and subscriptions bought here to ProcessPurchase again.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in owned)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            callback(true);
        }
    }
}
