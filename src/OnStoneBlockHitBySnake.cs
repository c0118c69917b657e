/*
 * Turns one snake impact into Level hits on a stone block. The first hit lands at once, and the
 * remaining Level minus 1 are spread evenly over a time set by level divided by speed, paced by a
 * coroutine that runs once per frame. Every running sequence stops when DelayedCaller's kill-every
 * message is broadcast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnStoneBlockHitBySnake : MonoBehaviour {

	void Awake() {
		Messenger.AddListener<StoneBlock, Snake, Vector2, Vector2>("OnStoneBlockHitBySnake", new Callback<StoneBlock, Snake, Vector2, Vector2>(Execute));
		Messenger.AddListener("OnDelayedCallerKilleveryCalled", new Callback(() => {
			StopAllCoroutines();
		}));
	}
	
	private void Execute(StoneBlock stoneBlock, Snake snake, Vector2 contact, Vector2 velocity) {
		StartCoroutine(ExecuteCoroutine(stoneBlock, snake, contact, velocity));
	}

	private IEnumerator ExecuteCoroutine(StoneBlock stoneBlock, Snake snake, Vector2 contact, Vector2 velocity) {
		// Every hit in the sequence reuses the snake's last velocity, not the velocity argument.
		Vector3 lastVelocity = snake.LastVelocity;
		stoneBlock.Hit(contact, lastVelocity);
		float lastTime = Time.time;
		float counter = 0;
		
		// For level 4 and speed 2, totalTime is 0.66 seconds and intervalTime 0.22, giving three
		// extra hits.
		float totalTime = snake.Level / snake.Speed * 0.33f;
		// At level 1 this divides by zero; left is 0, so the loop never runs.
		float intervalTime = totalTime / (snake.Level - 1);

		int left = snake.Level - 1;
		while(left > 0) {
			counter += Time.time - lastTime;
			lastTime = Time.time;
			// After a frame longer than one interval, several hits fire together to catch up.
			while(counter > intervalTime) {
				counter -= intervalTime;
				left--;
				stoneBlock.Hit(contact, lastVelocity);
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
