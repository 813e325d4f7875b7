/*
 * Stand-in for the app store's purchasing service: initialising always succeeds and hands the
 * listener a controller; every purchase is refused as unpaid through OnPurchaseFailed. Nothing
 * here can be switched to paid.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }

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

    public class Product
    {
        public Product(ProductDefinition definition) => this.definition = definition;
        public ProductDefinition definition { get; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            // The listener gets OnInitialized before Initialize returns, whereas the real
            // purchasing service answers later, asynchronously.
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly List<ProductDefinition> products;

            internal Store(IStoreListener listener, List<ProductDefinition> products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Debug.Log("[store] " + productId + " refused: unpaid");
                ProductDefinition definition = products.FirstOrDefault(p => p.id == productId) ?? new ProductDefinition(productId, ProductType.Consumable);
                listener.OnPurchaseFailed(new Product(definition), PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
