// Stand-in for the Unity engine's 2D physics: box and edge colliders, raycasts, trigger and
// collision messages, and bodies moved by their velocity. No forces, no solver. As in Unity, two
// colliders meet only when at least one of them is under a Rigidbody2D, and never under the same one.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body) return body;
				}
				return null;
			}
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual List<Vector2> segments() { return new List<Vector2>(); }
		internal virtual bool overlaps(Collider2D other) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, 0);
				return new Bounds(c, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
		internal override List<Vector2> segments()
		{
			Bounds b = bounds;
			Vector2 a = b.min, c = b.max;
			Vector2 d = new Vector2(c.x, a.y), e = new Vector2(a.x, c.y);
			return new List<Vector2> { a, d, d, c, c, e, e, a };
		}
		internal override bool overlaps(Collider2D other)
		{
			Bounds b = bounds;
			BoxCollider2D box = other as BoxCollider2D;
			if (box != null)
			{
				Bounds o = box.bounds;
				return b.min.x <= o.max.x && o.min.x <= b.max.x && b.min.y <= o.max.y && o.min.y <= b.max.y;
			}
			List<Vector2> s = other.segments();
			for (int i = 0; i < s.Count; i += 2) if (Physics2D.segmentInBox(s[i], s[i + 1], b)) return true;
			return false;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override List<Vector2> segments()
		{
			List<Vector2> s = new List<Vector2>();
			Vector2 p = transform.position;
			// Points are offset by the position alone, while Unity also applies the object's scale
			// and rotation to an edge collider.
			for (int i = 0; i + 1 < points.Length; i++) { s.Add(points[i] + p); s.Add(points[i + 1] + p); }
			return s;
		}
		internal override bool overlaps(Collider2D other) { return other is BoxCollider2D && other.overlaps(this); }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 2;
		public const int DefaultRaycastLayers = ~(1 << IgnoreRaycastLayer);

		internal static HashSet<(Collider2D, Collider2D)> m_contacts = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in Engine.m_objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c is Collider2D && ((Collider2D)c).enabled && !c.m_destroyed) all.Add((Collider2D)c);
			return all;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		/// <summary>The nearest non-trigger collider that the ray meets, from outside it.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// With no hit, collider stays null but distance keeps the given maximum, which may be
			// infinity, whereas Unity's empty hit has distance zero.
			RaycastHit2D best = new RaycastHit2D();
			best.distance = distance;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in colliders())
			{
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				BoxCollider2D box = c as BoxCollider2D;
				// A box that contains the origin is skipped, while Unity with its default settings
				// reports such a collider as hit at the origin.
				if (box != null && segmentInBox(origin, origin, box.bounds)) continue;
				List<Vector2> s = c.segments();
				for (int i = 0; i < s.Count; i += 2)
				{
					float t;
					if (rayHitsSegment(origin, dir, s[i], s[i + 1], out t) && t <= best.distance)
					{
						best.distance = t;
						best.collider = c;
						best.point = origin + dir * t;
					}
				}
			}
			return best;
		}

		static float cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static bool rayHitsSegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
		{
			Vector2 e = b - a;
			float den = cross(d, e);
			t = 0;
			if (Mathf.Abs(den) < 1e-9f) return false;
			t = cross(a - o, e) / den;
			float u = cross(a - o, d) / den;
			return t >= 0 && u >= 0 && u <= 1;
		}

		internal static bool segmentInBox(Vector2 a, Vector2 b, Bounds box)
		{
			// Clips the segment to the box's slabs.
			float t0 = 0, t1 = 1;
			Vector2 d = b - a;
			float[] p = { -d.x, d.x, -d.y, d.y };
			float[] q = { a.x - box.min.x, box.max.x - a.x, a.y - box.min.y, box.max.y - a.y };
			for (int i = 0; i < 4; i++)
			{
				if (p[i] == 0) { if (q[i] < 0) return false; continue; }
				float r = q[i] / p[i];
				if (p[i] < 0) t0 = Mathf.Max(t0, r); else t1 = Mathf.Min(t1, r);
				if (t0 > t1) return false;
			}
			return true;
		}

		/// <summary>One fixed step: bodies move by their velocity, then contacts begin or end.</summary>
		internal static void step(float dt)
		{
			foreach (GameObject go in Engine.m_objects.ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body && go.activeInHierarchy) go.transform.position += (Vector3)(body.velocity * dt);
			}
			List<Collider2D> all = colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
			{
				Rigidbody2D bodyA = all[i].attachedRigidbody;
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody2D bodyB = all[j].attachedRigidbody;
					if ((bodyA == null && bodyB == null) || bodyA == bodyB) continue;
					if (all[i].overlaps(all[j])) now.Add((all[i], all[j]));
				}
			}
			foreach ((Collider2D a, Collider2D b) in now)
				if (!m_contacts.Contains((a, b))) message(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
			// Only trigger exits are sent here; collision contacts that end send nothing, and
			// there are no stay messages, unlike Unity's OnCollisionExit2D and Stay callbacks.
			foreach ((Collider2D a, Collider2D b) in m_contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) message(a, b, "OnTriggerExit2D");
			m_contacts = now;
		}

		static void message(Collider2D a, Collider2D b, string name)
		{
			bool trigger = name != "OnCollisionEnter2D";
			Engine.sendToObject(a.gameObject, name, trigger ? (object)b : new Collision2D { collider = b });
			Engine.sendToObject(b.gameObject, name, trigger ? (object)a : new Collision2D { collider = a });
		}
	}
}
