/*
 * Removes a snake that entered the dead zone: it is held, exploded, destroyed and dropped from the
 * snake list. "OnDied" fires only when the last snake is gone, so with several snakes the loss of
 * one does not end the run.
 */
using UnityEngine;

public class OnDeadzoneHitBySnake : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<Snake>("OnDeadzoneHitBySnake", Execute);
    }

    void Execute(Snake snake)
    {
        snake.Status = Snake.SnakeStatus.Hold;
        snake.Explode();
        GameController.Instance.soundManager.PlaySound("Die");
        GameController.Instance.gameCamera.Shake();
        Destroy(snake.gameObject);
        GameController.Instance.snakes.Remove(snake);

        if (GameController.Instance.snakes.Count == 0)
        {
            Messenger.Broadcast("OnDied");
        }
    }
}
