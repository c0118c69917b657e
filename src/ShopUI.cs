/*
 * Shop screen that slides in from the right and shows one skin-tier page at a time. Buy and
 * ad-reward clicks only broadcast messages, so the purchase handling belongs to their listeners.
 * Setup refreshes the price, the buy button's state and the reward label. It runs on Show and
 * whenever the holder reports a page swipe.
 */
using UnityEngine;
using DG.Tweening;

public class ShopUI : UIComponent
{
    public UIButton backButton;
    public ShopCategoryHolder shopCategoryHolder;
    public AdsButton adsButton;
    public BuyButton buyButton;

    public const string ON_SHOP_BUY_CLICKED = "OnShopBuyClicked";
    public const string ON_SHOP_ADS_CLICKED = "OnShopAdsClicked";

    void Start()
    {
        backButton.OnButtonClicked = delegate {
            GameController.Instance.ui.Block();
            Hide();
            // Input is released after 0.4 seconds, while the half-second slide-out is still
            // running.
            DelayedCaller.DelayedCall(0.4f, GameController.Instance.ui.DisBlock);
        };

        buyButton.OnButtonClicked = delegate {
            Messenger.Broadcast(ON_SHOP_BUY_CLICKED);
        };

        adsButton.OnButtonClicked = delegate {
            Messenger.Broadcast(ON_SHOP_ADS_CLICKED);
        };

        // After 0.3 seconds, and only while the shop is visible, the ad button is enabled or
        // disabled according to whether a rewarded video is available.
        DelayedCaller.DelayedCall(0.3f, delegate {
            if (!Visible)
                return;
            adsButton.Enabled = GameController.Instance.adsManager.GetRewardedVideoAvailable();
        }, true, true);

        shopCategoryHolder.OnChanged = delegate {
            GameController.Instance.soundManager.PlaySound("Swipe");
            Setup();
        };
    }

    public void UnlockFacebook(SkinData skinData)
    {
        // Slots 1 and 2 of the first page hold these skins, and ShopCategory.UnlockSkin does not
        // fill them.
        shopCategoryHolder.GetShopCategory(0).skinItems[1].Unlock(skinData);
    }

    public void UnlockInstagram(SkinData skinData)
    {
        shopCategoryHolder.GetShopCategory(0).skinItems[2].Unlock(skinData);
    }

    public SkinItem GetCurrentSkinItem()
    {
        return shopCategoryHolder.GetSkinItemById(GameController.Instance.CurrentSkinData.id);
    }

    public SkinItem GetSkinItemById(string id)
    {
        return shopCategoryHolder.GetSkinItemById(id);
    }

    public override void Reset()
    {
    }

    public void Setup()
    {
        buyButton.Price = CurrentTierPrice;
        // Buying is disabled once the current page has no free slot left.
        buyButton.Enabled = !shopCategoryHolder.CurrentShopCategory.AllUnlocked;
        adsButton.Reward = GameController.Instance.balanceData.shopAdRewardCoin;
    }

    public SkinTier CurrentTier
    {
        get { return shopCategoryHolder.CurrentShopCategory.tier; }
    }

    public int CurrentTierPrice
    {
        get
        {
            if (CurrentTier == SkinTier.Tier1)
                return GameController.Instance.balanceData.skinPriceTier1;
            if (CurrentTier == SkinTier.Tier2)
                return GameController.Instance.balanceData.skinPriceTier2;
            if (CurrentTier == SkinTier.Tier3)
                return GameController.Instance.balanceData.skinPriceTier3;

            // An unknown tier falls back to the tier-one price.
            return GameController.Instance.balanceData.skinPriceTier1;
        }
    }

    public override void Show()
    {
        Setup();
        Alpha = 0f;
        // The screen starts transparent and 1080 units to the right, then slides to 0 with an
        // overshooting ease. Swiping is enabled only while the shop is shown.
        X = 1080f;
        transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack);
        Fade(1f, 0.1f, 0f);
        shopCategoryHolder.Active = true;
    }
    public override void Hide()
    {
        Fade(0f, 0.1f, 0.4f);
        transform.DOLocalMoveX(1080, 0.5f).SetEase(Ease.InBack);
        shopCategoryHolder.Active = false;
    }

    public bool AllUnlocked
    {
        get
        {
            return shopCategoryHolder.GetShopCategory(0).AllUnlocked
            && shopCategoryHolder.GetShopCategory(1).AllUnlocked
            && shopCategoryHolder.GetShopCategory(2).AllUnlocked;
        }
    }
}
