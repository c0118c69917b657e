/*
 * Applies a power-up caught by the bar. The item is always destroyed with a sound and sparkle, but
 * takes effect only in the Playing state. Before a new effect starts, pending timers of the bar
 * and of this handler are cancelled, item modes are cleared and fever is switched off, so only the
 * newest timed effect stays active. Bar widens the bar for 20 s, Fever and Shoot each last 15 s,
 * and Snake adds a snake with no timer.
 */
using UnityEngine;
using DG.Tweening;

public class OnItemCollected : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<Item>("OnItemCollected", Execute);
    }

    void Execute(Item item)
    {
        var bar = GameController.Instance.bar;

        GameController.Instance.soundManager.PlaySound("Item");
        GameController.Instance.effectManager.PlayEffect("Sparkling", GameController.Instance.bar.transform.position);
        Destroy(item.gameObject);

        if (GameController.Instance.currentState != GameState.Playing)
            return;
        
        // Timers are keyed by owner: the bar owns the shrink timer, and this component owns the
        // fever and shoot end timers. Both kinds are cancelled here.
        DelayedCaller.KillOf(bar);
        DelayedCaller.KillOf(this);

        bar.ClearItemMode();
        
        foreach (var snake in GameController.Instance.snakes)
        {
            snake.FeverMode = false;
        }
        
        bar.Blink();

        switch (item.itemType)
        {
            case Item.ItemType.Bar:
                // 가로 확장

                DOTween.To(delegate ()
                {
                    return bar.Size;
                }, delegate (float x)
                {
                    bar.Size = x;
                }, GameController.Instance.balanceData.barWideSize, 0.3f).SetEase(Ease.OutSine);

                DelayedCaller.DelayedCall(bar, 20f, delegate ()
                {
                    // 가로 축소
                    DOTween.To(delegate ()
                    {
                        return bar.Size;
                    }, delegate (float x)
                    {
                        bar.Size = x;
                    }, GameController.Instance.balanceData.barSize, 0.3f).SetEase(Ease.InSine);

                });

                break;
            case Item.ItemType.Fever:
                // 드릴모드 시작
                foreach (var snake in GameController.Instance.snakes)
                {
                    // Only snakes in the list at this moment are switched on. The end callback
                    // switches off whatever snakes are listed 15 s later.
                    snake.FeverMode = true;
                }

                DelayedCaller.DelayedCall(this, 15f, () =>
                {
                    // 드릴모드 끝
                    foreach (var snake in GameController.Instance.snakes)
                    {
                        snake.FeverMode = false;
                    }
                });

                break;
            case Item.ItemType.Shoot:
                // 슈팅모드 시작
                GameController.Instance.bar.ShootMode = true;
                
                DelayedCaller.DelayedCall(this, 15f, () =>
                {
                    // 슈팅모드 끝
                    GameController.Instance.bar.ShootMode = false;
                });

                break;

            case Item.ItemType.Snake:
                GameController.Instance.AddSnake();
                break;
        }

    }

    
}
