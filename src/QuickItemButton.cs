/*
 * Free is a badge whose Enabled setter switches its background, text and icon between an active
 * and a dimmed color set. QuickItemButton shows the quick item price, and on click it broadcasts
 * itself through Messenger. In Update it decides each frame whether the badge shows and whether
 * the button takes clicks. A Free-type button with enough coins hides the badge and stays
 * clickable. Otherwise, and for every other type, both depend on whether a rewarded video is
 * available.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Free : MonoBehaviour
{
    public Image background;
    public Image adsIcon;
    public TextMeshProUGUI text;

    /// <summary>
    /// Starts true, but no colors are applied until Enabled is first set, which Update does every
    /// frame.
    /// </summary>
    private bool isEnabled = true;
    public bool Enabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            isEnabled = value;
            if (value)
            {
                background.color = Utilities.ToColor("#eb4900");
                text.color = Utilities.ToColor("#ffffff");
                adsIcon.color = Utilities.ToColor("#ffffff");
            }
            else
            {
                background.color = Utilities.ToColor("#39475c");
                text.color = Utilities.ToColor("#4d5a6d");
                adsIcon.color = Utilities.ToColor("#4d5a6d");
            }
        }
    }
}

public class QuickItemButton : MonoBehaviour
{
    public const string ON_QUICK_ITEM_CLICKED = "OnQuickItemClicked";
    public QuickItemType quickItemType;
    public Item.ItemType itemType;
    public CanvasGroup canvasGroup;
    public Image coinIcon;
    public TextMeshProUGUI coinText;
    public Free free;
    public Button button;

    private void Start()
    {
        coinText.text = GameController.Instance.balanceData.quickItemPrice.ToString();
        button.onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked()
    {
        // Passes this button along, so listeners can read its quickItemType and itemType.
        Messenger.Broadcast(ON_QUICK_ITEM_CLICKED, this);
    }

    private void Update()
    {
        // Example with a price of 100: at 150 coins the badge hides and the button works, while at
        // 50 coins the badge shows and the button works only if an ad is ready.
        if(quickItemType == QuickItemType.Free)
        {
            if (GameController.Instance.Coin >= GameController.Instance.balanceData.quickItemPrice)
            {
                free.gameObject.SetActive(false);
                free.Enabled = false;
                button.enabled = true;
            }
            else
            {
                free.gameObject.SetActive(true);
                free.Enabled = GameController.Instance.adsManager.GetRewardedVideoAvailable();
                // Disabling the Button component stops it receiving clicks while the object stays
                // visible.
                button.enabled = GameController.Instance.adsManager.GetRewardedVideoAvailable();
            }
        }
        else
        {
            free.gameObject.SetActive(true);
            free.Enabled = GameController.Instance.adsManager.GetRewardedVideoAvailable();
            button.enabled = GameController.Instance.adsManager.GetRewardedVideoAvailable();
        }
    }
}
