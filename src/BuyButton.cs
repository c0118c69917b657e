/*
 * Price button for the shop. When a click arrives and the button is enabled, it snaps the scale to
 * 0.8, tweens it back to 1 over 0.2 seconds, plays a click sound and runs the OnButtonClicked
 * callback. Enabled switches the icon, coin, text and background between two fixed color sets and
 * gates that handler.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BuyButton : MonoBehaviour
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
            if (!Enabled)
                return;
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            transform.DOScale(1, 0.2f).SetEase(Ease.OutSine);
            GameController.Instance.soundManager.PlaySound("Click");
            if (OnButtonClicked != null)
                OnButtonClicked();
        });
    }

    public int Price
    {
        // This property can only be set, and it shows the price as the bare number, unlike the
        // plus-prefixed reward on AdsButton.
        set { text.text = value.ToString(); }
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
                background.color = "#4481C6FF".ToColor();
            }
            else
            {
                icon.color = "#868687".ToColor();
                coin.color = "#868687".ToColor();
                text.color = "#868687".ToColor();
                background.color = "#515253".ToColor();
            }

            // The flag is stored after recoloring, and the getter and the click handler read only
            // this field.
            isEnabled = value;
        }
    }
}
