// Stand-in for UnityEngine (objects): Object with Unity's null semantics, deferred Destroy, Instantiate (deep copy), FindObjectOfType(s), DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj)
		{
			if (!Dead(obj)) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if (!Dead(go)) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)Engine.ActiveComponents(typeof(T)).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents(typeof(T)).Cast<T>().ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

		/// <summary>
		/// Copies the whole hierarchy with its components, then the serialized fields; references to
		/// objects inside the copy are remapped to the copies. The copy wakes when activated at the end.
		/// </summary>
		static Object Clone(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.SetActive(src.activeSelf);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			if (parent != null) { go.transform.Reparent(parent); go.activeSelfField = src.activeSelf; }
			go.tag = src.tag;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
			map[src] = go; map[st] = t;
			foreach (Component c in src.components.ToArray())
				if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in Serial.Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || t.IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			Type et = Serial.ElementType(t);
			if (et != null) return Serial.List(t, et, ((IEnumerable)v).Cast<object>().Select(e => CopyValue(e, et, map)).ToList());
			object c = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, c, map);
			return c;
		}
	}
}
