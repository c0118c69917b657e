/*
 * Starts a Normal-mode round when the "DoStartNormalMode" message arrives. It resets shared state
 * and records an analytics progression start, then prepares the snake, bar and blocks on the
 * GameController singleton. The coroutine runs in three timed phases. First comes immediate setup
 * in the Ready state. After a 0.5 s pause the countdown and guide appear. After a further 3 s wait
 * the state turns to Playing and the primary snake is launched. The current skin tier sets both
 * the starting block level and the extra snake levels added at launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class DoStartNormalMode : CoroutineCommand
{
    void Awake()
    {
        // StartExecute comes from CoroutineCommand; this broadcast is the only way the round start
        // is triggered in the shown code.
        Messenger.AddListener("DoStartNormalMode", StartExecute);
    }

    protected override IEnumerator Execute()
    {
        Messenger.Broadcast("DoReset");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, GameMode.Normal.ToString());
            
        
        // Pending delayed calls from an earlier round are cancelled, so they cannot act on the new
        // one.
        DelayedCaller.KillEvery();

        GameController.Instance.currentMode = GameMode.Normal;
        GameController.Instance.currentState = GameState.Ready;

        // Shows the play UI and hides the coin UI for the round.
        GameController.Instance.ui.playUI.Alpha = 1f;
        GameController.Instance.ui.coinUI.Alpha = 0f;

        GameController.Instance.ResetSnake();
        GameController.Instance.bar.AddSnake(GameController.Instance.PrimarySnake);

        GameController.Instance.hitMaterial.color = GameController.Instance.CurrentSkinData.skinColor;

        // Tier1 starts at level 1, Tier2 at 3 and Tier3 at 5. The same number goes to the UI label
        // and to the block holder, so the two agree. Any other tier sets neither.
        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier1)
        {
            GameController.Instance.ui.playUI.SetLevel(1);
            GameController.Instance.blockHolder.Reset(1);
        }


        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier2)
        {
            GameController.Instance.ui.playUI.SetLevel(3);
            GameController.Instance.blockHolder.Reset(3);
        }

        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier3)
        {
            GameController.Instance.ui.playUI.SetLevel(5);
            GameController.Instance.blockHolder.Reset(5);
        }

        yield return new WaitForSeconds(0.5f);

        GameController.Instance.ui.playUI.StartCount();

        GameController.Instance.bar.guide.SetActive(true);
        GameController.Instance.bar.currentState = Bar.BarState.Active;
        yield return new WaitForSeconds(3f);

        // The extra snake levels, 2 for Tier2 and 4 for Tier3, are added only after the 3 s
        // countdown wait.
        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier2)
        {
            GameController.Instance.SnakeLevel += 2;
        }
        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier3)
        {
            GameController.Instance.SnakeLevel += 4;
        }

        GameController.Instance.currentState = GameState.Playing;
        GameController.Instance.ui.DisBlock();

        GameController.Instance.soundManager.PlaySound("Shoot");

        // Detaching the snake lets it move on its own. A velocity of (-1, 6) sends it mostly
        // upward and slightly left.
        GameController.Instance.PrimarySnake.transform.parent = null;
        GameController.Instance.PrimarySnake.Status = Snake.SnakeStatus.Active;
        GameController.Instance.PrimarySnake.Velocity = new Vector3(-1f, 6f);

        GameController.Instance.bar.guide.SetActive(false);
        GameController.Instance.ui.playUI.dragGuide.Hide();
    }
}
