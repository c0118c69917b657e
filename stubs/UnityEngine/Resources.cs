// Stand-in for UnityEngine (Resources): assets from the Resources folder beside the program; ScriptableObjects from `path.json`, TextAssets from `path.*`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> loaded = new();

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Clear() { loaded.Clear(); }

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		/// <summary>The same asset object for the same path and type; null when there is no such file.</summary>
		public static Object Load(string path, Type type)
		{
			if (loaded.TryGetValue((type, path), out Object o) && o != null) return o;
			string full = Path.Combine(Root, path), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (!File.Exists(full + ".json")) return null;
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(full + ".json"), so);
				o = so;
			}
			else if (type == typeof(TextAsset) && Directory.Exists(dir))
			{
				string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
					.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
				if (file == null) return null;
				o = new TextAsset(File.ReadAllText(file));
			}
			else return null;
			o.name = name;
			loaded[(type, path)] = o;
			return o;
		}

		/// <summary>Every asset of that type in the folder, sorted by file name.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			bool json = typeof(ScriptableObject).IsAssignableFrom(typeof(T));
			return Directory.GetFiles(dir).Where(f => !json || f.EndsWith(".json")).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
		}
	}
}
