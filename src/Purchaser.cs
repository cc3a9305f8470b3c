/*
 * Sells one non-consumable product through Unity IAP and unlocks the third character when it is
 * bought. Start begins initialization, which finishes asynchronously in OnInitialized by filling
 * the two static store fields. The purchase and restore calls check those fields and only log
 * while they are empty. ProcessPurchase sets the "Character3" entry that GUIManager reads, hides
 * the lock overlay and shows the success view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
    {
        public Text debug;

        /// <summary>
        /// The same string is registered with the builder and compared ordinally in
        /// ProcessPurchase.
        /// </summary>
        public static string kProductIDNonConsumable = "charater3";

        /// <summary>
        /// These are static, so a reloaded scene's Purchaser reuses an initialized store, and Start
        /// skips initialization when it is set.
        /// </summary>
        private static IStoreController m_StoreController;          
        private static IExtensionProvider m_StoreExtensionProvider; 

        void Start()
        {
			if (m_StoreController == null)
				InitializePurchasing();
        }

        public void InitializePurchasing() 
        {
            // if initialized, return
            if (IsInitialized()) return;

            // create configuration builder
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			//google play key
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey("myKey");
            // add non consumable product to builder
            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

            // This returns at once; the result arrives in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }



        /// <summary>
        /// If the store is still initializing, the attempt only logs "Not initialized" and must be
        /// repeated.
        /// </summary>
        public void BuyNonConsumable()
        {
            InitializePurchasing();
            BuyProductID(kProductIDNonConsumable);
        }
        void BuyProductID(string productId)
        {
            // if initialized
            if (IsInitialized())
            {
                // get product with product id from store controller
                Product product = m_StoreController.products.WithID(productId);

                // if product not null and purchachable
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // asynch purchase
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases. 
        // Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // if not init 
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring runs only on iOS and macOS players, through the Apple extension; other
            // platforms log and return.
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                // fetch the Apple store Extension
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // begin restore process 
                apple.RestoreTransactions((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                   });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        // On initialization complete
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        /// <summary>
        /// A failure is only logged, so IsInitialized stays false and the next buy call starts
        /// initialization again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Needs a GUIManager on the same GameObject. Returning Complete tells Unity IAP the
        /// purchase has been handled.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
        {
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
				Debug.Log("Purchased Succesfully!");
				this.GetComponent<GUIManager>().lockUI3.SetActive(false);
				PlayerPrefs.SetInt("Character3", 1);
				this.GetComponent<GUIManager>().successView.SetActive(true);
            }
            else 
            {
				Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

			return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
        }
    }
