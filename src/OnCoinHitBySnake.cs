/*
 * Collects a coin touched by a snake. The coin is hidden, a sound and effect play, and 2 coins are
 * added, or 4 when the player's noads flag is set, as OnPurchaseSucceed does.
 */
using UnityEngine;

public class OnCoinHitBySnake : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<Coin, Snake>("OnCoindHitBySnake", Execute);
    }

    void Execute(Coin coin, Snake snake)
    {
        coin.gameObject.SetActive(false);

        GameController.Instance.soundManager.PlaySound("Coin");
        GameController.Instance.effectManager.PlayEffect("Coin", coin.transform.position);
        GameController.Instance.Coin += GameController.Instance.Data.noads ? 4 : 2;
    }
}
