// Stand-in for UnityEngine.Social (sign-in and leaderboards), ScreenCapture and the Android Java bridge (AndroidJavaObject/Class/Runnable): calls are logged; sign-in succeeds at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("[Social] Authenticate: success");
				callback(true);
			}
		}

		static LocalUser user = new LocalUser();

		static Social()
		{
			EngineHost.OnReset += () => user = new LocalUser();
		}

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[Social] ReportScore " + score + " " + board);
			callback(user.authenticated);
		}

		public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI"); }
	}

	public static class ScreenCapture
	{
		// A 1x1 white PNG stands in for the screenshot.
		const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

		/// <summary>
		/// The PNG is written before the call returns, whereas Unity writes the screenshot after
		/// the frame has been rendered.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(Application.persistentDataPath, filename);
			File.WriteAllBytes(path, Convert.FromBase64String(Png));
			Debug.Log("[ScreenCapture] CaptureScreenshot " + path);
		}
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		/// <summary>Every logged Java call, for tests.</summary>
		public static readonly List<string> Calls = new List<string>();

		static AndroidJavaObject()
		{
			EngineHost.OnReset += Calls.Clear;
		}

		protected string name;

		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args) { name = className + "(" + Args(args) + ")"; Log("new " + name); }

		protected static void Log(string call)
		{
			Calls.Add(call);
			Debug.Log("[AndroidJava] " + call);
		}

		static string Args(object[] args)
		{
			return args == null ? string.Empty : string.Join(", ", args.Select(a => a == null ? "null" : a is AndroidJavaObject o ? o.name : a.ToString()));
		}

		T Return<T>(string call)
		{
			// Any other return type gives its default value, whereas Unity returns the Java
			// method's result.
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { name = call };
			if (typeof(T) == typeof(string)) return (T)(object)call;
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Log(name + "." + methodName + "(" + Args(args) + ")");
			// The runnable runs at once on the calling thread, whereas on a device Android runs it
			// later on its UI thread.
			if (methodName == "runOnUiThread")
				foreach (object a in args)
					if (a is AndroidJavaRunnable r) r();
		}

		public T Call<T>(string methodName, params object[] args) { Log(name + "." + methodName + "(" + Args(args) + ")"); return Return<T>(name + "." + methodName + "()"); }
		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { Log(name + "." + fieldName); return Return<T>(name + "." + fieldName); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { name = className; Log("class " + className); }
	}
}
