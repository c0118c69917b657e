/*
 * Wraps an AdsMediator assigned in the inspector, so game code has one place to show videos,
 * interstitials and banners. Rewarded videos and interstitials pause the game through
 * GameControllerBase before the mediator plays them. Both mediator outcomes resume the game before
 * raising this class's own OnAdsSucceed or OnAdsFailed callback, so listeners run with time and
 * audio restored.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour 
{
	public AdsMediator adsMediator;

	public const string DO_SHOW_ADS = "DoShowAds";
	public const string DO_SHOW_BANNER = "DoShowBanner";
	public const string DO_HIDE_BANNER = "DoHideBanner";

	public const string ON_ADS_SUCCEED = "OnAdsSucceed";
	public const string ON_ADS_FAILED = "OnAdsFailed";

    public System.Action OnAdsSucceed;
    public System.Action OnAdsFailed;

	void Start()
	{
		// The subscription happens in Start, so adsMediator must be assigned by then, and results
		// the mediator raises before Start reach no handler here.
		adsMediator.OnAdsSucceed += AdsMediator_OnAdsSucceed;
		adsMediator.OnAdsFailed += AdsMediator_OnAdsFailed;
	}

	void AdsMediator_OnAdsSucceed(object sender, System.EventArgs e)
	{
		// This also runs after ShowVideo, which never paused; Resume then only reapplies the
		// controller's time scale and full volume.
		GameControllerBase.Instance.Resume();

		if (OnAdsSucceed != null)
			this.OnAdsSucceed ();
	}

	void AdsMediator_OnAdsFailed(object sender, System.EventArgs e)
	{
		GameControllerBase.Instance.Resume(); 

		if (OnAdsFailed != null)
			this.OnAdsFailed();
	}

	public void ShowVideo()
	{
		Debug.Log("[ADSManager] Show video."); 
		adsMediator.ShowVideo();
	}

	public void ShowRewardedVideo()
	{
		Debug.Log("[ADSManager] Show rewarded video.");

		// Pauses the game while the mediator plays the video; a mediator event resumes it.
		GameControllerBase.Instance.Pause ();
		adsMediator.ShowRewardedVideo ();
	}

	public bool GetRewardedVideoAvailable()
	{
		return adsMediator.GetRewardedVideoAvailable ();
	}

	public void ShowInterstitial()
	{
        Debug.Log("[ADSManager] Show intestitials.");

		GameControllerBase.Instance.Pause ();
		adsMediator.ShowInterstitials ();
	}

	public void ShowBanner()
	{
		adsMediator.ShowBanner ();
	}

	public void HideBanner()
	{
		Debug.Log ("[ADSManager] Hide banner.");
		
		adsMediator.HideBanner ();
	}

	public void DestoryBanner()
	{
		Debug.Log ("[ADSManager] Hide banner.");
		
		adsMediator.DestroyBanner ();
	}
}
