/*
 * Runs a quick-item panel that freezes play while open. Show turns off auto pause, sets
 * GameController's timeScale to 0, hides the HUD's quick hand and makes the panel visible. Hide
 * reverses each of these and stamps hiddenTime from UnbiasedTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuickItemUI : UIComponent
{
    public Button closeButton;
    public Button barModeButton;
    public Button shootModeButton;
    public Button feverModeButton;
    public Button snakeItemButton;

    DateTime hiddenTime;

    private void Awake()
    {
        closeButton.onClick.AddListener(() =>
        {
            GameController.Instance.timeScale = 1;
            // Time scale is restored at once; the panel hides through Hide after 0.05s.
            DelayedCaller.DelayedCall(0.05f, Hide, false, true);
        });
    }

    public override void Reset()
    {
        Alpha = 0;
        // Reset also stamps hiddenTime, so ElapsedTimeSinceHidden counts from the reset even
        // before the panel is first hidden; 30s after Reset it returns 30.
        hiddenTime = UnbiasedTime.Instance.Now();
    }

    public override void Show()
    {
        GameController.Instance.AutoPause = false;
        GameController.Instance.timeScale = 0;
        GameController.Instance.ui.playUI.quickHand.gameObject.SetActive(false);
        Alpha = 1;
    }

    public override void Hide()
    {
        GameController.Instance.AutoPause = true;
        GameController.Instance.timeScale = 1;
        GameController.Instance.ui.playUI.quickHand.gameObject.SetActive(true);
        Alpha = 0;
        hiddenTime = UnbiasedTime.Instance.Now();
    }

    public float ElapsedTimeSinceHidden
    {
        get
        {
            return (float)(UnbiasedTime.Instance.Now() - hiddenTime).TotalSeconds;
        }
    }
}
