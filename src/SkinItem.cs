/*
 * One slot on a shop page. It starts locked with a lock icon; Unlock gives it a skin's head sprite
 * and marks it selected if that skin is the current one. Clicking an unlocked, unselected slot
 * broadcasts ON_SKIN_CHANGED with its skin, but the slot does not select itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinItem : MonoBehaviour
{
    public GameObject outline;
    public GameObject overline;
    public Image icon;
    public Button button;

    [NonSerialized]
    public SkinData skinData;

    [Header("Sprites")]
    public Sprite lockedIcon;
    public Sprite facebookIcon;
    public Sprite instagramIcon;

    public const string ON_SKIN_CHANGED = "OnSkinChanged";

    bool locked = false;

    void Awake()
    {
        button.onClick.AddListener(OnButtonPressed);
        Icon = lockedIcon;

        // For an active prefab, Unity runs Awake inside Instantiate, so this lock happens before
        // ShopCategory calls Unlock.
        locked = true;
        Selected = false;
    }

    public void Unlock(SkinData skinData)
    {
        Selected = false;
        this.skinData = skinData;
        Icon = skinData.headSprite;
        locked = false;
        Selected = GameController.Instance.CurrentSkinData.id == skinData.id;
    }

    public void OnButtonPressed()
    {
        if (locked)
            return;

        if (Selected)
            return;

        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        transform.DOScale(1, 0.2f).SetEase(Ease.OutSine);
        GameController.Instance.soundManager.PlaySound("Click");

        Messenger.Broadcast<SkinData>(ON_SKIN_CHANGED, skinData);
    }

    public Sprite Icon
    {
        set { 
            icon.sprite = value;
            // The icon is sized at 1.5 times the sprite's rect, so a 64 by 64 sprite shows at 96
            // by 96.
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(value.rect.width * 1.5f, value.rect.height * 1.5f);
        }
    }

    public bool Selected
    {
        // Selection is held only in the overline's active state, and the overline and outline are
        // always set opposite to each other.
        get { return overline.activeSelf; }
        set
        {
            if(value == true)
            {
                overline.SetActive(true);
                outline.SetActive(false);
            }
            else
            {
                overline.SetActive(false);
                outline.SetActive(true);
            }
        }
    }

    public bool Locked
    {
        get { return locked; }
    }
}
