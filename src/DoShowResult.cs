/*
 * Ends a run when the DoShowResult message arrives. It counts the play, reports the score to the
 * social manager and analytics, picks which button or ad the result screen offers, updates the
 * best score or challenge progress, may unlock challenge mode, and saves player data. adsCounter
 * persists across runs and drives a cycle in which one result offers a rewarded-video button and
 * the next may force an interstitial. Everything runs synchronously except the delayed challenge
 * coin reward.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class DoShowResult : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("DoShowResult", Execute);
    }

    private void Execute()
    {
        DelayedCaller.KillEvery();

        GameController.Instance.currentState = GameState.Result;
        GameController.Instance.Data.playCount++;

        GameController.Instance.socialManager.ReportScore(GameController.Instance.Score);
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, GameController.Instance.currentMode.ToString(), GameController.Instance.Score);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", GameController.Instance.EarnedCoin, "Gameplay", "Coin");
        // Rounds the score up to a multiple of 20 for grouping: a score of 41 gives Ceil(2.05) *
        // 20 = 60, while 40 stays 40 and 0 stays 0.
        GameAnalytics.NewDesignEvent("ScoreGroup:" + Mathf.Ceil(GameController.Instance.Score / 20f) * 20f);
        GameAnalytics.NewDesignEvent("PlayTime:" + GameController.Instance.currentMode.ToString(), GameController.Instance.ElapsedTime);

        GameController.Instance.adsCounter++;
        // A score under 10 on what would be the second result pulls the counter back to 1. For
        // example, the counter goes from 1 to 2, a score of 7 sets it back to 1, the forced ad is
        // skipped and the rewarded button is offered again.
        if (GameController.Instance.adsCounter == 2 && GameController.Instance.Score < 10)
        {
            GameController.Instance.adsCounter = 1;
        }

        if (GameController.Instance.adsCounter == 1)
        {
            if (GameController.Instance.adsManager.GetRewardedVideoAvailable())
            {
                GameController.Instance.ui.resultUI.ShowAdsButton();
            }
            else
            {
                GameController.Instance.ui.resultUI.ShowNoButton();
            }
        }

        if (GameController.Instance.adsCounter == 2)
        {
            // Players with noads set see only the plain button, but the counter is still reset
            // below.
            if ((bool)GameController.Instance.Data.noads)
            {
                GameController.Instance.ui.resultUI.ShowNoButton();
            }
            else
            {
                GameController.Instance.ui.resultUI.ShowNoadsButton();

                // The interstitial only shows when a rewarded video is available. Both callbacks
                // are cleared first, so none set by a continue request stay attached.
                if (GameController.Instance.adsManager.GetRewardedVideoAvailable())
                {
                    GameController.Instance.adsManager.OnAdsSucceed = null;
                    GameController.Instance.adsManager.OnAdsFailed = null;
                    GameController.Instance.adsManager.ShowInterstitial();
                    GameAnalytics.NewDesignEvent("ADS:ForceAds");
                }
            }

            // Resetting to 0 makes the next result step to 1 again, which gives the two-result
            // cycle.
            GameController.Instance.adsCounter = 0;
        }

        // rateShowed is set once, on the first run that scores 50 or more after at least five
        // plays, and is never cleared here.
        if (GameController.Instance.Score >= 50 && GameController.Instance.Data.playCount >= 5 && GameController.Instance.adsCounter != 2 && !GameController.Instance.Data.rateShowed)
        {
            GameController.Instance.Data.rateShowed = true;
        }

        GameController.Instance.ui.playUI.Hide();
        GameController.Instance.ui.coinUI.Show();

        // Only Normal mode updates bestScore.
        if (GameController.Instance.currentMode == GameMode.Normal)
        {
            if (GameController.Instance.Score > GameController.Instance.Data.bestScore)
            {
                GameController.Instance.Data.bestScore = GameController.Instance.Score;
                GameController.Instance.ui.resultUI.ShowNormalResult(true);
            }
            else
            {
                GameController.Instance.ui.resultUI.ShowNormalResult(false);
            }
        }

        if (GameController.Instance.currentMode == GameMode.Challenge)
        {
            GameController.Instance.ui.challengeIconUI.Show();

            // A challenge counts as cleared when lastLevel reaches goalLevel. The bonus coins are
            // granted 0.8 s later through coinReceiverUI.
            if (GameController.Instance.lastLevel >= GameController.Instance.challengeDataItem.goalLevel)
            {
                GameController.Instance.Data.challengeCleared++;
                GameController.Instance.ui.resultUI.ShowChallengeResult(true);

                GameController.Instance.soundManager.PlaySound("Succeed");

                DelayedCaller.DelayedCall(0.8f, () =>
                {
                    GameController.Instance.ui.coinReceiverUI.Receive(GameController.Instance.challengeDataItem.bonusPrice);
                }, false, true);
            }
            else
            {
                GameController.Instance.ui.resultUI.ShowChallengeResult(false);
            }
        }

        // Reaching level 5 in either mode unlocks challenge mode once and shows the unlock screen.
        if (GameController.Instance.lastLevel >= 5 && !GameController.Instance.Data.challengeUnlocked)
        {
            GameController.Instance.Data.challengeUnlocked = true;
            GameController.Instance.ui.challengeUnlockUI.Show();
        }

        // Saving comes last, so the playCount, bestScore, challenge counters and flags changed
        // above are all persisted together.
        GameController.Instance.dataManager.SavePlayerData();
        GameController.Instance.ui.DisBlock();
    }
}
