// Stand-in for UnityEngine (GameObject): name, tag, activation (Awake/OnEnable/OnDisable through the engine), components in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new();
		internal bool activeSelfField;
		internal bool keep;

		public GameObject(string name) : this(name, true) { }

		/// <summary>A new root; every transform is a RectTransform.</summary>
		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeSelfField = active;
			// Always a RectTransform, while Unity gives a new GameObject a plain Transform.
			Attach(new RectTransform());
			Engine.roots.Add(this);
		}

		/// <summary>
		/// Any tag is accepted here, whereas Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfField) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (activeInHierarchy != was) Engine.ActivationChanged(this, !was);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (activeInHierarchy) c.OnActivate();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).ToArray();

		IEnumerable<T> InChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (T c in components.OfType<T>().ToArray()) yield return c;
			foreach (Transform child in transform.children.ToArray())
				foreach (T c in child.gameObject.InChildren<T>(includeInactive)) yield return c;
		}

		internal T InParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parentTransform)
			{
				T c = t.gameObject.GetComponent<T>();
				if ((object)c != null) return c;
			}
			return null;
		}
	}
}
