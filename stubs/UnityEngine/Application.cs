// Stand-in for UnityEngine (Application, Debug, SystemInfo, Screen, QualitySettings): an Android phone of 1080x1920; logs go to standard output; screen and quality changes are logged.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
		public static string identifier => "com.example.game";
		public static string version => "1.0";
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Env PERSISTENT_DATA_PATH (read on every access), else ./PersistentData; created when needed.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.GetFullPath("PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

		/// <summary>Sends OnApplicationQuit to every active behaviour (once) and tells the host.</summary>
		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			Engine.Broadcast(Msg.OnApplicationQuit);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		internal static void Reset()
		{
			logMessageReceived = null;
			targetFrameRate = -1;
			Screen.width = 1080;
			Screen.height = 1920;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), ""); }

		static string Text(object message) => message == null ? "Null" : message.ToString();

		internal static void Write(LogType type, string text, string stackTrace)
		{
			string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : "[Error] ";
			Console.Out.WriteLine(prefix + text);
			Application.RaiseLog(text, stackTrace, type);
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed identifier, the same on every run, where Unity gives one per device.
		/// </summary>
		public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size takes effect at once, whereas Unity applies a resolution change when
			// the current frame ends.
			Screen.width = width;
			Screen.height = height;
			Debug.Log("[Screen] SetResolution " + width + "x" + height);
		}
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Only logs, and no quality setting changes.
		/// </summary>
		public static void SetQualityLevel(int index) { Debug.Log("[QualitySettings] SetQualityLevel " + index); }
	}
}
