/*
 * Reward-ad button in the shop. When a click arrives and the button is enabled, it snaps the scale
 * to 0.8, tweens it back to 1, plays a click sound and runs the OnButtonClicked callback. Enabled
 * only recolors the parts and gates that handler; the Unity Button itself stays interactable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdsButton : MonoBehaviour
{
    public Action OnButtonClicked;
    public TextMeshProUGUI text;
    public Image background;
    public Image icon;
    public Image coin;
    public Button button;

    void Awake()
    {
        button.onClick.AddListener(delegate {
            // A disabled button swallows clicks here instead of through Button.interactable.
            if (!Enabled)
                return;
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            transform.DOScale(1, 0.2f).SetEase(Ease.OutSine);
            GameController.Instance.soundManager.PlaySound("Click");
            if (OnButtonClicked != null)
                OnButtonClicked();
        });
    }

    public int Reward
    {
        // This property can only be set, and it shows the value with a plus sign, so 50 becomes
        // "+50".
        set { text.text = "+" + value; }
    }

    bool isEnabled = true;

    public bool Enabled
    {
        get { return isEnabled; }
        set
        {
            if (value == true)
            {
                icon.color = Color.white;
                coin.color = Color.white;
                text.color = Color.white;
                background.color = "#ED5628FF".ToColor();
            }
            else
            {
                icon.color = "#4d5a6d".ToColor();
                coin.color = "#4d5a6d".ToColor();
                text.color = "#4d5a6d".ToColor();
                background.color = "#39475c".ToColor();
            }

            isEnabled = value;
        }
    }
}
