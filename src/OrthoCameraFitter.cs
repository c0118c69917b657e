/*
 * Each frame, including in the editor, sets the camera's orthographic size to 9.6, or to half of
 * 10.8 times height over width on screens taller than 1.8:1.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class OrthoCameraFitter : MonoBehaviour
{
	private Camera cameraComponent;

	void Update()
	{
		if (cameraComponent == null) {
			cameraComponent = GetComponent<Camera>();
			if (!cameraComponent) {
				return;
			}
		}

		float ratio = (float)Screen.height / (float)Screen.width;
		if (ratio > 1.8f) {
			cameraComponent.orthographicSize = 10.8f * ratio * 0.5f;
		} else {
			cameraComponent.orthographicSize = 9.6f;
		}
	}
}
