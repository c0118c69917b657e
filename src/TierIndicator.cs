/*
 * Shows the indicator for one skin tier. Every set is switched off, then each set whose tier
 * matches is switched on again; if none matches, all stay off.
 */
using UnityEngine;

public class TierIndicator : MonoBehaviour
{
    public TierObjectSet[] tierObjectSets;

    public void ShowTier(SkinTier skinTier)
    {
        foreach (var tierObjectSet in tierObjectSets)
        {
            tierObjectSet.tierObject.SetActive(false);
            if (tierObjectSet.skinTier == skinTier)
                tierObjectSet.tierObject.SetActive(true);
        }
    }
}

[System.Serializable]
public class TierObjectSet
{
    public SkinTier skinTier;
    public GameObject tierObject;
}
