// Stand-in for Unity IAP (UnityEngine.Purchasing): an app store whose catalogue (price and currency per
// product id) is the embedded resource "catalog.json". It answers on the next frame, and every purchase
// comes back unpaid (PaymentDeclined) unless a test has called ApprovePurchasesForTests(true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return Array.Find(all, product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(definition => definition.id == id);
            definitions.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool approvePurchases;

        static UnityPurchasing()
        {
            EngineLoop.Resetting += () => approvePurchases = false;
        }

        // Stand-in only: lets a test's purchases be paid.
        public static void ApprovePurchasesForTests(bool approve)
        {
            approvePurchases = approve;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, JsonElement> catalog = ReadCatalog();
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                JsonElement entry;
                if (catalog.TryGetValue(definition.id, out entry))
                {
                    decimal price = entry.GetProperty("price").GetDecimal();
                    string currency = entry.GetProperty("currency").GetString();
                    products.Add(new Product(definition, new ProductMetadata(price, currency), true));
                }
                else
                {
                    products.Add(new Product(definition, new ProductMetadata(0m, string.Empty), false));
                }
            }

            NextFrame.Run(() =>
            {
                if (!products.Exists(product => product.availableToPurchase))
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                listener.OnInitialized(new StoreController(listener, new ProductCollection(products.ToArray())), new ExtensionProvider());
            });
        }

        private static Dictionary<string, JsonElement> ReadCatalog()
        {
            var catalog = new Dictionary<string, JsonElement>();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("catalog.json"))
            {
                // Without the resource every product is unavailable, so Initialize reports
                // NoProductsAvailable.
                if (stream == null)
                {
                    Debug.LogWarning("The app store has no catalogue (resource catalog.json).");
                    return catalog;
                }
                using (JsonDocument document = JsonDocument.Parse(stream))
                {
                    foreach (JsonProperty product in document.RootElement.EnumerateObject())
                    {
                        catalog[product.Name] = product.Value.Clone();
                    }
                }
            }
            return catalog;
        }

        /// <summary>
        /// Offers no extensions; Unity IAP's provider hands out store-specific ones through
        /// GetExtension.
        /// </summary>
        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                // The test flag is read when the purchase starts, so changing it before the next
                // frame does not affect this purchase.
                bool approve = approvePurchases;
                NextFrame.Run(() =>
                {
                    if (product == null || !product.availableToPurchase)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (!approve)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                    else
                    {
                        string transaction = Guid.NewGuid().ToString("N");
                        // Has the Store/TransactionID/Payload shape of Unity IAP's unified
                        // receipt, but the payload is empty and the transaction id is a new random
                        // GUID.
                        product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"\"}";
                        // The returned result is ignored: there is no Pending value, so nothing
                        // waits for ConfirmPendingPurchase as it can in Unity IAP.
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                });
            }
        }
    }
}
