/*
 * Ends the run when a block reaches the floor. Every snake explodes and tweens on the block
 * holder's Y are killed. A death sound and camera shake play, and the shared death flow starts
 * through "OnDied".
 */
using UnityEngine;
using DG.Tweening;

public class OnBlockHitFloor : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnBlockHitFloor", Execute);
    }

    void Execute()
    {

        foreach (var snake in GameController.Instance.snakes)
        {
            snake.Explode();
        }

        DOTween.Kill(GameController.Instance.blockHolder.Y);
        GameController.Instance.soundManager.PlaySound("Die");
        GameController.Instance.gameCamera.Shake();

        Messenger.Broadcast("OnDied");
    }
}
