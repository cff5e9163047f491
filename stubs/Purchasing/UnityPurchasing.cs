// Stand-in for Unity IAP's store (UnityEngine.Purchasing). This is a billing stand-in that
// answers unpaid: a purchase is answered on the next DeliverPending() with OnPurchaseFailed
// (PaymentDeclined), unless a test has set StandInStore.s_bPays; then ProcessPurchase is called.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // Stand-in only: whether the store takes payment. Only a test's own code sets it.
    public static class StandInStore
    {
        public static bool s_bPays = false;
    }

    public static class UnityPurchasing
    {
        private class PendingPurchase
        {
            public IStoreListener m_Listener;
            public Product m_Product;
        }

        private static List<PendingPurchase> s_lPending = new List<PendingPurchase>();

        // Initialisation always succeeds, at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController(listener, builder.m_lProducts), new ExtensionProvider());
        }

        // Stands in for the engine's loop delivering store callbacks: the Player calls it once a
        // frame. Answers every purchase started before this call.
        public static void DeliverPending()
        {
            List<PendingPurchase> pending = s_lPending;
            s_lPending = new List<PendingPurchase>();
            foreach (PendingPurchase purchase in pending)
            {
                if (StandInStore.s_bPays)
                {
                    purchase.m_Listener.ProcessPurchase(new PurchaseEventArgs(purchase.m_Product));
                }
                else
                {
                    purchase.m_Listener.OnPurchaseFailed(purchase.m_Product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private class StoreController : IStoreController
        {
            private IStoreListener m_Listener;
            private ProductCollection m_Products;

            public StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
            {
                m_Listener = listener;
                m_Products = new ProductCollection(definitions);
            }

            public ProductCollection products
            {
                get { return m_Products; }
            }

            public void InitiatePurchase(Product product)
            {
                PendingPurchase purchase = new PendingPurchase();
                purchase.m_Listener = m_Listener;
                purchase.m_Product = product;
                s_lPending.Add(purchase);
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }
    }
}
