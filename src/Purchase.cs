using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Facebook.Unity;
using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// Persistent store listener for the three emerald packs. Controller and extension provider are
/// static, so all instances share one store initialization.
/// </summary>
public class Purchase : MonoBehaviour, IStoreListener
{
    public static Purchase singleton;
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public static string kProductIDSmaragd1 = "smaragde_20";
    public static string kProductIDSmaragd2 = "smaragde_50";
    public static string kProductIDSmaragd3 = "smaragde_100";

    public MessagePurchase MsgPurchase;

    private bool IsInitialized
    {
        get { return m_StoreController != null && m_StoreExtensionProvider != null; }
    }

    private void Awake()
    {
        // The store controller is static and survives scene loads. Once OnInitialized has run,
        // later copies of this object take the else branch and the first instance stays the store
        // listener.
        if (m_StoreController == null) // there is no initialized storecontroller at this point of time
        {
            singleton = this;
            //Initialize the IAPs
            InitializePurchasing();
            
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // The surviving instance takes over this scene's message. Purchase callbacks then
            // close and refresh the message that is currently shown.
            singleton.MsgPurchase = MsgPurchase; // Reference message so we now that it got loaded
            if (MsgPurchase != null)
            {
                MsgPurchase.UpdateItemList(); // Update the price infos
            }
            Destroy(gameObject); // already initialized! Destroy unnecessary object
        }
    }

    //Initialize the store
    private void InitializePurchasing()
    {
        if (IsInitialized)
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Register the Products
        builder.AddProduct(kProductIDSmaragd1, ProductType.Consumable);
        builder.AddProduct(kProductIDSmaragd2, ProductType.Consumable);
        builder.AddProduct(kProductIDSmaragd3, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    // Retrieve the localized priceString
    public string GetProductPrice(string productId)
    {
        // Only valid after OnInitialized; before that m_StoreController is null.
        return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
    }

    public void BuyProductID(string productId)
    {
        // The start is logged before the initialization check, so attempts that end in the fail
        // dialog are counted too.
        Parameter paramStars = new Parameter("stars", Map.Stars);
        Parameter paramSmaragde = new Parameter("smaragde", GameManager.GetLives());
        Parameter paramProduct = new Parameter("product", productId);
        FirebaseAnalytics.LogEvent("buy_start", paramStars, paramSmaragde, paramProduct);
        FirebaseAnalytics.LogEvent("buy_start_" + productId, paramStars, paramSmaragde);
        // If Purchasing has been initialized...
        if (IsInitialized)
        {
            // ... look up the Product reference with the general product identifier
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                // Amount shown in the confirmation text. The 50 and 100 ids map to their counts
                // and every other id shows 20.
                int count = 20;
                if(productId == kProductIDSmaragd2)
                {
                    count = 50;
                }
                else if(productId == kProductIDSmaragd3)
                {
                    count = 100;
                }
                // The store purchase starts only when the user confirms this modal.
                MessageModal.Message(Language.MsgBuy, String.Format(Language.MsgPurchaseInfoText, count), delegate
                {
                    Debug.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                });
            }
            else
            {
                MessageModal.Message(Language.MsgPurchaseFailTitle, Language.MsgPurchaseFailMsg, delegate
                {
                });
            }
        }
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            MessageModal.Message(Language.MsgPurchaseFailTitle, Language.MsgPurchaseFailMsg, delegate
            {
            });
        }
    }

