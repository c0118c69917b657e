/*
 * Posts a purchase receipt to a verification server and reports the reply through the static
 * OnVerifyStart, OnVerifyComplete and OnVerifyError actions. Verify starts the Check coroutine,
 * which picks the URL by platform, sends a form and parses the JSON reply into
 * JSONValidationResultData. Status 0 counts as success; any other status gets a message from a
 * fixed code table. GetInstance finds or creates the scene instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

[System.Serializable]
public class JSONValidationPurchaseData
{
    public string bundleId;
    public string orderId;
    public string transactionId;
    public string productId;
    public string purchaseDate;
    public string quantity;
    public string expirationDate;
}

[System.Serializable]
public class JSONValidationResultData
{
    public bool valid;
    /// <summary>
    /// 0 means verified; 4000 is set locally on network or HTTP errors.
    /// </summary>
    public int status;
    public string message;
    public List<JSONValidationPurchaseData> purchaseData;
}

public class ValidationManager : MonoBehaviour
{
    /// <summary>
    /// Messages for non-zero statuses; a code missing from the table becomes "empty system error.".
    /// </summary>
    private readonly Dictionary<int, string> _statusMessage = new Dictionary<int, string>
	{
		{21000, "The App Store could not read the JSON object you provided."},
		{21002, "The data in the receipt-data property was malformed or missing."},
		{21003, "The receipt could not be authenticated."},
		{21004, "The shared secret you provided does not match the shared secret on file for your account."},
		{21005, "The receipt server is not currently available."},
		{21006, "This receipt is valid but the subscription has expired. " +
				"When this status code is returned to your server, the receipt data is also decoded and returned as part of the response."},
		{21007, "This receipt is from the test environment, but it was sent to the production environment for verification. Send it to the test environment instead."},
		{21008, "This receipt is from the production environment, but it was sent to the test environment for verification. Send it to the production environment instead."},
		{3000, "in-app-purchase module happened the error during setup."},
		{3100, "The product Id or bundle Id is not collect."},
		{4000, "can't connect host."},
		{4100, "format exception, invalid length"},
		{4200, "already exist, same receipt"}
	};

    private static ValidationManager _instance;

    [NonSerialized] public string verifyUrlIos; //your server url
    [NonSerialized] public string verifyUrlAndroid; //your server url
    public TextAsset receiptIos;
    public TextAsset receiptAndroid;

    public static Action OnVerifyStart;
    public static Action<JSONValidationResultData> OnVerifyComplete;
    public static Action<JSONValidationResultData> OnVerifyError;

    public static ValidationManager GetInstance()
    {
        // Cached after the first lookup; an object already in the scene is reused before a new
        // GameObject is created.
        if (_instance == null)
        {
            _instance = FindObjectOfType<ValidationManager>();
            if (_instance == null)
            {
                GameObject go = new GameObject("ValidationManager");
                _instance = go.AddComponent<ValidationManager>();

                return _instance;
            }

            return _instance;
        }

        return _instance;
    }

    public void Verify(string payload, string productID)
    {
        StartCoroutine(Check(payload, productID));
    }

    /// <summary>
    /// Wraps the raw json as an object value and the signature as a string. For example, json
    /// {"a":1} with signature xyz becomes {"data":{"a":1},"signature":"xyz"}, so json must already
    /// be valid JSON and the signature must hold no quote.
    /// </summary>
    public void Verify(string json, string signature, string productID)
    {
        string jsonObj = "{\"data\":" + json + ",\"signature\":\"" + signature + "\"}";
        StartCoroutine(Check(jsonObj, productID));
    }

    private IEnumerator Check(string receiptData, string productID)
    {
        if (OnVerifyStart != null)
            OnVerifyStart();

        MobileNative.ShowLoading();

        WWWForm form = new WWWForm();
        form.AddField("data", receiptData);
        form.AddField("productID", productID);
        form.AddField("bundleId", "com.example.game");

        string targetUrl = string.Empty;
        // With no Android URL, Android ends here after hiding the loader and iPhone takes the iOS
        // URL; Android with a URL set takes it below.
        if (ValidationManager.GetInstance().verifyUrlAndroid == null || ValidationManager.GetInstance().verifyUrlAndroid == string.Empty)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.LogError("Please set validation url for android.");
                MobileNative.HideLoading();
                // yield break skips both OnVerifyComplete and OnVerifyError, so no result event
                // fires.
                yield break;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                targetUrl = verifyUrlIos;
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            targetUrl = ValidationManager.GetInstance().verifyUrlAndroid;
        }

        using (UnityWebRequest www = UnityWebRequest.Post(targetUrl, form))
        {
            yield return www.SendWebRequest();

            JSONValidationResultData data = new JSONValidationResultData();

            if (www.isNetworkError || www.isHttpError)
            {

                // Transport and HTTP failures map to 4000, which is reported through
                // OnVerifyError.
                data.status = 4000;
            }
            else
            {
                // The reply is parsed only when OnVerifyComplete has a subscriber, and only a
                // status field in it can change this 0. A reply without a status field therefore
                // counts as verified.
                data.status = 0;
                if (ValidationManager.OnVerifyComplete != null)
                {
                    JsonUtility.FromJsonOverwrite(www.downloadHandler.text, data);
                }

                Debug.Log("[Validation Manager] data status => " + data.status);
            }

            if (ValidationManager.OnVerifyComplete != null && data.status == 0)
            {
                Debug.Log("www.text => " + www.downloadHandler.text);
                ValidationManager.OnVerifyComplete(data);
            }

            if (ValidationManager.OnVerifyError != null && data.status != 0)
            {
                string errorMsg;
                if (_statusMessage.ContainsKey(data.status))
                {
                    errorMsg = _statusMessage[data.status];
                }
                else
                {
                    errorMsg = "empty system error.";
                }

                // The table message replaces any message from the server. For example, status 4200
                // gives "already exist, same receipt", while 1234 gives "empty system error.".
                data.message = errorMsg;
                ValidationManager.OnVerifyError(data);
            }

            // The loader is hidden after either callback, and the using block then disposes the
            // request.
            MobileNative.HideLoading();
        }
    }

    /// <summary>
    /// Strips everything outside the Base64 alphabet, then decodes and re-encodes; text that still
    /// fails to decode gives null.
    /// </summary>
    private string TrimDataForBase64(string txt)
    {
        try
        {
            byte[] base64Data = Convert.FromBase64String(RemoveInvalidChars(txt));
            return Convert.ToBase64String(base64Data);
        }
        catch (FormatException e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    private string RemoveInvalidChars(string strSource)
    {
        // Keeps only digits, letters, '=', '+' and '/', so whitespace and line breaks inside a
        // receipt are dropped.
        return Regex.Replace(strSource, @"[^0-9a-zA-Z=+\/]", string.Empty);
    }
}
