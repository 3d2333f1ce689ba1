// Stand-in for Unity IAP. The store is not rebuilt, and it answers unpaid: every product is available,
// none has a receipt, and a purchase fails. Only a test's own call makes a receipt or a processed purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PurchasingUnavailable }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
        public bool hasReceipt;

        /// <summary>
        /// The type argument is ignored, so a product keeps no type, unlike Unity's
        /// ProductDefinition, which records one.
        /// </summary>
        public Product(string id, ProductType type, bool hasReceipt)
        {
            definition = new ProductDefinition { id = id };
            availableToPurchase = true;
            this.hasReceipt = hasReceipt;
        }

        public override string ToString() { return definition.id; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public ProductCollection() { }
        /// <summary>Stand-in only: a test's own store, holding the products it makes.</summary>
        public ProductCollection(params Product[] products) { all.AddRange(products); }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id, type, false));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController store = new StoreController { listener = listener };
            store.products.all.AddRange(builder.products);
            // Initialization finishes inside this call, before Initialize returns, whereas Unity
            // IAP reports OnInitialized later and asynchronously.
            listener.OnInitialized(store, new Extensions());
        }

        class Extensions : IExtensionProvider { }

        class StoreController : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PurchasingUnavailable);
            }
        }
    }
}
