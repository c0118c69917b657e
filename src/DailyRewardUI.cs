using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Five day slots; the slot being granted is highlighted and its coins fly to the coin counter.
/// </summary>
public class DailyRewardUI : UIComponent
{
    public Image[] days;
    public TextMeshProUGUI[] dayTexts;
    public RectTransform coin;
    public UIButton closeButton;

    void Awake()
    {
        closeButton.OnButtonClicked = Hide;
    }

    public override void Reset()
    {
        // The last day gives a skin instead of coins.
        int[] coins = GameController.Instance.balanceData.dailyRewardsCoin;
        for (int i = 0; i < dayTexts.Length && i < coins.Length; ++i)
            dayTexts[i].text = coins[i] > 0 ? "+" + coins[i] : "SKIN";
    }

    public int Active
    {
        // Claimed days are greyed, the granted one is orange, the days to come stay white.
        set
        {
            for (int i = 0; i < days.Length; ++i)
            {
                if (i < value)
                    days[i].color = "#39475c".ToColor();
                else if (i == value)
                    days[i].color = "#ED5628FF".ToColor();
                else
                    days[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// The coin travels from day slot num to the coin counter in 0.6 s.
    /// </summary>
    public void PlayCoinAnimation(int num)
    {
        GameController.Instance.soundManager.PlaySound("Coin");
        Vector3 from = days[num].transform.position;
        Vector3 to = GameController.Instance.ui.coinUI.transform.position;
        coin.gameObject.SetActive(true);
        coin.position = from;
        DOTween.To(() => 0f, t => coin.position = from + (to - from) * t, 1f, 0.6f).SetEase(Ease.InSine).OnComplete(() => {
            coin.gameObject.SetActive(false);
        });
    }
}
