/*
 * Loads the main scene in the background while keeping a loader object alive across the scene
 * change to report progress. After a one-second wait it starts an async load with activation held
 * back and mirrors half of the load progress. It then activates the scene and tweens progress
 * linearly to 1 over coolingDown seconds before destroying the loader and raising
 * OnLoaderComplete. StartLoading runs at most once per instance.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LoaderBase : MonoBehaviour 
{
	public const string ON_LOADER_COMPLETE = "OnLoaderComplete";

	[Header("Properties")]
	public	string	MainSceneName	= string.Empty;
	public float 	coolingDown 	= 3;
	public bool		autoDestroyLoader	= true;

	private float	progress 		= 0;

	public System.Action OnLoaderComplete;

	private bool loadingStarted = false;

	protected virtual void Awake() {
		Time.timeScale = 1f;
		progress = 0;
		DontDestroyOnLoad(this);
	}

	void Start() {
		StartLoading();
	}

	protected void StartLoading() {
		if(loadingStarted) { 
			return; 
		} 
		loadingStarted = true;
		StartCoroutine(StartLoadingCoroutine());
	}

	private IEnumerator StartLoadingCoroutine()
	{
		yield return new WaitForSeconds(1);
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(MainSceneName);
		async.allowSceneActivation = false;
		
		// Unity holds progress at 0.9 while activation is disallowed, so the loop waits for that
		// point; halving maps it to at most 0.45.
		while (!async.isDone && async.progress < 0.9f)
		{
			progress = async.progress / 2;
			yield return new WaitForEndOfFrame();
		}
		
		Debug.Log("[Loader] Loading complete");
		
		async.allowSceneActivation = true;
		DOTween.To(()=> Progress, x=> progress = x, 1, coolingDown).SetEase(Ease.Linear).OnComplete(OnLoadingCompleteHandler);
	}

	protected virtual void OnLoadingCompleteHandler() {
		if(autoDestroyLoader) {
			DestroyLoader();
		}
	}

	protected virtual void DestroyLoader() {
		// Destroy takes effect at the end of the frame, so the completion handler below still
		// runs.
		Destroy(gameObject);
		if(OnLoaderComplete != null) {
			OnLoaderComplete();
		}
	}

	protected float Progress {
		get { return progress; }
	}

	private void RequestPermission()
	{
		PermissionGranter.Agent.Request(PermissionCategory.Storage);
	}

	private void OnPermissionDenied()
	{
		Debug.Log("[Loader] OnPermissionDenied");
	}

	private void OnPermissionGranted()
	{
		Debug.Log("[Loader] OnPermissionGranted");
		StartLoading();
	}
}
