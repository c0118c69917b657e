/*
 * Runs at launch on "OnGameLaunched". It starts the analytics sessions, sets the fader fully
 * opaque, seeds the free-gift time if unset, and sends the reset and home-screen messages. It then
 * checks five daily-reward slots; each holds a time string that stays empty until the slot is
 * claimed. Slot 0 unlocks more than 24 hours after the first play date. Each later slot unlocks
 * more than 24 hours after the previous slot was claimed, and only if that slot was claimed.
 * ShowReward stamps the slot and plays a timed reveal: slots 0 to 3 grant coins from balance data,
 * and slot 4 rolls a skin.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using KHD;

public class OnGameLaunched : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnGameLaunched", Execute);
    }

    void Execute()
    {
        GameAnalytics.Initialize();
        FlurryAnalytics.Instance.SetAppVersion(Application.version);
        FlurryAnalytics.Instance.StartSession(
                GameController.Instance.socialManager.flurryiOSKey,
                GameController.Instance.socialManager.flurryAndroidKey,
                true);
        GameController.Instance.ui.fader.Alpha = 1f;

        // The free-gift time is first set on the launch that finds it empty. UnbiasedTime supplies
        // the clock here and for every reward check.
        if (GameController.Instance.Data.freeGiftTime == string.Empty)
        {
            GameController.Instance.Data.freeGiftTime = UnbiasedTime.Instance.Now().ToString();
        }

        Messenger.Broadcast("DoReset");
        Messenger.Broadcast("DoStartHome");

        Debug.Log("[DailyReward] Now : " + UnbiasedTime.Instance.Now());
        Debug.Log("[DailyReward] First Played Date : " + GameController.Instance.Data.firstPlayedDate);
        Debug.Log("[DailyReward] DailyReward 0 : " + GameController.Instance.Data.dailyRewarded[0]);
        Debug.Log("[DailyReward] DailyReward 1 : " + GameController.Instance.Data.dailyRewarded[1]);
        Debug.Log("[DailyReward] DailyReward 2 : " + GameController.Instance.Data.dailyRewarded[2]);
        Debug.Log("[DailyReward] DailyReward 3 : " + GameController.Instance.Data.dailyRewarded[3]);
        Debug.Log("[DailyReward] DailyReward 4 : " + GameController.Instance.Data.dailyRewarded[4]);

        var playerData = GameController.Instance.Data;

        // Example: if the first play was 30 hours ago and slot 0 is empty, then 30 > 24 and slot 0
        // is granted now.
        if (playerData.dailyRewarded[0] == string.Empty)
        {
            TimeSpan difference0 = (UnbiasedTime.Instance.Now() - Utilities.ToDateTime(playerData.firstPlayedDate));
            if (difference0.TotalHours > 24)
            {
                ShowReward(0);
            }
        }

        // A slot granted earlier in this same launch carries the current time as its stamp. The
        // next slot's gap is therefore about zero, so that slot does not unlock too.
        if (playerData.dailyRewarded[1] == string.Empty && playerData.dailyRewarded[0] != string.Empty)
        {
            TimeSpan difference1 = (UnbiasedTime.Instance.Now() - Utilities.ToDateTime(playerData.dailyRewarded[0]));
            if (difference1.TotalHours > 24)
            {
                ShowReward(1);
            }
        }

        if (playerData.dailyRewarded[2] == string.Empty && playerData.dailyRewarded[1] != string.Empty)
        {
            TimeSpan difference2 = (UnbiasedTime.Instance.Now() - Utilities.ToDateTime(playerData.dailyRewarded[1]));
            if (difference2.TotalHours > 24)
            {
                ShowReward(2);
            }
        }

        if (playerData.dailyRewarded[3] == string.Empty && playerData.dailyRewarded[2] != string.Empty)
        {
            TimeSpan difference3 = (UnbiasedTime.Instance.Now() - Utilities.ToDateTime(playerData.dailyRewarded[2]));
            if (difference3.TotalHours > 24)
            {
                ShowReward(3);
            }
        }

        if (playerData.dailyRewarded[4] == string.Empty && playerData.dailyRewarded[3] != string.Empty)
        {
            TimeSpan difference4 = (UnbiasedTime.Instance.Now() - Utilities.ToDateTime(playerData.dailyRewarded[3]));
            if (difference4.TotalHours > 24)
            {
                ShowReward(4);
            }
        }        
    }

    private void ShowReward(int num)
    {
        // The stamp marks this slot as claimed and starts the next slot's 24-hour wait.
        GameController.Instance.Data.dailyRewarded[num] = UnbiasedTime.Instance.Now().ToString();
        GameController.Instance.ui.Block();
        GameController.Instance.ui.dailyRewardUI.Active = num;

        // The reveal runs on a timeline. At 0.5 s the popup shows. At 1 s either the skin roll or
        // the coin animation starts. For coins, the grant, save and unblock follow at 1.7 s.
        DelayedCaller.DelayedCall(0.5f, () =>
        {
            GameController.Instance.soundManager.PlaySound("Unlock");
            GameController.Instance.ui.dailyRewardUI.Show();
        });
        if(num == 4)
        {
            DelayedCaller.DelayedCall(1f, () =>
            {
                GameController.Instance.ui.skinPopupUI.Show();
                GameController.Instance.ui.skinPopupUI.OnRollFinished = delegate (SkinData skinData)
                {
                    // If every skin is already owned, the callback returns before DisBlock;
                    // DoStartHome has already freed the UI.
                    if (GameController.Instance.ui.shopUI.AllUnlocked)
                        return;

                    // The skin goes to category 0 normally. It goes to 1 once the Tier1 category
                    // reports all unlocked, and to 2 once the Tier2 category does as well.
                    int category = 0;
                    if (GameController.Instance.ui.shopUI.shopCategoryHolder.GetShopCategory((int)SkinTier.Tier1).AllUnlocked)
                    {
                        category = 1;
                    }
                    if (category == 1 && GameController.Instance.ui.shopUI.shopCategoryHolder.GetShopCategory((int)SkinTier.Tier2).AllUnlocked)
                    {
                        category = 2;
                    }

                    GameController.Instance.ui.shopUI.shopCategoryHolder.GetShopCategory(category).UnlockSkin(skinData);
                    // The skin id is added to the same category's saved list, and the data is
                    // saved before the UI unblocks.
                    GameController.Instance.Data.unlockedSkins[category].Add(skinData.id);
                    GameController.Instance.dataManager.SavePlayerData();
                    GameController.Instance.ui.DisBlock();
                };
            });

        }
        else
        {
            DelayedCaller.DelayedCall(1f, () =>
            {
                GameController.Instance.ui.dailyRewardUI.PlayCoinAnimation(num);
            });

            DelayedCaller.DelayedCall(1.7f, () =>
            {
                // The amount is dailyRewardsCoin at the slot's index. It is logged as an analytics
                // source, then added to the coins and saved.
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", GameController.Instance.balanceData.dailyRewardsCoin[num], "DailyReward", "Coin");

                GameController.Instance.Coin += GameController.Instance.balanceData.dailyRewardsCoin[num];
                GameController.Instance.dataManager.SavePlayerData();
                GameController.Instance.ui.DisBlock();
            });
        }
    }
}
