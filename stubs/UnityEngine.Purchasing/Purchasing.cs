// Stand-in for Unity's IAP (store) API: it answers unpaid; only a test may make it pay.
// Initialisation succeeds with the products asked for, each at StandInPrice; every
// purchase ends in IStoreListener.OnPurchaseFailed(product, PaymentDeclined), unless a test has
// called UnityPurchasing.StandInAnswerPaid(true), in which case ProcessPurchase is called instead.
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
        public ProductDefinition(string id) { this.id = id; }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString) { localizedPriceString = priceString; }

        public string localizedPriceString { get; private set; }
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
        public bool availableToPurchase { get; private set; }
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
            // The modules passed in are ignored in this stub and every call returns a new empty
            // builder, unlike Unity IAP, which uses the modules to pick the stores it talks to.
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> definitions { get { return m_Products; } }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped in this stub: the definition keeps only the id, unlike
            // Unity IAP, whose definitions also record the type.
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The stand-in's price, the same for every product.
        public const string StandInPrice = "$0.99";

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
            List<Product> products = new List<Product>();
            foreach (ProductDefinition def in builder.definitions)
                products.Add(new Product(def, new ProductMetadata(StandInPrice)));

            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
            // This stub calls OnInitialized at once, inside Initialize, and never calls
            // OnInitializeFailed, unlike Unity IAP, which initialises asynchronously and may
            // report failure.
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

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            m_Products = products;
        }

        public ProductCollection products { get { return m_Products; } }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.answerPaid)
            {
                // The store's own dialog tells the player; here it is a log line.
                Debug.Log("Store: purchase of " + product.definition.id + " failed: " + PurchaseFailureReason.PaymentDeclined);
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            // The PurchaseProcessingResult the listener returns is ignored in this stub, unlike
            // Unity IAP, which keeps a Pending purchase open until it is confirmed.
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
