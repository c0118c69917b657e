/*
 * Builds the three skin-tier pages of the shop and keeps the shown page in step with a swipe
 * controller. Start creates one ShopCategory per tier, 960 units apart, and opens on the page for
 * the current skin's tier. Update then polls the controller's page every frame. When that page
 * differs from the stored index, the tier indicator is updated and OnChanged fires.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopCategoryHolder : MonoBehaviour
{
    public TierIndicator tierIndicator;
    public GameObject ShopCategoryPrefab;
    public UISwipeController swipeController;
    List<ShopCategory> shopCategories;

    public Action OnChanged;

    private int index = 0;

    void Start()
    {
        shopCategories = new List<ShopCategory>();
        SkinTier[] skinTiers = new SkinTier[] { SkinTier.Tier1, SkinTier.Tier2, SkinTier.Tier3 };
        for (int i = 0; i < 3; ++i)
        {
            ShopCategory newShopCategory = Instantiate(ShopCategoryPrefab).GetComponent<ShopCategory>();
            newShopCategory.transform.SetParent(transform, false);
            newShopCategory.transform.localPosition = new Vector3(i * 960, 0f, 0f);
            newShopCategory.Setup(skinTiers[i]);

            shopCategories.Add(newShopCategory);
        }

        // If the current tier is none of these three, index stays at 0.
        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier1)
            index = 0;
        
        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier2)
            index = 1;

        if (GameController.Instance.CurrentSkinTier == SkinTier.Tier3)
            index = 2;
        

        swipeController.SetCurrentPage(index);
        tierIndicator.ShowTier(CurrentShopCategory.tier);
    }

    void Update()
    {
        if (index != swipeController.CurrentPage)
        {
            index = swipeController.CurrentPage;
            tierIndicator.ShowTier(CurrentShopCategory.tier);

            if (OnChanged != null)
                OnChanged();
        }
    }

    public SkinItem GetSkinItemById(string id)
    {
        // Searches the pages in order and returns the first slot holding that id, or null. Slots
        // with no skin data are skipped.
        foreach (var shopCategory in shopCategories)
        {
            foreach (var skinItem in shopCategory.skinItems)
            {
                if (skinItem.skinData == null)
                    continue;
                        
                if (skinItem.skinData.id == id)
                    return skinItem;
            }
        }

        return null;
    }

    public ShopCategory GetShopCategory(int index)
    {
        // Valid only for 0 to 2, and only after Start has built the list.
        return shopCategories[index];
    }

    public ShopCategory CurrentShopCategory
    {
        get { return shopCategories[index]; }
    }

    public bool Active
    {
        set { swipeController.Active = value; }
    }
}
