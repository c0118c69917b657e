/*
 * Handles every completed purchase the same way. It plays a sound, hides ads, sets and saves the
 * noads flag, and logs the receipt and signature. The sale is then reported to GameAnalytics,
 * AppsFlyer and Flurry. The product's name and ids are used only for reporting, not to choose what
 * is granted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class OnPurchaseSucceed : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<ProductData>("OnPurchaseSucceed", Execute);
    }

    void Execute(ProductData productData)
    {
        GameController.Instance.soundManager.PlaySound("Unlock");
        GameController.Instance.HideAds();
        GameController.Instance.Data.noads = true;
        GameController.Instance.dataManager.SavePlayerData();
        Debug.Log("[OnPurchaseSucceed] Receipt Payload : " + productData.receiptPayload);
        Debug.Log("[OnPurchaseSucceed] signature : " + productData.signature);




        // 게임 애널리틱스
        GameAnalytics.NewBusinessEventGooglePlay("USD", MathUtils.ToInt(productData.price * 100),
            productData.name, productData.appstoreID, "Game", productData.receiptPayload, productData.signature);
        GameAnalytics.NewDesignEvent("Purchase:" + productData.name);

        // AF
        var eventValues = new Dictionary<String, String>();
        eventValues.Add("af_content_id", productData.ProductID);
        // AppsFlyer gets the price as a decimal string, while GameAnalytics above gets it in cents
        // via price * 100, so 0.99 becomes 99.
        eventValues.Add("af_revenue", productData.price.ToString());
        eventValues.Add("af_quantity", "1");
        eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", eventValues);

        // Flurry
        System.Random random = new System.Random();
        // The transaction id is the device identifier with a random number appended, so repeated
        // purchases on one device get different ids.
        KHD.FlurryAnalyticsAndroid.LogPayment(productData.name, productData.ProductID, 1, productData.price, "USD", SystemInfo.deviceUniqueIdentifier + random.Next(), null);
    }
}
