/*
 * Schedules callbacks to run after a delay, optionally repeating, by adding one component per call
 * to a shared root object that persists across scenes and driving each one with InvokeRepeating. A
 * static dictionary tracks each live caller so the static kill methods can find and cancel callers
 * by owner, by callback or all at once, skipping those flagged dontKill. kill() cancels the
 * invoke, unregisters the caller and destroys the component. Non-looping callers run kill()
 * themselves just before their callback fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayedCaller : MonoBehaviour 
{
	public const string ON_DELAYED_CALLER_KILLEVERY_CALLED = "OnDelayedCallerKilleveryCalled";

	private static GameObject root;
	private static Dictionary<DelayedCaller, System.Delegate> callers = new Dictionary<DelayedCaller, System.Delegate>();

	public System.Action callBack;
	public object refer;
	public float time;
	private float startedTime;

	[System.NonSerialized]
	public int repeated;

	public bool isLoop;
	public bool dontKill;

	public static DelayedCaller DelayedCall(object refer, float time, System.Action callBack, bool isLoop = false, bool dontKill = false)
	{
		if (root == null) {
			root = new GameObject("_DelayedCaller");
			DontDestroyOnLoad(root);
		}

		if (time < 0f) {
			time = 0f;
		}

		DelayedCaller dc = root.AddComponent<DelayedCaller>();
		dc.refer = refer;
		dc.time = time;
		dc.callBack = callBack;
		dc.isLoop = isLoop;
		dc.dontKill = dontKill;
		// The delay doubles as the repeat period, kept above the engine's minimum rate when the
		// delay is zero. Non-looping callers kill themselves on the first fire.
		dc.InvokeRepeating("OnTime", time, Mathf.Max(time, 0.001f));
		dc.startedTime = Time.fixedTime;
		callers.Add(dc, callBack);
		return dc;
	}

	public static DelayedCaller DelayedCall(float time, System.Action callBack, bool isLoop = false, bool dontKill = false)
 	{
		// The root field is read before the other overload creates it, so on the very first call
		// the owner stored is null.
		return DelayedCall(root, time, callBack, isLoop, dontKill);
	}

	public static void KillOf(object refer)
	{
		if (callers != null ) {
			// Keys are copied into a list first because kill() removes entries from the
			// dictionary, which cannot change while it is being enumerated.
			List<DelayedCaller> list = new List<DelayedCaller>();
			foreach(KeyValuePair<DelayedCaller, System.Delegate> pair in callers) {
				list.Add(pair.Key);
			}

			foreach (DelayedCaller dc in list) {
				if (dc.refer == refer && dc != null && !dc.dontKill) {
					dc.kill();
				}
			}
		}
	}

	public static void KillEvery()
	{
		Messenger.Broadcast(ON_DELAYED_CALLER_KILLEVERY_CALLED);

		if (callers != null ) {
			List<DelayedCaller> list = new List<DelayedCaller>();
			foreach (KeyValuePair<DelayedCaller, System.Delegate> pair in callers) {
				list.Add(pair.Key);
			}

			foreach (DelayedCaller dc in list) {
				if (!dc.dontKill) {
					dc.kill();
				}
			}
		}
	}

	public static void Kill(System.Action callBack)
	{
		if (callers != null ) {
			List<DelayedCaller> list = new List<DelayedCaller>();
			foreach (KeyValuePair<DelayedCaller, System.Delegate> pair in callers) {
				list.Add(pair.Key);
			}

			foreach (DelayedCaller dc in list) {
				if (dc.callBack == callBack && !dc.dontKill) {
					dc.kill();
				}
			}
		}
	}

	public float remainTime {
		get {
			// The delay minus the time since the start or last fire; for example, with time 2,
			// startedTime 10 and fixedTime 10.5, it returns 1.5.
			return time + (startedTime - Time.fixedTime);
		}
	}

	public void kill()
	{
		// The containment check makes a repeated kill do nothing, since the first call already
		// removed the entry.
		if (callers.ContainsKey(this)) {
			CancelInvoke("OnTime");
			callers.Remove(this);
			Destroy(this);
		}
	}

	void OnTime()
	{
		// Killing first stops further invokes, but the callback below still runs in this call; for
		// loops, resetting startedTime makes remainTime count from this fire.
		if (!isLoop)
			kill();

		startedTime = Time.fixedTime;
		callBack();
		repeated++;
	}

	void OnApplicationQuit()
	{
		if (root != null) {
			Destroy(root);
		}
	}
}
