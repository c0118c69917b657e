// Stand-in for the MobileNative plugin (native dialogs and loading spinner): alerts are logged; a two-button alert waits for the host to press one.
using System;
using UnityEngine;

public static class MobileNative
{
	static string[] labels;
	static Action[] actions;

	static MobileNative()
	{
		EngineHost.OnReset += () => { labels = null; actions = null; OpenAlert = null; };
	}

	/// <summary>The open two-button dialog ("title: message [cancel] [ok]"), or null.</summary>
	public static string OpenAlert { get; private set; }

	public static void Alert(string title, string message, string button)
	{
		Debug.Log("[MobileNative] Alert: " + title + ": " + message + " [" + button + "]");
	}

	public static void Alert(string title, string message, string cancel, Action onCancel, string ok, Action onOk)
	{
		OpenAlert = title + ": " + message + " [" + cancel + "] [" + ok + "]";
		labels = new[] { cancel, ok };
		actions = new[] { onCancel, onOk };
		Debug.Log("[MobileNative] Alert: " + OpenAlert);
	}

	/// <summary>Presses the open dialog's button with that label; false if there is none.</summary>
	public static bool PressAlertButton(string label)
	{
		if (labels == null) return false;
		int i = Array.IndexOf(labels, label);
		if (i < 0) return false;
		Action action = actions[i];
		labels = null; actions = null; OpenAlert = null;
		Debug.Log("[MobileNative] Alert button: " + label);
		if (action != null) action();
		return true;
	}

	public static void ShowLoading() { Debug.Log("[MobileNative] ShowLoading"); }
	public static void HideLoading() { Debug.Log("[MobileNative] HideLoading"); }
}
