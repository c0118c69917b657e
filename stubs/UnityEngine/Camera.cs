// Stand-in for UnityEngine (Camera): an orthographic camera looking down -z at its transform position; ScreenToWorldPoint over its viewport rect.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public bool orthographic { get; set; } = true;
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		[field: SerializeField] public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public float aspect => Screen.width * rect.width / (Screen.height * rect.height);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float nx = (p.x - Screen.width * rect.x) / w * 2 - 1, ny = (p.y - Screen.height * rect.y) / h * 2 - 1;
			Vector3 c = transform.position;
			return new Vector3(c.x + nx * orthographicSize * aspect, c.y + ny * orthographicSize, c.z + p.z);
		}
	}
}
