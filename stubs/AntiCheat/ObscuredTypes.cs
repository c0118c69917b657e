// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): plain values and plain prefs in a JSON file, no encryption.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		/// <summary>
		/// The number is stored as is, whereas Anti-Cheat Toolkit keeps it encrypted in memory with
		/// a random key.
		/// </summary>
		[SerializeField] int value;

		ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public static ObscuredInt operator ++(ObscuredInt o) { return new ObscuredInt(o.value + 1); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool
	{
		[SerializeField] bool value;

		ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
	}

	/// <summary>Prefs kept in ObscuredPrefs.json under Application.persistentDataPath, read on each access.</summary>
	public static class ObscuredPrefs
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "ObscuredPrefs.json"); } }

		static Dictionary<string, string> Load()
		{
			return File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		/// <summary>
		/// Prefs go to a plain JSON file, whereas ObscuredPrefs stores them encrypted in
		/// PlayerPrefs.
		/// </summary>
		static void Save(Dictionary<string, string> prefs) { File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs, options)); }

		public static bool HasKey(string key) { return Load().ContainsKey(key); }

		public static string GetString(string key)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Load();
			prefs[key] = value;
			Save(prefs);
		}

		public static void DeleteAll() { Save(new Dictionary<string, string>()); }
	}
}