    /// <summary>
    /// Restoring only does work on iOS and macOS players. On other platforms, or before
    /// initialization, it only logs.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized)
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
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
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

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Every branch closes MsgPurchase, so it must be set by then. Each branch returns Complete,
    /// unrecognized ids included, so the store will not deliver that transaction again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool fail = false;
        if(String.Equals(e.purchasedProduct.definition.id, kProductIDSmaragd1, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
            GameManager.AddLives(20);
            MsgPurchase.GetComponent<Message>().Close();
            MessageModal.Message(Language.MsgPurchaseSuccessTitle, String.Format(Language.MsgPurchaseSuccessText, 20), delegate
            {
            });
        }
        else if(String.Equals(e.purchasedProduct.definition.id, kProductIDSmaragd2, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
            GameManager.AddLives(50);
            MsgPurchase.GetComponent<Message>().Close();
            MessageModal.Message(Language.MsgPurchaseSuccessTitle, String.Format(Language.MsgPurchaseSuccessText, 50), delegate
            {
            });
        }
        else if(String.Equals(e.purchasedProduct.definition.id, kProductIDSmaragd3, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
            GameManager.AddLives(100);
            MsgPurchase.GetComponent<Message>().Close();
            MessageModal.Message(Language.MsgPurchaseSuccessTitle, String.Format(Language.MsgPurchaseSuccessText, 100), delegate
            {
            });
        }
        else
        {
            MsgPurchase.GetComponent<Message>().Close();
            MessageModal.Message(Language.MsgPurchaseFailTitle, Language.MsgPurchaseFailMsg, delegate
            {
            });
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", e.purchasedProduct.definition.id));
            fail = true;
        }

        if(!fail)
        {
            // Logged after AddLives, so "smaragde" already includes the granted amount.
            Parameter paramStars = new Parameter("stars", Map.Stars);
            Parameter paramSmaragde = new Parameter("smaragde", GameManager.GetLives());
            Parameter paramProduct = new Parameter("product", e.purchasedProduct.definition.id);
            FirebaseAnalytics.LogEvent("buy_success", paramStars, paramSmaragde, paramProduct);
            FirebaseAnalytics.LogEvent("buy_success_" + e.purchasedProduct.definition.id, paramStars, paramSmaragde);

            // The Facebook event is sent only once that SDK has finished initializing; otherwise
            // it is skipped.
            if (FB.IsInitialized)
            {
                var tutParams = new Dictionary<string, object>();
                tutParams["Content ID"] = e.purchasedProduct.definition.id;
                tutParams["Content Type"] = "Smaragds";
                tutParams["Currency"] = 1;
                tutParams["ValueToSum"] = 1;
                FB.LogAppEvent("fb_mobile_spent_credits", 1f, tutParams);
            }
        }
        else
        {
            Parameter paramStars = new Parameter("stars", Map.Stars);
            Parameter paramSmaragde = new Parameter("smaragde", GameManager.GetLives());
            Parameter paramProduct = new Parameter("product", e.purchasedProduct.definition.id);
            Parameter paramFailReason = new Parameter("fail_reason", "unrecognized_product");
            FirebaseAnalytics.LogEvent("buy_failed", paramStars, paramSmaragde, paramProduct, paramFailReason);
            FirebaseAnalytics.LogEvent("buy_failed_" + e.purchasedProduct.definition.id, paramStars, paramSmaragde, paramFailReason);
        }

        // Indicate if we have handled this purchase.
        //   PurchaseProcessingResult.Complete: ProcessPurchase will not be called
        //     with this product again, until next purchase.
        //   PurchaseProcessingResult.Pending: ProcessPurchase will be called
        //     again with this product at next app launch. Later, call
        //     m_StoreController.ConfirmPendingPurchase(Product) to complete handling
        //     this purchase. Use to transactionally save purchases to a cloud
        //     game service.
        return PurchaseProcessingResult.Complete;
    }
    
    /// <summary>
    /// Store callback for a cancelled or rejected purchase. It closes the purchase message, shows
    /// the fail dialog and logs the reason as text.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason r)
    {
        MsgPurchase.GetComponent<Message>().Close();
        MessageModal.Message(Language.MsgPurchaseFailTitle, Language.MsgPurchaseFailMsg, delegate
        {
        });
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, r));
        Parameter paramStars = new Parameter("stars", Map.Stars);
        Parameter paramSmaragde = new Parameter("smaragde", GameManager.GetLives());
        Parameter paramProduct = new Parameter("product", i.definition.id);
        Parameter paramFailReason = new Parameter("fail_reason", r.ToString());
        FirebaseAnalytics.LogEvent("buy_failed", paramStars, paramSmaragde, paramProduct, paramFailReason);
        FirebaseAnalytics.LogEvent("buy_failed_" + i.definition.id, paramStars, paramSmaragde, paramFailReason);
    }

    /// <summary>
    /// When a purchase message already exists, its prices are refreshed as soon as product metadata
    /// is available.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Message
        if (MsgPurchase != null)
        {
            MsgPurchase.UpdateItemList();
        }
    }
}
