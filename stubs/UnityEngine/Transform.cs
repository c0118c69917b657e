// Stand-in for UnityEngine (Transform, RectTransform): the hierarchy, local and world position/rotation/scale, SetParent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : Quaternion.Mul(parentTransform.rotation, localRotation); }
			set { localRotation = parentTransform == null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value); }
		}

		/// <summary>
		/// Read-only here, unlike Unity's Transform, whose eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public void Rotate(Vector3 eulers) { localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(eulers)); }

		Vector3 ToWorld(Vector3 p)
		{
			Vector3 v = localPosition + Quaternion.Rotate(localRotation, Vector3.Scale(localScale, p));
			return parentTransform == null ? v : parentTransform.ToWorld(v);
		}

		Vector3 ToLocal(Vector3 w)
		{
			if (parentTransform != null) w = parentTransform.ToLocal(w);
			return Vector3.Unscale(Quaternion.Rotate(Quaternion.Inverse(localRotation), w - localPosition), localScale);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == parentTransform) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			Reparent(p);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				localScale = p == null ? ws : Vector3.Unscale(ws, p.lossyScale);
			}
			if (gameObject.activeInHierarchy != was) Engine.ActivationChanged(gameObject, !was);
		}

		/// <summary>Moves this transform in the hierarchy, keeping its local values, without messages.</summary>
		internal void Reparent(Transform p)
		{
			Detach();
			parentTransform = p;
			if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
			parentTransform = null;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Just the local x and y here, with no anchors or pivot, unlike Unity, where it is
		/// measured from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	}
}
