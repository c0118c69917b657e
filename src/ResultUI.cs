/*
 * End-of-round screen for both game modes. Start wires each button to a GameController action;
 * most of them block UI input first and act after a short DelayedCaller wait. ShowNormalResult and
 * ShowChallengeResult each call HideAll first, then switch on only what their outcome needs, fill
 * in values and fade the panel in. The restart and play buttons reset the game through Messenger
 * broadcasts, while the challenge and back buttons return to the home screen.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using GameAnalyticsSDK;

public class ResultUI : UIComponent
{
    public TextMeshProUGUI successText;
    public TextMeshProUGUI failedText;
    public TextMeshProUGUI nextText;
    public TextMeshProUGUI retryText;
    public TextMeshProUGUI bestScore;
    public TextMeshProUGUI newRecord;
    public TextMeshProUGUI currentScore;

    public UIButton shareButton;
    public UIButton playButton;
    public UIButton restartButton;
    public UIButton noadsButton;
    public UITextButton adsButton;
    public RectTransform squareBannerGuide;
    public ButtonHolder buttonHolder;
    public UIButton backButton;
    public ChallengeButton challengeButton;

    public SnakeDisplayer snakeDisplayer;

    void Start()
    {
        // The holder's restore, Facebook and Weibo buttons are switched off when this screen
        // starts.
        buttonHolder.restoreButton.gameObject.SetActive(false);
        buttonHolder.facebookButton.gameObject.SetActive(false);
        buttonHolder.weiboButton.gameObject.SetActive(false);

        shareButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            // Input stays blocked for 1.5 seconds, which covers the 0.5-second wait before the
            // screenshot share; the unblock does not wait for the share itself.
            DelayedCaller.DelayedCall(0.5f, delegate {
                GameController.Instance.shareManager.ShareScreenShot("OMG!I scored " + GameController.Instance.Score + " points in #SnakeBricks ! Can you beat my score? " + GameController.Instance.socialManager.StoreLink);
            });

            DelayedCaller.DelayedCall(1.5f, delegate {
                GameController.Instance.ui.DisBlock();
            });
        };

        restartButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            DelayedCaller.DelayedCall(0.2f, delegate {
                // DoReset is broadcast before the start message, so the new round begins from a
                // reset state. The restart replays the mode just played, and in challenge mode it
                // replays the same ChallengeDataItem.
                Messenger.Broadcast("DoReset");
                if (GameController.Instance.currentMode == GameMode.Normal)
                {
                    Messenger.Broadcast("DoStartNormalMode");
                }
                else
                {
                    Messenger.Broadcast<ChallengeDataItem>("DoStartChallengeMode", GameController.Instance.challengeDataItem);
                }
            });
        };

        playButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            DelayedCaller.DelayedCall(0.2f, delegate {
                Messenger.Broadcast("DoReset");
                // challengeCleared also serves as the index of the next challenge.
                // ShowChallengeResult hides this button once it reaches items.Length, which keeps
                // the index in range. For example, with 10 items and 3 cleared, this picks
                // items[3].
                GameController.Instance.challengeDataItem = GameController.Instance.challengeData.items[GameController.Instance.Data.challengeCleared];
                Messenger.Broadcast<ChallengeDataItem>("DoStartChallengeMode", GameController.Instance.challengeDataItem);
            });
        };

        challengeButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            // The challenge list is shown first while input is blocked. After 0.5 seconds the
            // result screen hides, the home screen shows and input is released.
            GameController.Instance.ui.challengeUI.Show();
            DelayedCaller.DelayedCall(0.5f, delegate {
                GameController.Instance.ui.resultUI.Hide();
                GameController.Instance.ui.homeUI.Show();
                GameController.Instance.ui.DisBlock();
            });
        };

        backButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            // Same sequence as the challenge button.
            GameController.Instance.ui.challengeUI.Show();
            DelayedCaller.DelayedCall(0.5f, delegate {
                GameController.Instance.ui.resultUI.Hide();
                GameController.Instance.ui.homeUI.Show();
                GameController.Instance.ui.DisBlock();
            });
        };
    }

    public void ShowNoButton()
    {
        noadsButton.gameObject.SetActive(false);
        adsButton.gameObject.SetActive(false);
    }

    public void ShowNoadsButton()
    {
        noadsButton.gameObject.SetActive(false);
        adsButton.gameObject.SetActive(false);
    }

    public void ShowAdsButton()
    {
        noadsButton.gameObject.SetActive(false);
        adsButton.gameObject.SetActive(false);
        adsButton.Enabled = false;
    }
    /// <summary>
    /// Shows either the new-record label or the best score, never both, though the bestScore text
    /// is filled in either way. The ad buttons are only disabled here, not hidden.
    /// </summary>
    public void ShowNormalResult(bool isNewRecord)
    {
        HideAll();

        restartButton.gameObject.SetActive(true);
        shareButton.gameObject.SetActive(true);
        currentScore.gameObject.SetActive(true);
        if (isNewRecord)
        {
            newRecord.gameObject.SetActive(true);
            bestScore.gameObject.SetActive(false);
        }
        else
        {
            newRecord.gameObject.SetActive(false);
            bestScore.gameObject.SetActive(true);
        }
        noadsButton.Enabled = false;
        adsButton.Enabled = false;


        bestScore.text = GameController.Instance.Data.bestScore.ToString();
        currentScore.text = GameController.Instance.Score.ToString();

        Fade(1f, 0.1f, 0f);
    }

    public void ShowChallengeResult(bool isSuccess)
    {
        HideAll();

        if (isSuccess)
        {
            // On success the snake preview shows the challenge's goal level, and on failure its
            // start level.
            snakeDisplayer.Setup(GameController.Instance.challengeDataItem.goalLevel, GameController.Instance.CurrentSkinData);
            successText.gameObject.SetActive(true);
            nextText.gameObject.SetActive(true);
            playButton.gameObject.SetActive(true);

            // Once every challenge is cleared there is no next one, so the next prompt and the
            // play button are hidden.
            if (GameController.Instance.Data.challengeCleared >= GameController.Instance.challengeData.items.Length)
            {
                nextText.gameObject.SetActive(false);
                playButton.gameObject.SetActive(false);
            }
        }
        else
        {
            snakeDisplayer.Setup(GameController.Instance.challengeDataItem.startLevel, GameController.Instance.CurrentSkinData);
            failedText.gameObject.SetActive(true);
            retryText.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(true);
        }
        backButton.gameObject.SetActive(true);
        snakeDisplayer.gameObject.SetActive(true);
        Fade(1f, 0.1f, 0f);
    }

    /// <summary>
    /// Turns off every element that either Show method may turn on, so nothing from an earlier
    /// result lingers. The ad buttons are left as they are.
    /// </summary>
    void HideAll()
    {
        successText.gameObject.SetActive(false);
        failedText.gameObject.SetActive(false);
        nextText.gameObject.SetActive(false);
        retryText.gameObject.SetActive(false);
        playButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(false);
        shareButton.gameObject.SetActive(false);
        currentScore.gameObject.SetActive(false);
        newRecord.gameObject.SetActive(false);
        bestScore.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        snakeDisplayer.gameObject.SetActive(false);
    }

    public override void Reset()
    {
        // Refreshes the ad button's caption from balance data; a reward of 25 reads "+25".
        adsButton.text.text = "+" + GameController.Instance.balanceData.adRewardCoin;
        buttonHolder.Reset();
    }
}
