using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// The coin counter shown on the home and result screens.
/// </summary>
public class CoinUI : UIComponent
{
    public TextMeshProUGUI text;

    public void SetCoin(int value)
    {
        text.text = value.ToString();
    }

    public override void Reset()
    {
        SetCoin(GameController.Instance.Coin);
    }

    public override void Show()
    {
        Reset();
        base.Show();
    }

    public void ShowImmediately()
    {
        Reset();
        Fade(1, 0);
    }

    /// <summary>
    /// Too few coins: the counter flashes red and pops.
    /// </summary>
    public void Beep()
    {
        GameController.Instance.soundManager.PlaySound("Beep");
        text.color = Color.red;
        text.DOColor(Color.white, 0.5f);
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }
}
