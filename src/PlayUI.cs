/*
 * Runs the in-play HUD. DragGuide loops a hand and two cursor images sideways as a drag hint and
 * fades itself out on Hide. PlayUI's Reset clears the score, fills coins and best score from
 * GameController, and hides the goal, success and quick-hand widgets. StartCount then runs a
 * three-second countdown coroutine that reveals the quick hand at its end. The Set methods update
 * a label and give it a short scale pop, and clicking the quick hand opens the quick item panel.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DragGuide : MonoBehaviour
{
    public Image hand;
    public Image leftCursor;
    public Image rightCursor;
    public TextMeshProUGUI dragToMove;
    public CanvasGroup canvasGroup;

    Tweener fade;

    void Start()
    {
        // An instant relative shift of -25 makes the 50-unit yoyo below swing the hand between -25
        // and +25 around where it was placed.
        hand.transform.DOLocalMoveX(-25, 0).SetRelative();
        hand.transform.DOLocalMoveX(50, 0.5f).SetEase(Ease.InOutSine).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Each cursor slides 25 units outward and snaps back every 0.5s (Restart), unlike the
        // hand's back-and-forth motion.
        leftCursor.transform.DOLocalMoveX(-25, 0.5f).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Restart);
        rightCursor.transform.DOLocalMoveX(25, 0.5f).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Restart);
    }

    public void Hide()
    {
        // Fades over half a second; Show kills a fade still running and sets alpha back at once.
        fade = DOTween.To(() => this.Alpha, x => this.Alpha = x, 0, 0.5f).SetEase(Ease.Linear);
    }

    public void Show()
    {
        // fade stays null until Hide first runs. Killing it stops a running fade from writing
        // alpha again after it is set to 1 below.
        if (fade != null)
            fade.Kill();
        canvasGroup.alpha = 1f;
    }
    /// <summary>
    /// Wraps canvasGroup.alpha so the getter and setter lambdas in Hide's DOTween.To can drive it.
    /// </summary>
    public float Alpha
    {
        get
        {
            return canvasGroup.alpha;
        }
        set
        {
            canvasGroup.alpha = value;
        }
    }
}

public class PlayUI : UIComponent
{
    public GameTextSet goalText;
    public GameTextSet successText;
    public TextMeshProUGUI score;
    public TextMeshProUGUI bestScore;
    public TextMeshProUGUI coins;
    public TextMeshProUGUI level;
    public TextMeshProUGUI count;
    public TextMeshProUGUI goal;
    public TextMeshProUGUI success;
    public QuickHand quickHand;
    public RectTransform underHolder;
    public DragGuide dragGuide;
    public TouchListener touchListener;

    private void Awake()
    {
        // The countdown label starts invisible at scale zero, and each countdown step scales it up
        // and back down.
        count.transform.localScale = Vector3.zero;
        quickHand.button.onClick.AddListener(() =>
        {
            GameController.Instance.ui.quickItemUI.Show();
        });
    }

    public override void Reset()
    {
        // Goal, success and quick hand are hidden here and only come back through StartCount and
        // ShowSuccess.
        coins.text = GameController.Instance.Coin.ToString();
        bestScore.text = GameController.Instance.Data.bestScore.ToString();
        goal.gameObject.SetActive(false);
        success.gameObject.SetActive(false);
        quickHand.gameObject.SetActive(false);
        score.text = "0";
    }

    public void StartCount()
    {
        // Unity cannot start a coroutine on an inactive GameObject, so the object is activated
        // first.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        StartCoroutine(StartCountCoroutine());
    }

    private IEnumerator StartCountCoroutine()
    {
        if (GameController.Instance.currentMode == GameMode.Challenge)
        {
            // The goal line appears only in Challenge mode. For example, goalText "goal" and
            // goalLevel 5 give "GOAL : <sprite=1> x5".
            goal.text = string.Concat(goalText.Text.ToUpper(), " : ", "<sprite=1>", " x", GameController.Instance.challengeDataItem.goalLevel);
            goal.gameObject.SetActive(true);
        }

        GameController.Instance.soundManager.PlaySound("Count", 1, 1, false);
        count.text = "3";
        // Each step pops to full size in 0.1s and starts shrinking at 0.9s, reaching zero at 1.0s
        // just as the one-second wait ends.
        count.transform.DOScale(1, 0.1f).SetEase(Ease.OutSine);
        count.transform.DOScale(0, 0.1f).SetEase(Ease.InSine).SetDelay(0.9f);
        yield return new WaitForSeconds(1f);
        GameController.Instance.soundManager.PlaySound("Count", 1, 1, false);
        count.text = "2";
        count.transform.DOScale(1, 0.1f).SetEase(Ease.OutSine);
        count.transform.DOScale(0, 0.1f).SetEase(Ease.InSine).SetDelay(0.9f);
        yield return new WaitForSeconds(1f);
        GameController.Instance.soundManager.PlaySound("Count", 1, 1, false);
        count.text = "1";
        count.transform.DOScale(1, 0.1f).SetEase(Ease.OutSine);
        count.transform.DOScale(0, 0.1f).SetEase(Ease.InSine).SetDelay(0.9f);
        yield return new WaitForSeconds(1f);

        // After the three steps the goal hides, and the quick hand grows from zero with an OutBack
        // overshoot.
        goal.gameObject.SetActive(false);
        quickHand.gameObject.SetActive(true);
        quickHand.transform.localScale = Vector3.zero;
        quickHand.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void ShowSuccess()
    {
        // Uses the same format as the goal line but with successText, and it reads
        // challengeDataItem whatever the current mode is.
        success.text = string.Concat(successText.Text.ToUpper(), " : ", "<sprite=1>", " x", GameController.Instance.challengeDataItem.goalLevel);
        success.gameObject.SetActive(true);
    }

    public void SetCoin(int value)
    {
        coins.text = value.ToString();
        // Each call restarts the pop: the label jumps to 1.5 scale and eases back to 1 over 0.5s.
        // SetScore and SetLevel behave the same way.
        coins.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        coins.transform.DOScale(1f, 0.5f).SetEase(Ease.OutSine);
    }

    public void SetScore(int value)
    {
        score.text = value.ToString();
        score.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        score.transform.DOScale(1f, 0.5f).SetEase(Ease.OutSine);
    }

    public void SetLevel(int value)
    {
        // Adds a size-50 bold X before the number, so a value of 3 shows as "X3" with a large X.
        level.text = "<size='50'><b>X</b></size>" + value;
        level.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        level.transform.DOScale(1f, 0.5f).SetEase(Ease.OutSine);
    }
}
