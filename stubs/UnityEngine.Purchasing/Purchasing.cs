// Stand-in for Unity's IAP (store) API: it answers unpaid; only a test may make it pay.
// Initialisation succeeds with the products asked for (prices from a plain table below); every
// purchase ends in IStoreListener.OnPurchaseFailed(product, PaymentDeclined), unless a test has
// called UnityPurchasing.StandInAnswerPaid(true), in which case ProcessPurchase is called instead.
using System;
using System.Collections.Generic;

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

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product[] all { get { return m_Products.ToArray(); } }

        public Product WithID(string id)
        {
            foreach (Product p in m_Products)
                if (p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;

        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            if (s_Instance == null) s_Instance = new StandardPurchasingModule();
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> definitions { get { return m_Products; } }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // A second AddProduct with the same id replaces the first, as the store keeps one per id.
            m_Products.RemoveAll(d => d.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The stand-in's price list (id -> localized price string); other ids get DefaultPrice.
        private static readonly Dictionary<string, string> s_PriceTable = new Dictionary<string, string>
        {
            { "buy_10_pearls", "$0.99" },
            { "buy_52_pearls", "$4.99" },
            { "buy_160_pearls", "$14.99" },
        };

        private const string DefaultPrice = "$0.99";

        private static bool s_AnswerPaid;

        // Test hook: only a test's own call sets it. When true, purchases call ProcessPurchase
        // instead of OnPurchaseFailed(PaymentDeclined).
        public static void StandInAnswerPaid(bool paid)
        {
            s_AnswerPaid = paid;
        }

        internal static bool answerPaid { get { return s_AnswerPaid; } }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");

            List<Product> products = new List<Product>();
            foreach (ProductDefinition def in builder.definitions)
            {
                string price;
                if (!s_PriceTable.TryGetValue(def.id, out price)) price = DefaultPrice;
                decimal amount = decimal.Parse(price.TrimStart('$'), System.Globalization.CultureInfo.InvariantCulture);
                products.Add(new Product(def, new ProductMetadata(price, def.id, string.Empty, "USD", amount)));
            }

            if (products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, new StandInExtensionProvider());
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;
        private int m_NextTransaction = 1;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            m_Products = products;
        }

        public ProductCollection products { get { return m_Products; } }

        public void InitiatePurchase(Product product)
        {
            if (product == null || m_Products.WithID(product.definition.id) != product || !product.availableToPurchase)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!UnityPurchasing.answerPaid)
            {
                // The store's own dialog tells the player; here it is a log line.
                Debug.Log("Store: purchase of " + product.definition.id + " failed: " + PurchaseFailureReason.PaymentDeclined);
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            product.transactionID = "stand-in-" + m_NextTransaction++;
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
