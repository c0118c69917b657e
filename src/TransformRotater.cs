/*
 * Spins the object about one chosen local axis at speed degrees per second, advancing on each
 * physics tick.
 */
using UnityEngine;

public class TransformRotater : MonoBehaviour {

	public TransformAxis	axis;
	public float			speed = 90;

	void FixedUpdate()
	{
		if (axis == TransformAxis.X) {
			transform.Rotate(new Vector3(speed * Time.deltaTime, 0, 0));
		}
		
		if (axis == TransformAxis.Y) {
			transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
		}

		if (axis == TransformAxis.Z) {
			transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
		}
	}
}
