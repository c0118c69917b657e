/*
 * Turns each collision between a snake and a block into one or more hits, spread over time by one
 * coroutine per collision. In fever mode the block's life is set to 1 and it is hit once.
 * Otherwise the block receives as many hits as the snake's level.
 */
using UnityEngine;
using System.Collections;

public class OnBlockHitBySnake : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<Block, Snake, Vector2, Vector2>("OnBlockHitBySnake", Execute);

        // Stops every running hit sequence of this component when the delayed-caller kill message
        // arrives.
        Messenger.AddListener("OnDelayedCallerKilleveryCalled", () =>
        {
            StopAllCoroutines();
        });
    }

    void Execute(Block block, Snake snake, Vector2 contact, Vector2 velocity)
    {
        StartCoroutine(ExecuteCoroutine(block, snake, contact, velocity));
    }

    IEnumerator ExecuteCoroutine(Block block, Snake snake, Vector2 contact, Vector2 velocity)
    {
        // The velocity from before the collision is kept, so the snake can resume its original
        // course afterwards.
        var lastVelocity = (Vector3)snake.LastVelocity;

        // 피버모드
        if (snake.FeverMode)
        {
            block.Life = 1;
            block.Hit(contact, lastVelocity);
            snake.Velocity = lastVelocity;          
        }
        else
        {

            // A block with fewer lives than the snake's level holds the snake until the block's
            // destroy actions release it with its old velocity. Hits come every 0.2 / Speed
            // seconds. For example, Level 3 at Speed 2 gives three hits 0.1 s apart.
            if (block.Life < snake.Level)
            {
                snake.Status = Snake.SnakeStatus.Hold;
                snake.targetBlock = block;

                block.OnDestroyActions += delegate
                {
                    snake.targetBlock = null;
                    snake.Velocity = lastVelocity;
                    snake.Status = Snake.SnakeStatus.Active;
                };

                block.Hit(contact, lastVelocity);
                for (int i = 1; i < snake.Level; i++)
                {
                    yield return new WaitForSeconds(0.2f / snake.Speed);
                    block.Hit(contact, lastVelocity);
                }
            }
                else
                {
                    // A block with at least as many lives as the level gets Level hits without
                    // holding the snake, spread over Level / Speed * 0.33 seconds. For example,
                    // Level 4 at Speed 1 gives 1.32 s in total, so one hit now and three more at
                    // 0.44 s intervals.
                    block.Hit(contact, lastVelocity);
                    var lastTime = Time.time;
                    float passedTime = 0;
                    float totalTime = snake.Level / snake.Speed * 0.33f;
                    float intervalTime = totalTime / (snake.Level - 1);
                    int left = snake.Level - 1;

                    while (left > 0)
                    {
                        // Elapsed time accumulates each frame, and this loop fires every hit whose
                        // interval has passed, so one long frame can deliver several hits at once.
                        while (passedTime > intervalTime)
                        {
                            passedTime -= intervalTime;
                            left--;
                            block.Hit(contact, lastVelocity);
                        }

                        yield return new WaitForEndOfFrame();

                        passedTime += Time.time - lastTime;
                        lastTime = Time.time;

                    }
                }
            }

    }
}
