using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// Grants coins with a short "+amount" pop that fades after 1.5 s.
/// </summary>
public class CoinReceiverUI : UIComponent
{
    public TextMeshProUGUI text;

    public void Receive(int amount)
    {
        // The Coin setter refreshes the coin counter; saved at once so the coins are kept.
        GameController.Instance.Coin += amount;
        GameController.Instance.dataManager.SavePlayerData();
        GameController.Instance.soundManager.PlaySound("Coin");

        text.text = "+" + amount;
        text.transform.localScale = Vector3.zero;
        text.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        Alpha = 1;
        Fade(0, 0.25f, 1.5f);
    }

    public override void Reset()
    {
    }
}
