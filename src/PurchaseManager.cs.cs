/*
 * Drives Unity IAP purchases and restores for the products in productDatas. It reports results
 * through C# actions, Messenger broadcasts and native alerts. Initialize registers each product by
 * ProductID, wires ValidationManager's static verification events and starts Unity IAP, which
 * answers through OnInitialized or OnInitializeFailed. A purchase runs from PurchaseProduct to
 * ProcessPurchase or OnPurchaseFailed, with optional remote validation, and ends in
 * TriggerPurchaseSuccessEvent or TriggerPurchaseFailedEvent. On iPhone, starting a purchase or
 * restore pauses the game with a loading indicator, and the trigger method that ends it resumes
 * the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public const string ON_PURCHASE_SUCCEED = "OnPurchaseSucceed";
    public const string ON_PURCHASE_FAILED = "OnPurchaseFaield";
    public ProductData[] productDatas;

    public ValidationManager validationManager;

    public bool remoteValidationIOS;
    public string verifyUrliOS;
    public bool remoteValidationAndroid;
    public string verifyUrlAndroid;

    /// <summary>
    /// Static, so the store connection outlives this component. IsInitialized needs both values
    /// set, which happens only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Used only in OnPurchaseFailed, to log store-specific error details.
    /// </summary>
    private ITransactionHistoryExtensions m_TransactionHistoryExtensions;

    public Action OnPurchaseSucceed;
    public Action OnPurchaseFail;
    public Action OnRestoreSucceed;
    public Action OnRestoreFailed;

    private void Start()
    {
    }

    public void Initialize()
    {
        // Once the store has initialized, further calls return here.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        Debug.Log("[PurchaseManager] App Receipt : " + builder.Configure<IAppleConfiguration>().appReceipt);
        Debug.Log("[PurchaseManager] Can Make Payments : " + builder.Configure<IAppleConfiguration>().canMakePayments);

        IDs ids = new IDs();
        foreach (var data in productDatas)
            builder.AddProduct(data.ProductID, data.productType);

        // Copies the inspector URLs into the referenced ValidationManager before any verification
        // can run.
        validationManager.verifyUrlIos = verifyUrliOS;
        validationManager.verifyUrlAndroid = verifyUrlAndroid;

        // These are static events on ValidationManager, so they fire for verification from any
        // ValidationManager instance.
        ValidationManager.OnVerifyStart += OnVerifyStart;
        ValidationManager.OnVerifyComplete += OnVerifyComplete;
        ValidationManager.OnVerifyError += OnVerifyError;

        // Initialization is asynchronous; the store answers through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("[PurchaseManager] : Initialization Succeed.");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        m_TransactionHistoryExtensions = extensions.GetExtension<ITransactionHistoryExtensions>();

        // Only logs the metadata of each purchasable product; nothing is stored.
        foreach (var product in controller.products.all)
        {
            if (product.availableToPurchase)
            {
                Debug.Log(string.Join(" - ", new[]
                {
                    product.metadata.localizedTitle,
                    product.metadata.localizedDescription, product.metadata.isoCurrencyCode,
                    product.metadata.localizedPrice.ToString(), product.metadata.localizedPriceString,
                    product.transactionID, product.receipt
                }));
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("[PurchaseManager] : Initialization Failed : " + error);
    }

    public void PurchaseProduct(string id)
    {
        PurchaseProduct(GetProductDataById(id));
    }

    /// <summary>
    /// Product of the purchase in progress. ProcessPurchase overwrites it with the product actually
    /// bought, and TriggerPurchaseSuccessEvent broadcasts it.
    /// </summary>
    private ProductData productData;

    public void PurchaseProduct(ProductData productData)
    {
        this.productData = productData;

        // PauseGame runs before any check, so every outcome has to reach one of the trigger
        // methods, which resume the game.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PauseGame();
        }

        if (IsInitialized())
        {
            // The lookup uses ProductID, the same id that Initialize passed to AddProduct.
            Product product = m_StoreController.products.WithID(productData.ProductID);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("[PurchaseManager] : Start Purchasing Product '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // An unknown or unavailable product alerts the player and fails immediately.
                Debug.LogError("[PurchaseManager] : Purchase Product Failed, either is not found or is not available for purchase.");

                MobileNative.Alert("Purchase Failed", "Product is unavailable.", "OK");
                TriggerPurchaseFailedEvent();
            }
        }
        else
        {
            Debug.LogError("[PurchaseManager] : Purchase Failed. IAP Manager Not initialized.");

            MobileNative.Alert("Purchase Failed", "IAP is not initialized.", "OK");
            TriggerPurchaseFailedEvent();
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("[PurchaseManager] : '{0}' Product Purchase Succeed.", args.purchasedProduct.definition.id));

        Debug.Log("[PurchaseManager] Receipt : " + args.purchasedProduct.receipt);

        // Taken from the transaction's id rather than from the field set in PurchaseProduct, so
        // the broadcast names the product the store reports.
        productData = GetProductDataById(args.purchasedProduct.definition.id);
        productData.receipt = args.purchasedProduct.receipt;

        // Unity IAP receipts are JSON with Store, TransactionID and Payload fields. The Payload
        // string is itself parsed next as a ReceiptPayLoad holding json and signature.
        ReceiptInformation recieptInfo = JsonUtility.FromJson<ReceiptInformation>(args.purchasedProduct.receipt);
        Debug.Log("[PurchaseManager] Receipt Information Store : " + recieptInfo.Store);
        Debug.Log("[PurchaseManager] Receipt Information TransactionID : " + recieptInfo.TransactionID);
        Debug.Log("[PurchaseManager] Receipt Information Payload : " + recieptInfo.Payload);

        ReceiptPayLoad payload = JsonUtility.FromJson<ReceiptPayLoad>(recieptInfo.Payload);
        Debug.Log("[PurchaseManager] Receipt Information JSon : " + payload.json);
        Debug.Log("[PurchaseManager] Receipt Information Signature : " + payload.signature);

        productData.receiptPayload = payload.json;
        productData.signature = payload.signature;

        // The remote check runs only when Android validation is enabled with a non-empty URL, and
        // its verdict arrives later through OnVerifyComplete or OnVerifyError. Every other case
        // succeeds at once.
        if (remoteValidationAndroid && verifyUrlAndroid != string.Empty)
        {
            ValidationManager.GetInstance().Verify(payload.json, payload.signature, args.purchasedProduct.definition.id);
        }
        else
        {
            TriggerPurchaseSuccessEvent();
        }

        // Complete is returned in both branches, so the transaction is finished with the store
        // before any remote verdict arrives.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The reason is matched by its enum name, and a duplicate transaction is reported as a
        // success.
        if (failureReason.ToString() == "DuplicateTransaction")
        {
            Debug.Log("[PurchaseManager] Duplicate transaction. trigger ourchase success event.");
            TriggerPurchaseSuccessEvent();
        }
        else
        {
            Debug.LogError(string.Format("[PurchaseManager] : '{0}' Product Purhcase Failed., Reason of '{1}'", product.definition.id, failureReason));

            Debug.Log("[PurchaseManager] Store specific error code: " + m_TransactionHistoryExtensions.GetLastStoreSpecificPurchaseErrorCode());
            if (m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription() != null)
            {
                Debug.Log("[PurchaseManager] Purchase failure description message: " + m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription().message);
            }

            TriggerPurchaseFailedEvent();
        }
    }

    private void TriggerPurchaseSuccessEvent()
    {
        // Runs in this order: the direct action, then the resume on iPhone, then the Messenger
        // broadcast carrying productData under ON_PURCHASE_SUCCEED.
        if (OnPurchaseSucceed != null)
            OnPurchaseSucceed();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResumeGame();
        }

        Messenger.Broadcast(ON_PURCHASE_SUCCEED, productData);
    }

    private void TriggerPurchaseFailedEvent()
    {
        if (OnPurchaseFail != null)
            OnPurchaseFail();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResumeGame();
        }

        // The failure broadcast carries no product.
        Messenger.Broadcast(ON_PURCHASE_FAILED);
    }

    public void RestorePurchases()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PauseGame();
        }

        if (!IsInitialized())
        {
            Debug.Log("[PurchaseManager] : RestorePurchases FAIL. Not initialized.");
            TriggerRestoreFailedEvent();
            return;
        }

        // Restore runs only on iOS and macOS players, through the Apple extension; other platforms
        // fail at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("[PurchaseManager] : RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("[PurchaseManager] : RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");

                // Success is raised whatever result holds; the restored items themselves come back
                // through ProcessPurchase.
                TriggerRestoreSucceedEvent();
            });
        }
        else
        {
            Debug.LogError("[PurchaseManager] : RestorePurchases FAIL. Not supported on this platform. Current = " +
                         Application.platform);

            TriggerRestoreFailedEvent();
        }
    }

    public void TriggerRestoreSucceedEvent()
    {
        if (OnRestoreSucceed != null)
            OnRestoreSucceed();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResumeGame();
        }
    }

    public void TriggerRestoreFailedEvent()
    {
        if (OnRestoreFailed != null)
            OnRestoreFailed();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResumeGame();
        }
    }

    public ProductData GetProductDataById(string id)
    {
        // Linear search by ProductID: the first match wins, and null means no match.
        foreach (var data in productDatas)
        {
            if (data.ProductID == id)
            {
                return data;
            }
        }

        return null;
    }

    public void PauseGame()
    {
        MobileNative.ShowLoading();
        // AutoPause is switched off for the purchase and switched back on in ResumeGame.
        GameControllerBase.Instance.AutoPause = false;
        GameControllerBase.Instance.Pause();
    }

    public void ResumeGame()
    {
        MobileNative.HideLoading();
        GameControllerBase.Instance.AutoPause = true;
        GameControllerBase.Instance.Resume();
    }

    private void OnVerifyStart()
    {
        Debug.Log("[PurchaseManager] : OnVerifyStart : " + validationManager.verifyUrlIos);
    }

    /// <summary>
    /// A verified purchase completes the same way as an unvalidated one.
    /// </summary>
    private void OnVerifyComplete(JSONValidationResultData result)
    {
        Debug.Log("[PurchaseManager] : OnVerifyComplete : " + result.status);

        TriggerPurchaseSuccessEvent();
    }

    private void OnVerifyError(JSONValidationResultData result)
    {
        // A validation error alerts the player and ends as a failed purchase.
        Debug.LogError("[PurchaseManager] : OnVerifyError : " + result.status + " >> " + result.message);

        MobileNative.Alert("Purchase Failed", "Validation failed.", "OK");
        TriggerPurchaseFailedEvent();
    }
}
