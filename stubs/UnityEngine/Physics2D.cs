// Stand-in for UnityEngine (2D physics): Rigidbody2D moved by velocity each fixed step, box/circle colliders as axis-aligned boxes, trigger and bouncy collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		[field: SerializeField] public Vector2 velocity { get; set; }
		[field: SerializeField] public bool isKinematic { get; set; }
	}

	public class Collider2D : Behaviour
	{
		static int lastId;
		internal readonly int id = ++lastId;

		[field: SerializeField] public bool isTrigger { get; set; }

		public Rigidbody2D attachedRigidbody => gameObject.InParent<Rigidbody2D>();

		internal virtual Vector2 Size(Vector3 scale) => Vector2.zero;

		/// <summary>World centre and half extents (rotation ignored).</summary>
		internal void Box(out Vector2 center, out Vector2 half)
		{
			center = transform.position;
			// Rotation is ignored and every shape is tested as an axis-aligned box, while Unity
			// tests the rotated shape, and a circle as a circle.
			half = Size(transform.lossyScale) * 0.5f;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size(Vector3 s) => new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y));
	}

	public class CircleCollider2D : Collider2D
	{
		[field: SerializeField] public float radius { get; set; } = 0.5f;
		internal override Vector2 Size(Vector3 s) { float d = radius * 2 * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(d, d); }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public ContactPoint2D[] contacts { get; internal set; }
	}

	/// <summary>The simulation run at every fixed step.</summary>
	internal static class Physics2DWorld
	{
		sealed class Body
		{
			public Collider2D col;
			public Rigidbody2D rb;
			public Vector2 c, h;
			public void Update() { col.Box(out c, out h); }
		}

		static HashSet<long> touching = new(), next = new HashSet<long>();

		internal static void Clear() { touching.Clear(); }

		static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

		internal static void Step(float dt)
		{
			// Only velocity moves a body and no gravity is applied, whereas a dynamic Rigidbody2D
			// in Unity falls under gravity by default.
			foreach (Rigidbody2D rb in Engine.bodies.ToArray())
				if (!rb.destroyed && rb.gameObject.activeInHierarchy && rb.velocity != Vector2.zero)
					rb.transform.position += (Vector3)(rb.velocity * dt);

			var bodies = new List<Body>();
			foreach (Collider2D col in Engine.colliders)
				if (col.isLive)
				{
					var b = new Body { col = col, rb = col.attachedRigidbody };
					b.Update();
					bodies.Add(b);
				}

			next.Clear();
			var events = new List<(GameObject target, Msg msg, object arg)>();
			for (int i = 0; i < bodies.Count; i++)
			{
				Body a = bodies[i];
				if (a.rb == null) continue;
				for (int j = 0; j < bodies.Count; j++)
				{
					Body b = bodies[j];
					if (j == i || (b.rb != null && j < i) || ReferenceEquals(a.rb, b.rb)) continue;
					Vector2 d = a.c - b.c;
					float px = a.h.x + b.h.x - Math.Abs(d.x), py = a.h.y + b.h.y - Math.Abs(d.y);
					if (px <= 0 || py <= 0) continue;
					long key = Math.Min(a.col.id, b.col.id) * (1L << 32) + Math.Max(a.col.id, b.col.id);
					next.Add(key);
					if (touching.Contains(key)) continue;
					if (a.col.isTrigger || b.col.isTrigger)
					{
						events.Add((a.col.gameObject, Msg.OnTriggerEnter2D, b.col));
						events.Add((b.col.gameObject, Msg.OnTriggerEnter2D, a.col));
					}
					else if (Dynamic(a.rb) != Dynamic(b.rb))
					{
						// Two dynamic bodies pass through each other with no message, whereas
						// Unity makes them collide.
						Body m = Dynamic(a.rb) ? a : b, s = m == a ? b : a;
						Resolve(m, s, dt, bodies, events);
						next.Remove(key); // pushed apart: a body coming straight back in collides again
					}
				}
			}
			(touching, next) = (next, touching);

			// As in the engine, a contact with an object deactivated earlier in this step (a block just broken) is not delivered.
			foreach (var e in events)
			{
				GameObject other = e.arg is Collision2D c ? c.gameObject : ((Collider2D)e.arg).gameObject;
				if (!e.target.destroyed && e.target.activeInHierarchy && other.activeInHierarchy) Engine.SendToObject(e.target, e.msg, e.arg);
			}
		}

		/// <summary>Pushes the moving body m out of s along the axis it entered by, reflects its velocity, and queues both collision messages.</summary>
		static void Resolve(Body m, Body s, float dt, List<Body> bodies, List<(GameObject, Msg, object)> events)
		{
			Vector2 v = m.rb.velocity;
			Vector2 d = m.c - s.c;
			float px = m.h.x + s.h.x - Math.Abs(d.x), py = m.h.y + s.h.y - Math.Abs(d.y);
			Vector2 prev = m.c - v * dt - s.c;
			bool wasApartX = Math.Abs(prev.x) >= m.h.x + s.h.x, wasApartY = Math.Abs(prev.y) >= m.h.y + s.h.y;
			bool alongX = wasApartX != wasApartY ? wasApartX : px < py;
			Vector2 n = alongX ? new Vector2(d.x >= 0 ? 1 : -1, 0) : new Vector2(0, d.y >= 0 ? 1 : -1);

			float Mid(float mc, float mh, float sc, float sh) => (Math.Max(mc - mh, sc - sh) + Math.Min(mc + mh, sc + sh)) / 2;
			Vector2 point = new Vector2(alongX ? s.c.x + n.x * s.h.x : Mid(m.c.x, m.h.x, s.c.x, s.h.x), alongX ? Mid(m.c.y, m.h.y, s.c.y, s.h.y) : s.c.y + n.y * s.h.y);

			m.rb.transform.position += (Vector3)(n * (alongX ? px : py));
			float dot = Vector2.Dot(v, n);
			// The velocity is mirrored in full; Unity scales the bounce by the physics material,
			// whose default bounciness is 0.
			if (dot < 0) m.rb.velocity = v - 2 * dot * n;
			foreach (Body b in bodies) if (ReferenceEquals(b.rb, m.rb)) b.Update();

			var contacts = new[] { new ContactPoint2D { point = point } };
			events.Add((m.col.gameObject, Msg.OnCollisionEnter2D, new Collision2D { collider = s.col, contacts = contacts }));
			events.Add((s.col.gameObject, Msg.OnCollisionEnter2D, new Collision2D { collider = m.col, contacts = contacts }));
		}
	}
}
