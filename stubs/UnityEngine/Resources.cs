// Stand-in for UnityEngine (Resources): ScriptableObject assets from `path.json` in the Resources folder beside the program.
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

		/// <summary>The same asset object for the same path and type; null when there is no such file.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (loaded.TryGetValue((typeof(T), path), out Object o) && o != null) return (T)o;
			string file = Path.Combine(Root, path) + ".json";
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
			ScriptableObject so = ScriptableObject.CreateInstance(typeof(T));
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
			so.name = Path.GetFileName(path);
			loaded[(typeof(T), path)] = so;
			return (T)(Object)so;
		}

		/// <summary>Every asset of that type in the folder, sorted by file name.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
		}
	}
}
