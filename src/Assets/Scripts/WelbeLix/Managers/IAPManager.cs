/*
 * Connects the game to the store through Unity IAP. The first instance survives scene loads, and
 * later instances destroy themselves so that the store is initialized only once. The first
 * instance registers 18 consumable products: 12 red-chip packs (4 packs in 3 price rows), 3 gold
 * packs and 3 VIP packs. Initialization is asynchronous, and OnInitialized stores the controller
 * that every other static method depends on. Until it arrives, the price and currency getters
 * throw and purchases are logged and refused. A completed purchase is forwarded to the game server
 * with its receipt, currency and price, and is then reported to the store as complete.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeLix
{
    // The app store's products: red chips (four packs, each also sold with a x2 and x3 hot offer), gold chips
    // (three packs) and VIP (three packs). Prices come from the store; a paid purchase goes to the game server
    // with its receipt, and the server grants what was bought.
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        #region Fields

        /// <summary>
        /// The first instance to run Awake is kept; later instances destroy themselves.
        /// </summary>
        private static IAPManager instance;
        /// <summary>
        /// Static, so the static getters and purchase methods share the one controller delivered to
        /// the surviving instance.
        /// </summary>
        private static IStoreController controller;

        // By hot offer (x1, x2, x3), then by pack
        private static readonly string[][] redChipsIds =
        {
            new[] { "red_chips_1", "red_chips_2", "red_chips_3", "red_chips_4" },
            new[] { "red_chips_1_x2", "red_chips_2_x2", "red_chips_3_x2", "red_chips_4_x2" },
            new[] { "red_chips_1_x3", "red_chips_2_x3", "red_chips_3_x3", "red_chips_4_x3" }
        };
        private static readonly string[] goldChipsIds = { "gold_chips_1", "gold_chips_2", "gold_chips_3" };
        private static readonly string[] vipIds = { "vip_1", "vip_2", "vip_3" };

        #endregion

        #region Unity

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
                return;
            }

            // Stays null until the store calls OnInitialized, or for good if initialization fails.
            controller = null;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Three rows (x1, x2, x3) of four packs each.
            foreach (string[] ids in redChipsIds)
                AddProducts(builder, ids);
            AddProducts(builder, goldChipsIds);
            AddProducts(builder, vipIds);
            // Returns at once; the store later calls OnInitialized or OnInitializeFailed on this
            // object.
            UnityPurchasing.Initialize(this, builder);
        }

        private static void AddProducts(ConfigurationBuilder builder, string[] ids)
        {
            foreach (string id in ids)
                builder.AddProduct(id, ProductType.Consumable);
        }

        #endregion

        #region Get

        // discount: the hot offer's multiplier, 1 when there is none
        public static decimal[] GetPrices_RedChips(int discount)
        {
            // The multiplier is 1-based: discount 2 selects row 1, the x2 packs. A value of 0 or 4
            // throws IndexOutOfRangeException.
            return GetPrices(redChipsIds[discount - 1]);
        }

        public static decimal[] GetPrices_GoldChips()
        {
            return GetPrices(goldChipsIds);
        }

        public static decimal[] GetPrices_VIP()
        {
            return GetPrices(vipIds);
        }

        public static string GetCurrency_RedChips()
        {
            // Read from the first plain red pack only, not from each pack.
            return GetProduct(redChipsIds[0][0]).metadata.isoCurrencyCode;
        }

        public static string GetCurrency_GoldChips()
        {
            return GetProduct(goldChipsIds[0]).metadata.isoCurrencyCode;
        }

        public static string GetCurrency_VIP()
        {
            return GetProduct(vipIds[0]).metadata.isoCurrencyCode;
        }

        private static decimal[] GetPrices(string[] ids)
        {
            decimal[] prices = new decimal[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                prices[i] = GetProduct(ids[i]).metadata.localizedPrice;
            return prices;
        }

        private static Product GetProduct(string id)
        {
            // Fails loudly instead of returning null, so callers should only ask for prices after
            // initialization.
            if (controller == null)
                throw new InvalidOperationException("The store is not initialized");

            // WithID returns null for an id the store does not know.
            Product product = controller.products.WithID(id);
            if (product == null)
                throw new InvalidOperationException("The store has no product " + id);
            return product;
        }

        #endregion

        #region Purchase

        // discountIndex: 0 without a hot offer, 1 for x2, 2 for x3
        public static void PurchaseProduct_RedChips(int index, int discountIndex)
        {
            // Unlike the price getter, this row index is 0-based: index 2 with discountIndex 1
            // buys "red_chips_3_x2".
            Purchase(redChipsIds[discountIndex][index]);
        }

        public static void PurchaseProduct_GoldChips(int index)
        {
            Purchase(goldChipsIds[index]);
        }

        public static void PurchaseProduct_VIP(int index)
        {
            Purchase(vipIds[index]);
        }

        private static void Purchase(string id)
        {
            Product product = controller == null ? null : controller.products.WithID(id);
            // Covers both cases: the store is not initialized, or the product cannot be bought
            // right now. The request is logged and dropped instead of throwing.
            if (product == null || !product.availableToPurchase)
            {
                Debug.LogWarning("IAP: " + id + " cannot be bought now");
                return;
            }

            controller.InitiatePurchase(id);
        }

        #endregion

        #region Store callbacks

        public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
        {
            controller = storeController;
        }

        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            Debug.LogWarning("IAP: the store did not initialize: " + reason);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Product product = e.purchasedProduct;
            // Formatted with InvariantCulture, so the server always receives a dot as the decimal
            // separator (for example "4.99"), whatever the device's locale.
            FrontEndManager.instance.post_sendBuyChips(product.receipt, product.metadata.isoCurrencyCode,
                product.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture));
            // Complete is returned as soon as the post call returns, so the store does not keep
            // the transaction pending for a later confirmation.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.LogWarning("IAP: purchase of " + product.definition.id + " failed: " + reason);
        }

        #endregion
    }
}
