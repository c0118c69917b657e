// Stand-in for UnityEngine (components): Component (gameObject, transform, GetComponent*) and Behaviour (enabled).
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		/// <summary>The object became active in the hierarchy (or the component was added to an active one).</summary>
		internal virtual void OnActivate() { }
		internal virtual void OnDeactivate() { }
		/// <summary>Destroyed for real (end of frame); the object may still be active.</summary>
		internal virtual void OnDestroyed() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; OnEnabledChanged(); } }
		}

		internal bool isLive => m_Enabled && !destroyed && gameObject.activeInHierarchy;
		internal virtual void OnEnabledChanged() { }
	}
}
