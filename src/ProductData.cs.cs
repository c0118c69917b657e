/*
 * A ScriptableObject asset, made through the Data/ProductData menu, that describes one store
 * product.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
[CreateAssetMenu(fileName = "ProductData", menuName = "Data/ProductData")]
public class ProductData : ScriptableObject
{
    public string ProductID
    {
        // This is always the Play Store id, on every platform; this getter never reads appstoreID.
        get { return playstoreID; }
    }

    public ProductType productType;
    public string name = string.Empty;
    public float price = 2f;

    public string appstoreID = string.Empty;
    public string playstoreID = string.Empty;

    /// <summary>
    /// NonSerialized keeps the receipt data out of the saved asset; ProcessPurchase fills it at
    /// runtime.
    /// </summary>
    [NonSerialized] public string receipt = string.Empty;
    [NonSerialized] public string receiptPayload = string.Empty;
    [NonSerialized] public string signature = string.Empty;

    [NonSerialized] public string localizedPriceString = string.Empty;
}
