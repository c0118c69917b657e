// Stand-in for UnityEngine.SceneManagement (SceneManager): scenes are builder actions in a table the host fills; loading is asynchronous over a few frames.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Scene name to the action that builds it (filled by the host; kept by EngineHost.Reset).</summary>
		public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();

		sealed class SceneLoad : AsyncOperation
		{
			public Action build;
		}

		static readonly List<SceneLoad> loads = new();

		/// <summary>Progress goes 0 to 0.9 over three frames and stays there until allowSceneActivation.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Scenes.TryGetValue(sceneName, out Action build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var load = new SceneLoad { build = build };
			loads.Add(load);
			return load;
		}

		internal static void Progress()
		{
			foreach (SceneLoad l in loads) l.progressValue = Math.Min(0.9f, l.progressValue + 0.3f);
		}

		/// <summary>End of frame: a loaded scene allowed to activate replaces every root object not kept by DontDestroyOnLoad.</summary>
		internal static void ActivatePending()
		{
			foreach (SceneLoad l in loads.ToArray())
			{
				if (l.progressValue < 0.9f || !l.allowSceneActivation) continue;
				loads.Remove(l);
				foreach (GameObject root in Engine.roots.ToArray())
					if (!root.keep) Engine.DestroyNow(root);
				Engine.Compact();
				try { l.build(); }
				catch (Exception e) { Engine.Report(e); }
				l.progressValue = 1f;
				l.doneValue = true;
			}
		}

		internal static void Clear() { loads.Clear(); }
	}
}
