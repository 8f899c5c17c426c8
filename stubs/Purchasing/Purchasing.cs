// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: products from catalog.json; every purchase answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable = 2, PaymentDeclined = 5 }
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
        void InitiatePurchase(string productId);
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
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped, so consumable and non-consumable products behave alike
            // here.
            definitions.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool payNext;

        static UnityPurchasing()
        {
            Host.Resetting += () => payNext = false;
        }

        // Test-only: the next purchase is answered paid (ProcessPurchase) instead of declined.
        public static void PayNextPurchase() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            var catalog = Catalog();
            foreach (var d in builder.definitions)
            {
                // A product whose id, after its last dot, has no catalog entry is left out of
                // products. Unity IAP fills products from the app store's answer instead.
                string key = d.id.Substring(d.id.LastIndexOf('.') + 1);
                string[] c;
                if (!catalog.TryGetValue(key, out c))
                    continue;
                store.products.list.Add(new Product { definition = d, metadata = new ProductMetadata { localizedTitle = c[0], localizedDescription = c[1], localizedPriceString = c[2] } });
            }
            Debug.Log("Store: initialized with " + store.products.list.Count + " products");
            // Called at once, even with no products. Unity IAP answers asynchronously and calls
            // OnInitializeFailed with NoProductsAvailable when no product can be bought.
            listener.OnInitialized(store, store);
        }

        static Dictionary<string, string[]> Catalog()
        {
            using (var s = typeof(UnityPurchasing).Assembly.GetManifestResourceStream("Purchasing.catalog.json"))
            {
                if (s == null)
                    return new Dictionary<string, string[]>();
                return JsonMapper.ToObject<Dictionary<string, string[]>>(new StreamReader(s).ReadToEnd());
            }
        }

        internal static bool TakePaid()
        {
            bool paid = payNext;
            payNext = false;
            return paid;
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        readonly ProductCollection collection = new ProductCollection();
        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(string productId)
        {
            var product = collection.WithID(productId);
            if (product == null)
            {
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            bool paid = UnityPurchasing.TakePaid();
            Debug.Log("Store: purchase of " + product.definition.id + (paid ? " paid" : " declined (unpaid)"));
            if (paid)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore asked; nothing to restore");
            // Reports false, which Unity IAP uses for a failed restore. There, a restore that
            // completes with nothing to restore reports true.
            callback(false);
        }
    }
}
