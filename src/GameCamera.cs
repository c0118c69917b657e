/*
 * Sets an orthographic camera's vertical size every frame and offers a decaying positional shake.
 * Update uses a fixed size of 9.6, or with forceRatio a size that grows on taller screens. Shake
 * tweens ShakeIntensity from 1 to 0 over half a second, and each setter call jitters the camera
 * around the position saved in Awake.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class GameCamera : MonoBehaviour
{
	public enum ShakeType
	{
		ALL,
		X,
		Y
	}

	[Header("Initialization Parameters")]
	public bool 		forceRatio = false;
	public ShakeType 	shakeType;

	private Camera 		cameraComponent;
	private Vector3 	initialPosition;
	private float 		shakeIntensity;

	[Header("Shake Parameters")]
	public float 		shakeMagnitude = 1.00f;

	void Awake()
	{
		cameraComponent = GetComponent<Camera>();
		initialPosition = transform.localPosition;
	}

	void Update()
	{
		if (CameraComponent == null)
			return;

		float ratio = (float)Screen.height / (float)Screen.width;
		// Half of 10.8 scaled by height over width, floored at 9.6: a 1080x2340 screen gives a
		// ratio of about 2.17 and a size of about 11.7, while 16:9 gives exactly 9.6.
		float lastestOrthographicSize = 10.8f * ratio * 0.5f;
		if (lastestOrthographicSize < 9.6f) {
			lastestOrthographicSize = 9.6f;
		}
		if (forceRatio) {
			cameraComponent.orthographicSize = lastestOrthographicSize;
		} else {
			cameraComponent.orthographicSize = 9.6f;
		}
	}

	public void Shake()
	{
		ShakeIntensity = 1f;
		DOTween.To(()=> ShakeIntensity, x=> ShakeIntensity = x, 0, 0.5f).SetEase(Ease.OutCirc);
	}

	private void ForceRatio()
	{
		float screenRatio		= (float) Screen.height / (float) Screen.width;

		if (screenRatio > 1.8f)
		{
			// On screens taller than 1.8:1 the viewport height shrinks to a 1.77 ratio and is
			// centred; a ratio of 2.0 gives heightDiff 0.115, so the rect starts at y 0.0575 with
			// height 0.885.
			float heightDiff = 1 - (1.77f / screenRatio);
			cameraComponent.rect = new Rect(0, heightDiff / 2, 1, 1- heightDiff);
		}
		else
		{
			cameraComponent.rect = new Rect(0, 0, 1, 1);
		}
	}

	public Camera CameraComponent {
		get {
			if (cameraComponent == null) {
				cameraComponent = GetComponent<Camera>();
			}
			return cameraComponent;
		}
	}

	public float ShakeIntensity {
		get {
			return shakeIntensity;
		}
		set {
			shakeIntensity = value;
			// Offsets are relative to initialPosition, so at intensity 0 the camera lands exactly
			// there; whichever case matches below overwrites this X-only position.
			transform.localPosition = initialPosition + new Vector3((Random.Range(-1f,1f))*value * shakeMagnitude, 0, 0);
			switch (shakeType) {
			case ShakeType.ALL:
				transform.localPosition = initialPosition + new Vector3((Random.Range(-1f,1f))*value * shakeMagnitude,(Random.Range(-1f,1f))*value * shakeMagnitude, 0);
				break;
			case ShakeType.X:
				transform.localPosition = initialPosition + new Vector3((Random.Range(-1f,1f))*value * shakeMagnitude, 0, 0);
				break;
			case ShakeType.Y:
				transform.localPosition = initialPosition + new Vector3(0, (Random.Range(-1f,1f))*value * shakeMagnitude, 0);
				break;
			}

		}
	}

}
