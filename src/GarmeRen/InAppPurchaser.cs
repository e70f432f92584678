using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace GarmeRen
{
    /// <summary>
    /// Unity IAP listener. Products come from the two inspector arrays, and index-based calls refer
    /// to positions in those arrays. Grants go to the IBuyListener on buyListenerGameObj.
    /// </summary>
    public class InAppPurchaser : Singleton<InAppPurchaser>, IStoreListener
    {
        public string[] consumableProductsID;
        public string[] nonConsumableProductsID;
        public string unloadText = "unknown";

        public MonoBehaviour buyListenerGameObj;
        private IBuyListener buyListener;

        private void Awake()
        {
            if (Instance != this)
                Destroy(gameObject);
            else
                DontDestroyOnLoad(gameObject);
        }


        //if not using Rember Purchase
        public void InitInAppPurchaser()
        {
            // Skipped once a store controller is held. Because those fields are static, a
            // replacement instance also counts as initialised.
            if (IsInitialized())
                return;

            // buyListenerGameObj must carry an IBuyListener component. Without one, the store is
            // never initialised and purchases stay unavailable.
            IBuyListener listener = buyListenerGameObj.GetComponent<IBuyListener>();
            if (listener == null)
            {
                Debug.LogError("YOU NEED BUY LISTENER!!");
                return;
            }

            buyListener = listener;
            var modulePurchase = StandardPurchasingModule.Instance();
            var configBuilder = ConfigurationBuilder.Instance(modulePurchase);
            InitProducts(configBuilder, ProductType.Consumable, consumableProductsID);
            InitProducts(configBuilder, ProductType.NonConsumable, nonConsumableProductsID);
            
            UnityPurchasing.Initialize(this, configBuilder);
        }

        private void InitProducts(ConfigurationBuilder builder, ProductType productType, string[] productIDs)
        {
            for (int iterIdx =0;  iterIdx < productIDs.Length; iterIdx++)
            {
                string id = productIDs[iterIdx];
                // The same ID is registered for App Store and Google Play, so a product must use
                // one ID in both stores.
                builder.AddProduct(id, productType,
                            new IDs
                            {
                                {id, AppleAppStore.Name },
                                {id, GooglePlay.Name },
                      });
            }
        }


        //If configureation is finished.
        private bool IsInitialized()
        {
            // True only after OnInitialized has stored both references.
            return storeController != null && extensionProvider != null;
        }

        /// <summary>
        /// Called when Unity IAP is ready to make purchases.
        /// </summary>
        public void OnInitialized(IStoreController sc, IExtensionProvider ep)
        {
            Debug.Log("OnInitialized : PASS");
            storeController = sc;
            extensionProvider = ep;
        }

        /// <summary>
        /// Called when Unity IAP encounters an unrecoverable initialization error.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Static, so the store state outlives any single instance.
        /// </summary>
        private static IStoreController storeController;
        private static IExtensionProvider extensionProvider;


        /// <summary>
        /// Returns unloadText in several cases: before the store is ready, for a type other than
        /// Consumable or NonConsumable, for an out-of-range index, and when the product or its
        /// localized price is missing or empty.
        /// </summary>
        public string GetPriceByIdx(ProductType productType, int idx)
        {
            if (!IsInitialized())
                return unloadText;

            var idArr = GetProductByPT(productType);
            if (idArr == null || idx < 0 || idx >= idArr.Length)
                return unloadText;

            Product product = storeController.products.WithID(idArr[idx]);
            if (product != null && product.metadata.localizedPriceString != string.Empty)
                return product.metadata.localizedPriceString;
            return unloadText;
        }

        public void BuyItem(int idx, ProductType productType)
        {
            var idArr = GetProductByPT(productType);
            if (idArr == null || !IsInitialized() || idx < 0 || idx >= idArr.Length)
                return; //업는 상품임 리턴

            BuyProductID(idArr[idx]);
        }


        /// <summary>
        /// Exceptions thrown while starting a purchase are logged and not rethrown. The outcome
        /// arrives later through ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            try {
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing 
                    // system's products collection.
                    Product product = storeController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                        // asynchronously.
                        storeController.InitiatePurchase(product);
                    }
                    // Otherwise ...
                    else
                    {
                        // ... report the product look-up failure situation  
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                // Otherwise ...
                else
                {
                    // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                    // retrying initiailization.
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e) {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        /// <summary>
        /// Only Consumable and NonConsumable are mapped; any other type gives null, which callers
        /// treat as no product.
        /// </summary>
        private string[] GetProductByPT(ProductType pt)
        {
            switch (pt)
            {
                case ProductType.Consumable:
                    return consumableProductsID;
                case ProductType.NonConsumable:
                    return nonConsumableProductsID;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        /// Apple currently requires explicit purchase restoration for IAP.
        /// </summary>
        public void RestorePurchase()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = extensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }



        /// <summary>
        /// Restores also arrive here. Each transaction is reported Complete right after the
        /// listener runs, so the store counts it as finished. An ID listed in both arrays notifies
        /// the listener twice.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            string id = args.purchasedProduct.definition.id;

            for(int iterIdx = 0; iterIdx < consumableProductsID.Length; iterIdx++)
            {
                if(consumableProductsID[iterIdx] == id)
                {
                    buyListener.OnBuyed(ProductType.Consumable, id);
                }
            }
            for (int iterIdx = 0; iterIdx < nonConsumableProductsID.Length; iterIdx++)
            {
                if (nonConsumableProductsID[iterIdx] == id)
                {
                    buyListener.OnBuyed(ProductType.NonConsumable, id);
                }
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
