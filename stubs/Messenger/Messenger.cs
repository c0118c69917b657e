// Stand-in for the Messenger plugin (the Unity wiki's Advanced C# Messenger): named broadcasts with 0, 1, 2 or 4 typed arguments.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V, X>(T arg1, U arg2, V arg3, X arg4);

public static class Messenger
{
	/// <summary>
	/// Listeners stay across scene loads, whereas the wiki messenger drops its non-permanent ones
	/// whenever a level loads.
	/// </summary>
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static Messenger()
	{
		EngineHost.OnReset += eventTable.Clear;
	}

	static void Add(string eventType, Delegate handler)
	{
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	// The delegate read here is immutable, so listeners added during a broadcast do not disturb it.
	static T Get<T>(string eventType) where T : class
	{
		Delegate d;
		return eventTable.TryGetValue(eventType, out d) ? (T)(object)d : null;
	}

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
	public static void AddListener<T, U, V, X>(string eventType, Callback<T, U, V, X> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler)
	{
		Delegate d;
		// Removing a listener from an event that was never added is ignored here, whereas the wiki
		// messenger throws a ListenerException.
		if (eventTable.TryGetValue(eventType, out d)) eventTable[eventType] = Delegate.Remove(d, handler);
	}

	public static void Broadcast(string eventType) { Get<Callback>(eventType)?.Invoke(); }
	public static void Broadcast<T>(string eventType, T arg1) { Get<Callback<T>>(eventType)?.Invoke(arg1); }
	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) { Get<Callback<T, U>>(eventType)?.Invoke(arg1, arg2); }
	public static void Broadcast<T, U, V, X>(string eventType, T arg1, U arg2, V arg3, X arg4) { Get<Callback<T, U, V, X>>(eventType)?.Invoke(arg1, arg2, arg3, arg4); }
}
