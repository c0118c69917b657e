// Stand-in for the analytics SDKs (GameAnalyticsSDK, KHD Flurry, AppsFlyer): each call logs one line with its arguments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete }
	public enum GAResourceFlowType { Source, Sink }

	public static class GameAnalytics
	{
		/// <summary>
		/// Each call in this file only writes a debug line, whereas GameAnalytics, Flurry and
		/// AppsFlyer record the event and send it to their servers.
		/// </summary>
		static void Log(string s) { Debug.Log("[GameAnalytics] " + s); }

		public static void Initialize() { Log("Initialize"); }
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01) { Log("NewProgressionEvent " + status + " " + progression01); }
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) { Log("NewProgressionEvent " + status + " " + progression01 + " " + score); }
		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) { Log("NewResourceEvent " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId); }
		public static void NewDesignEvent(string eventName) { Log("NewDesignEvent " + eventName); }
		public static void NewDesignEvent(string eventName, float eventValue) { Log("NewDesignEvent " + eventName + " " + eventValue); }

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Log("NewBusinessEventGooglePlay " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType + " " + receipt + " " + signature);
		}
	}
}

namespace KHD
{
	public class FlurryAnalytics
	{
		public static readonly FlurryAnalytics Instance = new FlurryAnalytics();

		public void SetAppVersion(string version) { Debug.Log("[Flurry] SetAppVersion " + version); }
		/// <summary>
		/// No session is opened here, whereas Flurry starts one with the API key for the running
		/// platform.
		/// </summary>
		public void StartSession(string iOSApiKey, string androidApiKey, bool sendErrorsToFlurry) { Debug.Log("[Flurry] StartSession " + iOSApiKey + " " + androidApiKey + " " + sendErrorsToFlurry); }
		public void LogEvent(string eventName) { Debug.Log("[Flurry] LogEvent " + eventName); }
	}

	public static class FlurryAnalyticsAndroid
	{
		public static void LogPayment(string productName, string productId, int quantity, double price, string currency, string transactionId, Dictionary<string, string> parameters)
		{
			Debug.Log("[Flurry] LogPayment " + productName + " " + productId + " " + quantity + " " + price + " " + currency + " " + transactionId);
		}
	}
}

public static class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " " + string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value)));
	}
}
