using UnityEngine;

/// <summary>
/// Ad network adapter; AdsManager asks it to show ads and listens to its success and failure
/// events to resume play.
/// </summary>
public abstract class AdsMediator : MonoBehaviour 
{
	public abstract void Initialize();
	public abstract void ShowVideo();
	public abstract void ShowRewardedVideo();
	public abstract bool GetRewardedVideoAvailable();
	public abstract void ShowInterstitials();
	public abstract void ShowBanner();
	public abstract void HideBanner();
	public abstract void DestroyBanner();

	public abstract event System.EventHandler OnAdsSucceed;
	public abstract event System.EventHandler OnAdsFailed;
}
