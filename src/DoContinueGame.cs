/*
 * Resumes a lost run after the player watches a rewarded video, in response to the DoContinueGame
 * message. Execute sets success and failure callbacks on the ads manager and then shows the video.
 * On success the ContinueGame coroutine runs; on failure OnContinueCloseClicked is broadcast
 * instead. The coroutine hides the continue screen, respawns the snake on the bar, runs the
 * countdown and relaunches play.
 */
using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;

public class DoContinueGame : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("DoContinueGame", Execute);
    }

    public void Execute()
    {
        // Both callbacks are assigned before ShowRewardedVideo, and they overwrite any handlers
        // left from an earlier ad.
        GameController.Instance.adsManager.OnAdsSucceed = () =>
        {
            StartCoroutine(ContinueGame());
        };

        GameController.Instance.adsManager.OnAdsFailed = () =>
        {
            // Revword video ads fail
            Messenger.Broadcast("OnContinueCloseClicked");
        };

        GameController.Instance.adsManager.ShowRewardedVideo();
    }

    private IEnumerator ContinueGame()
    {
        GameAnalytics.NewDesignEvent("Continue");
        GameAnalytics.NewDesignEvent("ADS:ContinueAds");

        DelayedCaller.KillEvery();

        GameController.Instance.continued = true;
        // Clearing adsCounter means the next result screen, which increments it, counts from 1
        // again.
        GameController.Instance.adsCounter = 0;

        GameController.Instance.ui.Block();

        GameController.Instance.ui.continueUI.Hide();
        yield return new WaitForSeconds(0.5f);

        GameController.Instance.currentState = GameState.Ready;
        GameController.Instance.ResetSnake();
        GameController.Instance.bar.AddSnake(GameController.Instance.PrimarySnake);
        yield return new WaitForSeconds(0.5f);

        GameController.Instance.ui.playUI.StartCount();

        GameController.Instance.bar.guide.SetActive(true);
        GameController.Instance.bar.currentState = Bar.BarState.Active;

        // Play resumes and the UI is unblocked only three seconds after StartCount.
        yield return new WaitForSeconds(3f);

        // SnakeLevel is set from lastLevel only after the wait.
        GameController.Instance.SnakeLevel = GameController.Instance.lastLevel;
        GameController.Instance.currentState = GameState.Playing;
        GameController.Instance.ui.DisBlock();

        GameController.Instance.soundManager.PlaySound("Shoot");
        GameController.Instance.PrimarySnake.transform.parent = null;
        GameController.Instance.PrimarySnake.Status = Snake.SnakeStatus.Active;
        // Detaches the snake from the bar and launches it at velocity (-1, 6), mostly upward and
        // slightly left, the same launch the challenge start uses.
        GameController.Instance.PrimarySnake.Velocity = new Vector3(-1, 6);
        GameController.Instance.bar.guide.SetActive(false);
    }
}
