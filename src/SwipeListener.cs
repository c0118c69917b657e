/*
 * Turns a mouse or touch press and release into left or right swipe callbacks when the horizontal
 * travel exceeds 30 pixels.
 */
using UnityEngine;
using System;

public class SwipeListener : MonoBehaviour
{
	private Vector2 start;
	public  Action OnSwipeLeft;
	public  Action OnSwipeRight;
	public  Vector2 deadzoneRatio;

	void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            start = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
			// Releases inside the top band (deadzoneRatio.x of screen height) or the bottom band
			// (deadzoneRatio.y) are ignored; for example, x 0.1 on a 1000-pixel-high screen drops
			// releases above 900.
			if (Input.mousePosition.y > (1 - deadzoneRatio.x) * Screen.height) {
				return;
			}
			if (Input.mousePosition.y < deadzoneRatio.y * Screen.height) {
				return;
			}
            float deltaX = start.x - Input.mousePosition.x;
            if (Mathf.Abs(deltaX) >30) // swipe distance = 30
            {
                if (deltaX > 0)
                {
                    if (OnSwipeLeft != null) {
                        OnSwipeLeft();
                    }
                } else {
                    if (OnSwipeRight != null) {
                        OnSwipeRight();
                    }
                }
            }
		}
	}
}
