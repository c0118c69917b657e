/*
 * Adapts the Heyzap ad SDK to AdsMediator by turning its string ad states into OnAdsSucceed and
 * OnAdsFailed events. Initialize starts the SDK, prefetches video and rewarded ads, and installs
 * display listeners for rewarded and interstitial ads. ShowRewardedVideo records a start time and
 * clears a once-only flag. The listener then reports the outcome through
 * TriggerIncentivizedSuccessEvent or TriggerIncentivizedFailedEvent. Together, the elapsed-time
 * check and the flag mean a failure is raised at most once per attempt and never after a success.
 */
using System;
using Heyzap;
using UnityEngine;

public class HeyzapMediator : AdsMediator
{
    public string publisherId = string.Empty;
    /// <summary>
    /// Set when a rewarded ad starts showing; a success needs more than 5 seconds since then.
    /// </summary>
    private DateTime adsWatchingTime;
    /// <summary>
    /// Once true, TriggerIncentivizedFailedEvent does nothing. ShowRewardedVideo resets it, and
    /// both trigger methods set it.
    /// </summary>
    private bool incentivizedAdsFailedTriggered;

    public override event EventHandler OnAdsSucceed;
    public override event EventHandler OnAdsFailed;

    public override void Initialize()
    {
        Heyzap.HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);

        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();
        HZIncentivizedAd.AdDisplayListener heyzapListener = (adState, adTag) =>
        {
            Debug.Log("[Heyzap] Incentivized ad state : " + adState);

            // States that need no reaction return early; only the failed state and the two
            // incentivized results go on to a trigger method.
            if (adState.Equals("show"))
            {
                return;
            }

            if (adState.Equals("hide"))
            {
                return;
            }

            if (adState.Equals("click"))
            {
                return;
            }

            if (adState.Equals("failed"))
            {
                TriggerIncentivizedFailedEvent();
            }

            if (adState.Equals("available"))
            {
                return;
            }

            if (adState.Equals("fetch_failed"))
            {
                return;
            }

            if (adState.Equals("audio_starting"))
            {
                return;
            }

            if (adState.Equals("audio_finished"))
            {
                return;
            }

            if (adState.Equals("incentivized_result_complete"))
            {
                TriggerIncentivizedSuccessEvent();
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                TriggerIncentivizedFailedEvent();
            }
        };

        HZIncentivizedAd.SetDisplayListener(heyzapListener);

        HZInterstitialAd.AdDisplayListener interListener = (adState, adTag) =>
        {
            Debug.Log("[Heyzap] Interstitial ad state : " + adState);

            if (adState.Equals("show"))
            {
                return;
            }

            if (adState.Equals("hide"))
            {
                // Closing an interstitial counts as success for listeners.
                if (OnAdsSucceed != null)
                {
                    OnAdsSucceed(this, EventArgs.Empty);
                }
            }

            if (adState.Equals("click"))
            {
                return;
            }

            if (adState.Equals("failed"))
            {
                if (OnAdsSucceed != null)
                {
                    OnAdsSucceed(this, EventArgs.Empty);
                }
            }

            if (adState.Equals("available"))
            {
                return;
            }

            if (adState.Equals("fetch_failed"))
            {
                return;
            }

            if (adState.Equals("audio_starting"))
            {
                return;
            }

            if (adState.Equals("audio_finished"))
            {
                return;
            }
        };

        HZInterstitialAd.SetDisplayListener(interListener);
    }

    public override bool GetRewardedVideoAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public override void ShowVideo()
    {
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
    }

    public override void ShowRewardedVideo()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            adsWatchingTime = UnbiasedTime.Instance.Now();
            incentivizedAdsFailedTriggered = false;
            DelayedCaller.DelayedCall(this, 1.0f, TriggerIncentivizedFailedEvent);

            HZIncentivizedAd.Show();
        }
        else
        {
            // With no rewarded ad available, the failure is reported at once and the flag is left
            // untouched.
            if (OnAdsFailed != null)
            {
                OnAdsFailed(this, EventArgs.Empty);
            }
        }
    }

    public override void ShowInterstitials()
    {
        HZInterstitialAd.Show();
    }

    public override void ShowBanner()
    {
        var options = new HZBannerShowOptions();
        options.Position = HZBannerShowOptions.POSITION_BOTTOM;
        HZBannerAd.ShowWithOptions(options);
    }

    public override void HideBanner()
    {
        HZBannerAd.Hide();
    }

    public override void DestroyBanner()
    {
        HZBannerAd.Destroy();
    }

    public void TriggerIncentivizedSuccessEvent()
    {
        // A reward needs more than 5 seconds between ShowRewardedVideo and the complete result.
        // For example, 12.3 s raises OnAdsSucceed, while 3.2 s, or exactly 5 s, goes to the
        // failure path instead.
        var span = UnbiasedTime.Instance.Now() - adsWatchingTime;
        Debug.Log("[Heyzap] Elapsed seconds for wathcing incentivized ads : " + span.TotalSeconds);
        if (span.TotalSeconds > 5)
        {
            DelayedCaller.KillOf(this);
            // Setting the flag here blocks TriggerIncentivizedFailedEvent, so a later failed or
            // incomplete state cannot raise OnAdsFailed after this success.
            incentivizedAdsFailedTriggered = true;
            if (OnAdsSucceed != null)
            {
                OnAdsSucceed(this, EventArgs.Empty);
            }
        }
        else
        {
            Debug.Log("[Heyzap] Watched time is too short. something went wrong. triggering failed event.");
            TriggerIncentivizedFailedEvent();
        }
    }

    public void TriggerIncentivizedFailedEvent()
    {
        // This guard stops repeated failure sources from raising OnAdsFailed more than once per
        // attempt: listener states, the DelayedCaller call set up in ShowRewardedVideo, and the
        // short-watch path.
        if (!incentivizedAdsFailedTriggered)
        {
            DelayedCaller.KillOf(this);
            incentivizedAdsFailedTriggered = true;
            if (OnAdsFailed != null)
            {
                OnAdsFailed(this, EventArgs.Empty);
            }
        }
    }
}
