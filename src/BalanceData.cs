using UnityEngine;

[CreateAssetMenu(fileName = "BalanceData", menuName = "Data/BalanceData")]
public class BalanceData : ScriptableObject
{
    [Header("Bar")]
    public float barSize = 2f;
    public float barWideSize = 3.5f;

    [Header("Coin")]
    public int quickItemPrice = 50;
    public int shopAdRewardCoin = 30;
    public int adRewardCoin = 30;
    // One per daily reward day; the fifth day gives a skin instead.
    public int[] dailyRewardsCoin = { 20, 40, 60, 80, 0 };

    [Header("Skin")]
    public int skinPriceTier1 = 100;
    public int skinPriceTier2 = 300;
    public int skinPriceTier3 = 500;
}
