/*
 * Blinks a UI canvas group by flipping its alpha between fully hidden and fully visible about
 * every tenth of a second.
 */
using UnityEngine;

public class CanvasGroupBlinker : MonoBehaviour {

	private CanvasGroup canvasGroup;
	private float elapsedTime = 0;

	void Start () {
	    canvasGroup = GetComponent<CanvasGroup>();
	}
	
	void Update () {
		elapsedTime += Time.deltaTime;
		if(elapsedTime > 0.1f) {
			elapsedTime = 0;
			if(canvasGroup.alpha > 0.9f) {
				canvasGroup.alpha = 0;
			} else {
				canvasGroup.alpha = 1;
			}
		}
	}
}
