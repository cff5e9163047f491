/*
 * Constructing a Purchaser makes it the static instance, registers every pack of s_aProducts with
 * Unity IAP and starts store initialisation with itself as the listener. Purchases can start only
 * once OnInitialized has stored the controller. BuyProduct raises one in-progress flag, and
 * ProcessPurchase or OnPurchaseFailed lowers it, so only one purchase runs at a time.
 * ProcessPurchase looks up the bought id in s_aProducts to find how many bucks to credit.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Stores
{
    /// <summary>
    /// The in-app store: sells the packs of bucks through Unity IAP and is its listener. A
    /// processed purchase pays the pack's bucks into the wallet and saves the game.
    /// </summary>
    public class Purchaser : IStoreListener
    {
        public static Purchaser s_Instance = null;

        /// <summary>
        /// Seven packs in the order of the price buttons: $0.99, $2.99, $4.99, $9.99, $19.99,
        /// $49.99 and $99.99.
        /// </summary>
        public static sProduct[] s_aProducts = new sProduct[]
        {
            new sProduct("bucks_pack_1", "1,000\nX-Ray Bucks", 1000),
            new sProduct("bucks_pack_2", "3,500\nX-Ray Bucks", 3500),
            new sProduct("bucks_pack_3", "6,000\nX-Ray Bucks", 6000),
            new sProduct("bucks_pack_4", "13,000\nX-Ray Bucks", 13000),
            new sProduct("bucks_pack_5", "28,000\nX-Ray Bucks", 28000),
            new sProduct("bucks_pack_6", "75,000\nX-Ray Bucks", 75000),
            new sProduct("bucks_pack_7", "160,000\nX-Ray Bucks", 160000),
        };

        /// <summary>
        /// Stays null until OnInitialized, and canMakePurchase tests only this.
        /// </summary>
        private IStoreController m_StoreController = null;
        /// <summary>
        /// Raised by BuyProduct and lowered by ProcessPurchase and OnPurchaseFailed.
        /// </summary>
        private bool m_bTransactionInProgress = false;

        public Purchaser()
        {
            // The most recently constructed Purchaser is the one reachable through s_Instance.
            s_Instance = this;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < s_aProducts.Length; ++i)
            {
                // Each pack is registered as consumable, so it can be bought again and again.
                builder.AddProduct(s_aProducts[i].m_szProductId, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public bool canMakePurchase()
        {
            return (m_StoreController != null);
        }

        public bool isTransactionInProgress()
        {
            return m_bTransactionInProgress;
        }

        /// <summary>
        /// Starts the purchase of pack index. The store answers later, through ProcessPurchase or
        /// OnPurchaseFailed. Ignored while the store is not ready or another purchase is running.
        /// </summary>
        public void BuyProduct(int index)
        {
            if (!canMakePurchase() || m_bTransactionInProgress)
            {
                Debug.Log("BuyProduct FAIL. Store not ready or a purchase is running.");
                return;
            }

            // index picks the entry of s_aProducts, with 0 as the first pack.
            Product product = m_StoreController.products.WithID(s_aProducts[index].m_szProductId);
            if (product == null)
            {
                Debug.Log("BuyProduct FAIL. Product not found: " + s_aProducts[index].m_szProductId);
                return;
            }

            Debug.Log("Purchasing product: " + product.definition.id);
            // Raised before InitiatePurchase, so a second BuyProduct made while the store answers
            // is refused.
            m_bTransactionInProgress = true;
            m_StoreController.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("Store initialised");
            m_StoreController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The controller stays null here, so every later BuyProduct is refused.
            Debug.Log("Store initialisation failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string szId = args.purchasedProduct.definition.id;
            // An id missing from the table credits nothing but still clears the flag and reports
            // Complete.
            for (int i = 0; i < s_aProducts.Length; ++i)
            {
                if (s_aProducts[i].m_szProductId == szId)
                {
                    Debug.Log("Purchase processed: " + szId);
                    // For example, the third pack pays 6000 bucks into the wallet, and the game is
                    // saved straight after.
                    GameMaster.s_Instance.GetWallet().AddBucks(s_aProducts[i].m_Bucks);
                    GameMaster.s_Instance.Save(false, false);
                    break;
                }
            }
            m_bTransactionInProgress = false;
            // Complete tells Unity IAP that the purchase has been handled.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
            m_bTransactionInProgress = false;
        }
    }
}
