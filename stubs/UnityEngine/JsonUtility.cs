// Stand-in for UnityEngine (JsonUtility): Unity's serialization rules (public or [SerializeField] fields, [Serializable] types) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteObject(w, obj, 0);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			JsonObject node = Parse(json);
			// Any type is created here, including engine objects; Unity's FromJson refuses
			// MonoBehaviour and ScriptableObject types, which only FromJsonOverwrite can fill.
			return Fill(node, Activator.CreateInstance(type, true));
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json)) return;
			Fill(Parse(json), objectToOverwrite);
		}

		static JsonObject Parse(string json)
		{
			try
			{
				if (JsonNode.Parse(json, null, readOptions) is JsonObject o) return o;
			}
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
			throw new ArgumentException("JSON must represent an object type.");
		}

		static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(Serial.ElementType(t) ?? typeof(int));

		static void WriteObject(Utf8JsonWriter w, object o, int depth)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Serial.Fields(o.GetType()))
			{
				// Fields holding engine objects, or arrays and lists of them, are left out; Unity
				// writes such a reference as its instance ID.
				if (IsAsset(f.FieldType)) continue;
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(o), f.FieldType, depth);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
		{
			if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
			else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
			else if (t == typeof(float)) w.WriteNumberValue((float)v);
			else if (t == typeof(double)) w.WriteNumberValue((double)v);
			else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
			else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
			else if (Serial.ElementType(t) is Type et)
			{
				w.WriteStartArray();
				if (v != null) foreach (object e in (IEnumerable)v) WriteValue(w, e, et, depth);
				w.WriteEndArray();
			}
			else if (depth >= 10) { w.WriteStartObject(); w.WriteEndObject(); }
			else WriteObject(w, v ?? Activator.CreateInstance(t, true), depth + 1);
		}

		static object Fill(JsonObject node, object o)
		{
			foreach (FieldInfo f in Serial.Fields(o.GetType()))
				if (!IsAsset(f.FieldType) && node.TryGetPropertyValue(f.Name, out JsonNode n))
					f.SetValue(o, Read(n, f.FieldType, f.GetValue(o)));
			return o;
		}

		/// <summary>The value of a node as type t; a node of the wrong kind leaves the current value.</summary>
		static object Read(JsonNode n, Type t, object current)
		{
			switch (n)
			{
				case JsonValue jv:
					JsonElement e = jv.GetValue<JsonElement>();
					if (e.ValueKind == JsonValueKind.String && t == typeof(string)) return e.GetString();
					if ((e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) && t == typeof(bool)) return e.GetBoolean();
					if (e.ValueKind != JsonValueKind.Number || !(t.IsPrimitive || t.IsEnum) || t == typeof(bool)) return current;
					if (t == typeof(float)) return (float)e.GetDouble();
					if (t == typeof(double)) return e.GetDouble();
					long l = e.TryGetInt64(out long i) ? i : (long)e.GetDouble();
					return t.IsEnum ? Enum.ToObject(t, l) : Convert.ChangeType(l, t);
				case JsonArray ja:
					Type et = Serial.ElementType(t);
					if (et == null) return current;
					return Serial.List(t, et, ja.Select(x => Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null)).ToList());
				case JsonObject jo:
					if (!Serial.IsComposite(t)) return current;
					return Fill(jo, current ?? Activator.CreateInstance(t, true));
			}
			return current;
		}
	}

	/// <summary>Unity's serialization rules, shared by JsonUtility and Instantiate.</summary>
	internal static class Serial
	{
		static readonly Dictionary<Type, FieldInfo[]> fields = new();

		/// <summary>Serialized instance fields, base class first: public or [SerializeField], not [NonSerialized] or readonly, of a serializable type.</summary>
		internal static FieldInfo[] Fields(Type t)
		{
			if (fields.TryGetValue(t, out FieldInfo[] a)) return a;
			var chain = new List<Type>();
			for (Type x = t; x != null && x != typeof(object); x = x.BaseType) chain.Insert(0, x);
			a = chain.SelectMany(x => x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Ok(f.FieldType))
				.ToArray();
			return fields[t] = a;
		}

		static bool Ok(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			Type e = ElementType(t);
			return e != null ? ElementType(e) == null && Ok(e) : IsComposite(t);
		}

		/// <summary>An array or List of type t holding the items.</summary>
		internal static IList List(Type t, Type et, List<object> items)
		{
			IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
			for (int i = 0; i < items.Count; i++) { if (t.IsArray) list[i] = items[i]; else list.Add(items[i]); }
			return list;
		}

		internal static Type ElementType(Type t) =>
			t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
			: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		/// <summary>A [Serializable] class or struct of the game, the engine or a plugin.</summary>
		internal static bool IsComposite(Type t) =>
			t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface
			&& !t.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
			&& !(t.Namespace ?? "").StartsWith("System");
	}
}
