/*
 * Adds Click to the assigned Button in Awake, so button must be set by then. Each accepted click
 * snaps the scale to 0.8 and tweens it back to 1 over 0.2 s, asks the sound manager for "Click",
 * then calls OnButtonClicked if it is set. Enabled is the Button's interactable flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A Button whose tap calls OnButtonClicked; taps are ignored while Enabled is false.
/// </summary>
public class UIButton : MonoBehaviour
{
    public Button button;
    public Action OnButtonClicked;

    void Awake()
    {
        button.onClick.AddListener(Click);
    }

    protected virtual void Click()
    {
        if (!Enabled)
            return;
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        transform.DOScale(1, 0.2f).SetEase(Ease.OutSine);
        GameController.Instance.soundManager.PlaySound("Click");
        if (OnButtonClicked != null)
            OnButtonClicked();
    }

    public bool Enabled
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }
}
