/*
 * Ends a successful challenge. Pending delayed calls are cancelled, the state is set to Died so
 * play stops, the UI is blocked and the success banner is shown. Snakes are frozen and every
 * block, stone block, coin and upgrade in the scene is hidden; blocks also play a destroy effect.
 * Two seconds later the snakes are destroyed, the list is replaced and the result screen is
 * requested.
 */
using UnityEngine;

public class OnChallengeSucceed : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnChallengeSucceed", Execute);
    }

    void Execute()
    {
        DelayedCaller.KillEvery();

        // Died is used here as the end-of-round state even though the challenge succeeded.
        GameController.Instance.currentState = GameState.Died;
        GameController.Instance.bar.ClearItemMode();
        GameController.Instance.ui.Block();
        GameController.Instance.ui.playUI.ShowSuccess();
        GameController.Instance.soundManager.PlaySound("Die");

        foreach (var snake in GameController.Instance.snakes)
        {
            snake.Status = Snake.SnakeStatus.Freeze;
        }


        foreach (var block in FindObjectsOfType<Block>())
        {
            block.gameObject.SetActive(false);
            GameController.Instance.effectManager.PlayEffect("Destroy", block.transform.position);
        }

        foreach (var stoneBlock in FindObjectsOfType<StoneBlock>())
        {
            stoneBlock.gameObject.SetActive(false);
        }

        foreach (var coin in FindObjectsOfType<Coin>())
        {
            coin.gameObject.SetActive(false);
        }

        foreach (var upgrade in FindObjectsOfType<Upgrade>())
        {
            upgrade.gameObject.SetActive(false);
        }

        

        DelayedCaller.DelayedCall(2f, () =>
        {
            foreach (var snake in GameController.Instance.snakes)
            {
                Destroy(snake.gameObject);
            }

            // A new empty list replaces the one whose snakes were just destroyed, so later loops
            // over snakes find none.
            GameController.Instance.snakes = new System.Collections.Generic.List<Snake>();

            Messenger.Broadcast("DoShowResult");

        }, false, true);
    }
}
