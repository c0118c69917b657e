using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class PlayerDataExample : PlayerDataBase
{
    public int coin;

    [Header("Score")]
    public ObscuredInt bestScore;
    public ObscuredInt playCount;
    public ObscuredInt challengeCleared;

    [Header("Flags")]
    public ObscuredBool noads;
    public ObscuredBool rateShowed;
    public ObscuredBool challengeUnlocked;

    [Header("Skin")]
    public int unlockedSkin;
    // The id of the skin chosen in the shop.
    public string currentSkin = "tier1_01";
    // One list per SkinTier. Tier 0 starts with the default skin; slots 1 and 2 are kept for the
    // Facebook and Instagram skins.
    public List<UnlockedSkins> unlockedSkins = new List<UnlockedSkins>
    {
        new UnlockedSkins { ids = new List<string> { "tier1_01", string.Empty, string.Empty } },
        new UnlockedSkins(),
        new UnlockedSkins()
    };

    [Header("Reward")]
    // Claim time of each daily reward; empty means unclaimed.
    public string[] dailyRewarded = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public string freeGiftTime = string.Empty;
    public bool facebookRewarded;
    public bool instaRewarded;
}

[Serializable]
public class UnlockedSkins
{
    public List<string> ids = new List<string>();

    public void Add(string id)
    {
        ids.Add(id);
    }
}
