/*
 * Starts a challenge run from the ChallengeDataItem sent with DoStartChallengeMode. Execute stores
 * the item on the controller, where DoShowResult later reads its goal level and bonus, and then
 * runs a coroutine from the item's start level. The coroutine hides the home and challenge
 * screens, respawns the snake on the bar and resets the blocks for that level. It then runs the
 * countdown and launches the snake after three seconds.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;

public class DoStartChallengeMode : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener<ChallengeDataItem>("DoStartChallengeMode", Execute);
    }

    public void Execute(ChallengeDataItem challengeDataItem)
    {
        GameController.Instance.challengeDataItem = challengeDataItem;

        StartCoroutine(ExecuteCoroutine(challengeDataItem.startLevel));
    }

    private IEnumerator ExecuteCoroutine(int level)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, GameMode.Challenge.ToString());

        DelayedCaller.KillEvery();

        GameController.Instance.ui.challengeIconUI.Hide();

        GameController.Instance.ui.homeUI.Alpha = 0;
        GameController.Instance.ui.challengeUI.Alpha = 0;

        GameController.Instance.currentMode = GameMode.Challenge;

        GameController.Instance.currentState = GameState.Ready;

        GameController.Instance.ui.playUI.Alpha = 1;
        GameController.Instance.ui.coinUI.Alpha = 0;

        GameController.Instance.ResetSnake();
        GameController.Instance.bar.AddSnake(GameController.Instance.PrimarySnake);

        // Tints the hit material with the current skin's colour before play starts.
        GameController.Instance.hitMaterial.color = GameController.Instance.CurrentSkinData.skinColor;

        GameController.Instance.ui.playUI.SetLevel(level);
        // The level label and the block layout both begin at the challenge's start level.
        GameController.Instance.blockHolder.Reset(level);

        yield return new WaitForSeconds(0.5f);

        GameController.Instance.ui.playUI.StartCount();

        GameController.Instance.bar.guide.SetActive(true);
        GameController.Instance.bar.currentState = Bar.BarState.Active;

        yield return new WaitForSeconds(3f);

        // Adds level - 1 to the current SnakeLevel: a startLevel of 4 adds 3, and a startLevel of
        // 1 leaves it unchanged.
        GameController.Instance.SnakeLevel += level - 1;

        GameController.Instance.currentState = GameState.Playing;
        GameController.Instance.ui.DisBlock();

        GameController.Instance.soundManager.PlaySound("Shoot");
        GameController.Instance.PrimarySnake.transform.parent = null;
        GameController.Instance.PrimarySnake.Status = Snake.SnakeStatus.Active;
        GameController.Instance.PrimarySnake.Velocity = new Vector3(-1, 6);
        GameController.Instance.bar.guide.SetActive(false);
        // Unlike a continued run, the challenge start also hides the drag guide.
        GameController.Instance.ui.playUI.dragGuide.Hide();
    }
}
