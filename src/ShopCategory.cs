using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tier page: a fixed 16-slot grid, filled in order with that tier's skins, the rest left
/// locked.
/// </summary>
public class ShopCategory : MonoBehaviour
{
    public SkinTier tier;
    public GameObject skinItemPrefab;
    public Transform holder;

    public List<SkinItem> skinItems;

    public void Setup(SkinTier tier)
    {
        this.tier = tier;

        skinItems = new List<SkinItem>();

        float posX = 115f;
        float posY = -110f;

        SkinData[] skinDatas = GameController.Instance.GetSkinDatasByTier(tier);

        // Slots step 226 units across from x=115: 115, 341, 567, 793; the fifth would be 1019 >
        // 1000, so it wraps to a new row 226 lower. That gives a 4x4 grid.
        for (int i = 0; i < 16; ++i)
        {
            SkinItem skinItem = Instantiate(skinItemPrefab).GetComponent<SkinItem>();
            // Slots beyond the tier's skin count stay locked until UnlockSkin fills them.
            if (i < skinDatas.Length && skinDatas[i] != null)
                skinItem.Unlock(skinDatas[i]);
            skinItem.transform.SetParent(holder, false);
            skinItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);

            posX += 226f;
            if (posX > 1000f)
            {
                posY -= 226f;
                posX = 115f;
            }

            skinItems.Add(skinItem);
        }
    }

    public bool AllUnlocked
    {
        get
        {
            bool allUnlocked = true;
            foreach (var skinItem in skinItems)
                if (IsFree(skinItem))
                    allUnlocked = false;

            return allUnlocked;
        }
    }

    /// <summary>
    /// Fills the first free slot; if none is free nothing happens, and a duplicate skinData is
    /// not checked for.
    /// </summary>
    public void UnlockSkin(SkinData skinData)
    {
        foreach (var skinItem in skinItems)
        {
            if (IsFree(skinItem))
            {
                skinItem.Unlock(skinData);
                break;
            }
        }
    }

    /// <summary>
    /// A locked slot that a bought or rewarded skin may take: slots 1 and 2 of the first tier are
    /// kept for the Facebook and Instagram skins.
    /// </summary>
    bool IsFree(SkinItem skinItem)
    {
        return skinItem.Locked && (tier != SkinTier.Tier1 || skinItems.IndexOf(skinItem) > 2);
    }
}
