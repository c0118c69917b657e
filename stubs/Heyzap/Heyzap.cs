// Stand-in for the Heyzap ad mediation SDK (namespace Heyzap): plain ads whose display states arrive on unscaled time; a switch for the host and tests.
using System;
using UnityEngine;

namespace Heyzap
{
	/// <summary>Available: fetched videos can be shown; None: no ad is available; SkipNextRewarded: the next rewarded video is closed early.</summary>
	public enum HZNetworkMode { Available, None, SkipNextRewarded }

	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		static HeyzapAds()
		{
			EngineHost.OnReset += () => NetworkMode = HZNetworkMode.Available;
		}

		public static HZNetworkMode NetworkMode { get; set; }

		/// <summary>
		/// Start only logs, whereas the Heyzap SDK initializes its mediated ad networks here.
		/// </summary>
		public static void Start(string publisherId, int flags) { Debug.Log("[Heyzap] Start " + publisherId + " flags " + flags); }
		public static void ShowMediationTestSuite() { Debug.Log("[Heyzap] ShowMediationTestSuite"); }
	}

	internal class AdUnit
	{
		readonly string kind;
		readonly bool needsFetch;
		bool fetched;
		public Action<string, string> listener;

		public AdUnit(string kind, bool needsFetch)
		{
			this.kind = kind; this.needsFetch = needsFetch;
			EngineHost.OnReset += () => { fetched = false; listener = null; };
		}

		/// <summary>
		/// Fetch marks the unit ready at once, whereas the SDK loads an ad over the network, which
		/// can fail.
		/// </summary>
		public void Fetch() { fetched = true; Debug.Log("[Heyzap] Fetch " + kind); }

		public bool IsAvailable() { return (fetched || !needsFetch) && HeyzapAds.NetworkMode != HZNetworkMode.None; }

		public void Show(float seconds, string endState)
		{
			Debug.Log("[Heyzap] Show " + kind);
			if (!IsAvailable()) { Report("failed"); return; }
			if (kind == "Incentivized" && HeyzapAds.NetworkMode == HZNetworkMode.SkipNextRewarded)
			{
				HeyzapAds.NetworkMode = HZNetworkMode.Available;
				seconds = 2;
				endState = "incentivized_result_incomplete";
			}
			Report("show");
			// The ad closes by itself after a fixed span of unscaled time, 2 seconds or 6 for
			// rewarded videos, whereas a real ad ends when its video finishes or the player closes
			// it.
			PluginTimer.After(seconds, () =>
			{
				if (endState != null) Report(endState);
				Report("hide");
			});
		}

		void Report(string state)
		{
			Debug.Log("[Heyzap] " + kind + " " + state);
			if (listener != null) listener(state, "default");
		}
	}

	public static class HZVideoAd
	{
		static readonly AdUnit unit = new AdUnit("Video", true);
		public static void Fetch() { unit.Fetch(); }
		public static bool IsAvailable() { return unit.IsAvailable(); }
		public static void Show() { unit.Show(2, null); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static readonly AdUnit unit = new AdUnit("Incentivized", true);
		public static void Fetch() { unit.Fetch(); }
		public static bool IsAvailable() { return unit.IsAvailable(); }
		public static void Show() { unit.Show(6, "incentivized_result_complete"); }
		public static void SetDisplayListener(AdDisplayListener l) { unit.listener = new Action<string, string>(l); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static readonly AdUnit unit = new AdUnit("Interstitial", false);
		public static void Show() { unit.Show(2, null); }
		public static void SetDisplayListener(AdDisplayListener l) { unit.listener = new Action<string, string>(l); }
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_BOTTOM = "bottom";
		public string Position = POSITION_BOTTOM;
	}

	public static class HZBannerAd
	{
		static HZBannerAd()
		{
			EngineHost.OnReset += () => IsShowing = false;
		}

		/// <summary>Whether the banner is shown (for tests).</summary>
		public static bool IsShowing { get; internal set; }

		public static void ShowWithOptions(HZBannerShowOptions options) { IsShowing = true; Debug.Log("[Heyzap] Banner show " + options.Position); }
		public static void Hide() { IsShowing = false; Debug.Log("[Heyzap] Banner hide"); }
		public static void Destroy() { IsShowing = false; Debug.Log("[Heyzap] Banner destroy"); }
	}
}
