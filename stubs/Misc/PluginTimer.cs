// Stand-in for the plugins' native callbacks (ads, store): a hidden runner that calls back after a delay of unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginTimer : MonoBehaviour
{
	static readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
	static GameObject runner;

	static PluginTimer()
	{
		EngineHost.OnReset += () => { pending.Clear(); runner = null; };
	}

	/// <summary>Runs action after that many seconds of unscaled time (0: next frame).</summary>
	public static void After(float seconds, Action action)
	{
		if (runner == null)
		{
			runner = new GameObject("[PluginTimer]");
			runner.AddComponent<PluginTimer>();
			DontDestroyOnLoad(runner);
		}
		pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, action));
	}

	void Update()
	{
		foreach (KeyValuePair<float, Action> p in pending.ToArray())
		{
			if (p.Key > Time.realtimeSinceStartup + 1e-4f) continue;
			pending.Remove(p);
			p.Value();
		}
	}
}
