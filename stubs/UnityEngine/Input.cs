// Stand-in for UnityEngine (Input): one finger as mouse button 0 and keys, fed by EngineHost and applied at the start of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal const int Down = 0, Moved = 1, Up = 2;
		internal static readonly Queue<(int kind, float x, float y)> events = new Queue<(int, float, float)>();
		internal static readonly List<KeyCode> pendingKeys = new();
		static readonly HashSet<KeyCode> keysDown = new();
		static Vector3 mouse;
		static bool down, up;

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		/// <summary>Applies the pending keys and at most one finger event.</summary>
		internal static void BeginFrame()
		{
			down = up = false;
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			if (events.Count == 0) return;
			var e = events.Dequeue();
			mouse = new Vector3(e.x, e.y, 0);
			if (e.kind == Down) down = true;
			else if (e.kind == Up) up = true;
		}

		internal static void Reset()
		{
			events.Clear(); pendingKeys.Clear(); keysDown.Clear();
			mouse = Vector3.zero;
			down = up = false;
		}
	}
}
