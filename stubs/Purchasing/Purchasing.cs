// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing store: Initialize answers with the
// configured products priced from UnityPurchasing.Prices (0.99 USD when a product has none). It
// answers unpaid: InitiatePurchase always ends in OnPurchaseFailed (PaymentDeclined). Only a
// test's own call of UnityPurchasing.Store.Pay(productId) lets a purchase through to
// ProcessPurchase; a Pending result keeps it in Store.Pending until ConfirmPendingPurchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable exists in this stub; Unity IAP's ProductType also has NonConsumable and
    /// Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The type is dropped and only the id is kept, unlike Unity IAP, which records the type in
        /// the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's prices in USD, by product id.</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();

        /// <summary>The store of the last successful Initialize.</summary>
        public static StoreController Store { get; private set; }

        /// <summary>
        /// In this stub the listener is called before Initialize returns, whereas Unity IAP reports
        /// initialization later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.productIds.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            Store = new StoreController(listener);
            foreach (var id in builder.productIds)
            {
                var price = Prices.TryGetValue(id, out var p) ? p : 0.99m;
                Store.products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    metadata = new ProductMetadata
                    {
                        localizedPrice = price,
                        localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                        isoCurrencyCode = "USD"
                    },
                    availableToPurchase = true
                });
            }

            listener.OnInitialized(Store, Store);
        }
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>Paid purchases the app has not confirmed yet.</summary>
        public readonly List<Product> Pending = new List<Product>();

        internal StoreController(IStoreListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// The payload is ignored here.
        /// </summary>
        public void InitiatePurchase(string productId, string payload)
        {
            _listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>Host or test side: the buyer pays for the product, and the app is told.</summary>
        public PurchaseProcessingResult Pay(string productId)
        {
            var product = products.WithID(productId);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") +
                              "\"}";
            var result = _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            if (result == PurchaseProcessingResult.Pending)
            {
                Pending.Add(product);
            }

            return result;
        }

        public void ConfirmPendingPurchase(Product product)
        {
            Pending.Remove(product);
        }
    }
}
