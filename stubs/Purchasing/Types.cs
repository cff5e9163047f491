// Stand-ins for Unity IAP's listener, product and configuration types (UnityEngine.Purchasing),
// used by the billing stand-in in UnityPurchasing.cs, which answers unpaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable exists here, while Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    // Initialisation never fails here, so no reason is ever given.
    public enum InitializationFailureReason
    {
    }

    /// <summary>
    /// Only PaymentDeclined exists here, while Unity IAP has more reasons, such as UserCancelled.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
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
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    /// <summary>
    /// This Product holds only its definition, while Unity IAP's Product also carries store
    /// metadata, a receipt and availability.
    /// </summary>
    public class Product
    {
        public readonly ProductDefinition definition;

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private List<Product> m_lProducts = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                m_lProducts.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            foreach (Product product in m_lProducts)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> m_lProducts = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored, and each call returns a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_lProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }
}
