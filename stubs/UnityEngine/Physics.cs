// Stand-in for UnityEngine's 3D physics: Rigidbody (velocity integrated with gravity each physics
// step, forces by ForceMode on its mass, rotation constraints, MovePosition/MoveRotation), the
// colliders with their shapes, the contacts between them with the collision and trigger messages,
// Physics casts and overlaps on the same colliders, and LayerMask over a fixed table.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationZ = 64 }

	public sealed class Rigidbody : Component
	{
		const float GRAVITY = -9.81f;
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();

		bool m_isKinematic;
		Vector3 addVelocity, addAcceleration, addAngularVelocity, addAngularAcceleration;
		Vector3? movePosition;
		Quaternion? moveRotation;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyConstraints constraints { get; set; }

		/// Becoming kinematic stops the body: its velocities and the forces not yet applied are dropped.
		public bool isKinematic
		{
			get => m_isKinematic;
			set
			{
				m_isKinematic = value;
				if (!value) return;
				velocity = angularVelocity = Vector3.zero;
				ClearForces();
			}
		}

		public Rigidbody() => bodies.Add(this);

		//--------------------------------------------------------------
		// forces on a body of its mass (unit inertia), applied at the next physics step
		// (a kinematic body takes none)
		//--------------------------------------------------------------

		public void AddForce(Vector3 force, ForceMode mode) => Add(force, mode, ref addVelocity, ref addAcceleration);
		public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

		public void AddTorque(Vector3 torque, ForceMode mode) => Add(torque, mode, ref addAngularVelocity, ref addAngularAcceleration);
		public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

		/// An impulse changes the speed at once by its size over the mass, VelocityChange by its
		/// size; Acceleration acts over the step.
		void Add(Vector3 v, ForceMode mode, ref Vector3 change, ref Vector3 acceleration)
		{
			if (m_isKinematic) return;
			if (mode == ForceMode.Acceleration) acceleration += v;
			else change += mode == ForceMode.Impulse ? v * (1f / mass) : v;
		}

		public void MovePosition(Vector3 position) => movePosition = position;
		public void MoveRotation(Quaternion rot) => moveRotation = rot;

		void ClearForces() => addVelocity = addAcceleration = addAngularVelocity = addAngularAcceleration = Vector3.zero;

		internal bool Dynamic => !m_isKinematic && !destroyed;

		//--------------------------------------------------------------
		// the physics step
		//--------------------------------------------------------------

		internal static void Simulate(float dt)
		{
			bodies.RemoveAll(b => b.destroyed);
			foreach (Rigidbody b in bodies.ToArray())
				if (b.go != null && b.go.inScene && b.go.activeInHierarchy) b.Step(dt);
		}

		void Step(float dt)
		{
			Transform t = transform;
			if (movePosition.HasValue) t.position = movePosition.Value;
			if (moveRotation.HasValue) t.rotation = moveRotation.Value;
			movePosition = null;
			moveRotation = null;
			if (m_isKinematic) return;

			Vector3 v = velocity + addVelocity + addAcceleration * dt;
			if (useGravity) v.y += GRAVITY * dt;
			Vector3 w = angularVelocity + addAngularVelocity + addAngularAcceleration * dt;
			ClearForces();
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			velocity = v;
			angularVelocity = w;

			t.position += v * dt;
			if (w.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
		}
	}

	//--------------------------------------------------------------
	// colliders: each is a segment with a radius (a sphere's is a point, a capsule's runs along the
	// object's up) or a box (the world-aligned box around the turned one), from its centre and
	// size and its object's position, rotation and scale
	//--------------------------------------------------------------

	public abstract class Collider : Component
	{
		static readonly List<Collider> all = new List<Collider>();

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		protected Collider() => all.Add(this);

		internal static Collider[] Active()
		{
			all.RemoveAll(c => c.destroyed);
			return all.Where(c => c.enabled && c.go.inScene && c.go.activeInHierarchy).ToArray();
		}

		/// The body that moves it: its own object's or the nearest parent's.
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody b = t.GetComponent<Rigidbody>();
					if (b != null) return b;
				}
				return null;
			}
		}

		internal abstract Shape Shape();
	}

	internal struct Shape
	{
		public bool box;
		public Vector3 a, b;	// a segment (box: its min and max corners)
		public float radius;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Shape Shape()
		{
			Transform t = transform;
			Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f, c = t.TransformPoint(center);
			Quaternion r = t.rotation;
			Vector3 x = r * new Vector3(half.x, 0, 0), y = r * new Vector3(0, half.y, 0), z = r * new Vector3(0, 0, half.z);
			var e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Shape { box = true, a = c - e, b = c + e };
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale, c = transform.position;
			return new Shape { a = c, b = c, radius = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))) };
		}
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		internal override Shape Shape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale, c = t.TransformPoint(center);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			float half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f - r, 0);
			Vector3 up = t.up * half;
			return new Shape { a = c - up, b = c + up, radius = r };
		}
	}

	/// What OnCollisionEnter/Stay/Exit receive: the other object (its body's, if it has one), the
	/// contact point and the speed of the other against this one.
	public class Collision
	{
		public GameObject gameObject { get; set; }
		public Transform transform => gameObject.transform;
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	/// The collision world: after the bodies move each physics step, the overlapping pairs of active
	/// colliders (at least one with a body) are found; a solid pair with a moving body is pushed
	/// apart and loses the speed into the other; OnCollision*/OnTrigger* go to both objects (and
	/// to their bodies' objects). Casts and overlaps query the same colliders.
	public static class Physics
	{
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset() => touching.Clear();

		internal static void Step(float dt)
		{
			Rigidbody.Simulate(dt);
			Collider[] cols = Collider.Active();
			var now = new Dictionary<(Collider, Collider), bool>();
			var hits = new List<(Collider a, Collider b, Vector3 point, Vector3 velocityA, Vector3 velocityB)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.Body, rb = b.Body;
					if ((ra == null && rb == null) || ra == rb || LayerMask.Ignores(a.go.layer, b.go.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(ra != null && ra.Dynamic) && !(rb != null && rb.Dynamic)) continue;
					if (!Contact(a.Shape(), b.Shape(), out Vector3 normal, out float depth, out Vector3 point)) continue;
					now[(a, b)] = trigger;
					if (trigger) continue;
					Vector3 va = ra?.velocity ?? Vector3.zero, vb = rb?.velocity ?? Vector3.zero;
					Separate(ra, rb, normal, depth);
					hits.Add((a, b, point, va, vb));
				}

			foreach (var pair in now)
			{
				string phase = touching.ContainsKey(pair.Key) ? "Stay" : "Enter";
				if (pair.Value) Triggers(pair.Key.Item1, pair.Key.Item2, "OnTrigger" + phase);
			}
			foreach (var h in hits)
				Collisions(h.a, h.b, touching.ContainsKey((h.a, h.b)) ? "OnCollisionStay" : "OnCollisionEnter", h.point, h.velocityA, h.velocityB);
			foreach (var pair in touching)
			{
				if (now.ContainsKey(pair.Key) || pair.Key.Item1.destroyed || pair.Key.Item2.destroyed) continue;
				if (pair.Value) Triggers(pair.Key.Item1, pair.Key.Item2, "OnTriggerExit");
				else Collisions(pair.Key.Item1, pair.Key.Item2, "OnCollisionExit", Vector3.zero, Vector3.zero, Vector3.zero);
			}
			touching = now;
		}

		/// Pushes the moving bodies out of each other along the normal (from a to b), the lighter the
		/// further, and takes away their speed into each other as a hit that does not bounce.
		static void Separate(Rigidbody ra, Rigidbody rb, Vector3 normal, float depth)
		{
			float wa = ra != null && ra.Dynamic ? 1f / ra.mass : 0, wb = rb != null && rb.Dynamic ? 1f / rb.mass : 0;
			Vector3 va = wa > 0 ? ra.velocity : Vector3.zero, vb = wb > 0 ? rb.velocity : Vector3.zero;
			float closing = Vector3.Dot(va - vb, normal), j = closing > 0 ? closing / (wa + wb) : 0;
			if (wa > 0)
			{
				ra.transform.position -= normal * (depth * wa / (wa + wb));
				ra.velocity = va - normal * (j * wa);
			}
			if (wb > 0)
			{
				rb.transform.position += normal * (depth * wb / (wa + wb));
				rb.velocity = vb + normal * (j * wb);
			}
		}

		static void Triggers(Collider a, Collider b, string message)
		{
			Send(a, message, b);
			Send(b, message, a);
		}

		static void Collisions(Collider a, Collider b, string message, Vector3 point, Vector3 va, Vector3 vb)
		{
			var contacts = new[] { new ContactPoint { point = point } };
			Send(a, message, new Collision { gameObject = Owner(b), contacts = contacts, relativeVelocity = vb - va });
			Send(b, message, new Collision { gameObject = Owner(a), contacts = contacts, relativeVelocity = va - vb });
		}

		static GameObject Owner(Collider c) => (c.Body ?? (Component)c).gameObject;

		/// To the collider's object and, when it is another, its body's.
		static void Send(Collider to, string message, object arg)
		{
			if (!Object.Alive(to)) return;
			GameObject own = to.gameObject, body = Owner(to);
			foreach (GameObject go in own == body ? new[] { own } : new[] { own, body })
				foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
					if (Object.Alive(m)) StandInPlayer.Send(m, message, new[] { arg });
		}

		//--------------------------------------------------------------
		// shapes
		//--------------------------------------------------------------

		/// Whether two shapes overlap: the normal from the first to the second, how deep, and a point
		/// on the second's surface.
		static bool Contact(Shape s, Shape t, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (s.box && t.box)
			{
				normal = Vector3.zero;
				depth = float.MaxValue;
				for (int k = 0; k < 3; k++)
				{
					float up = s.b[k] - t.a[k], down = t.b[k] - s.a[k];
					if (up <= 0 || down <= 0) { point = Vector3.zero; return false; }
					if (Mathf.Min(up, down) < depth)
					{
						depth = Mathf.Min(up, down);
						normal = Vector3.zero;
						normal[k] = up < down ? 1 : -1;
					}
				}
				point = (Max(s.a, t.a) + Min(s.b, t.b)) * 0.5f;
				return true;
			}
			if (s.box)
			{
				bool found = Contact(t, s, out normal, out depth, out point);
				normal = -normal;
				return found;
			}
			if (t.box)
			{
				Vector3 p = Nearest(s, t), q = Clamp(p, t);
				Vector3 d = p - q;
				float dist = d.magnitude;
				if (dist > 1e-6f)
				{
					depth = s.radius - dist;
					normal = -d / dist;
				}
				else
				{
					// inside the box: out through the nearest face
					depth = float.MaxValue;
					normal = Vector3.zero;
					for (int k = 0; k < 3; k++)
					{
						float toMax = t.b[k] - p[k], toMin = p[k] - t.a[k];
						if (Mathf.Min(toMax, toMin) < depth)
						{
							depth = Mathf.Min(toMax, toMin);
							normal = Vector3.zero;
							normal[k] = toMax < toMin ? -1 : 1;
						}
					}
					depth += s.radius;
				}
				point = q;
				return depth > 0;
			}
			SegmentsClosest(s.a, s.b, t.a, t.b, out Vector3 ps, out Vector3 pt);
			Vector3 between = pt - ps;
			float length = between.magnitude;
			depth = s.radius + t.radius - length;
			normal = length > 1e-6f ? between / length : Vector3.up;
			point = pt - normal * t.radius;
			return depth > 0;
		}

		/// The point of a segment shape nearest to a box (the distance is convex along the segment).
		static Vector3 Nearest(Shape s, Shape box)
		{
			float lo = 0, hi = 1;
			for (int i = 0; i < 30; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (Distance(Vector3.Lerp(s.a, s.b, m1), box) <= Distance(Vector3.Lerp(s.a, s.b, m2), box)) hi = m2;
				else lo = m1;
			}
			return Vector3.Lerp(s.a, s.b, (lo + hi) * 0.5f);
		}

		static Vector3 Clamp(Vector3 p, Shape box) => Min(Max(p, box.a), box.b);
		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));

		/// Signed distance from a point to a shape's surface.
		static float Distance(Vector3 p, Shape s)
		{
			if (!s.box) return (p - Closest(s, p)).magnitude - s.radius;
			Vector3 q = Clamp(p, s);
			if (q != p) return (p - q).magnitude;
			float inside = float.MaxValue;
			for (int k = 0; k < 3; k++) inside = Mathf.Min(inside, Mathf.Min(s.b[k] - p[k], p[k] - s.a[k]));
			return -inside;
		}

		/// The nearest point of a segment to p (for a box, of the box).
		static Vector3 Closest(Shape s, Vector3 p)
		{
			if (s.box) return Clamp(p, s);
			Vector3 ab = s.b - s.a;
			float len = ab.sqrMagnitude;
			return len < 1e-12f ? s.a : s.a + ab * Mathf.Clamp01(Vector3.Dot(p - s.a, ab) / len);
		}

		static void SegmentsClosest(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-12f && e < 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a < 1e-12f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		//--------------------------------------------------------------
		// queries (triggers included, as the project's settings leave them)
		//--------------------------------------------------------------

		static IEnumerable<Collider> InMask(int layerMask) => Collider.Active().Where(c => (layerMask & (1 << c.go.layer)) != 0);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var sphere = new Shape { a = position, b = position, radius = radius };
			return InMask(layerMask).Where(c => Contact(sphere, c.Shape(), out _, out _, out _)).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

		/// A sphere moved along the direction stops at the first collider that it touches; those it
		/// overlaps at its start are not hit, as in Unity.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			Collider[] cols = InMask(layerMask).ToArray();
			Shape[] shapes = cols.Select(c => c.Shape()).ToArray();
			var ahead = Enumerable.Range(0, cols.Length).Where(i => Distance(origin, shapes[i]) > radius).ToArray();
			for (float travelled = 0; travelled <= maxDistance;)
			{
				Vector3 p = origin + dir * travelled;
				int nearest = -1;
				float step = float.MaxValue;
				foreach (int i in ahead)
				{
					float d = Distance(p, shapes[i]) - radius;
					if (d < step) { step = d; nearest = i; }
				}
				if (nearest < 0) return false;
				if (step < 1e-3f)
				{
					hitInfo = new RaycastHit { collider = cols[nearest] };
					return true;
				}
				travelled += step;
			}
			return false;
		}
	}

	/// The project's layers: Unity's built-in ones and the game's own from 8 on.
	public struct LayerMask
	{
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Character", "Keeper", "InvisibleChara", "Ball", "Goal", "Object", "NoHit",
		};

		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);

		/// The project's collision matrix: NoHit meets nothing; an InvisibleChara goes through the
		/// characters and the ball.
		internal static bool Ignores(int a, int b)
		{
			int noHit = NameToLayer("NoHit"), invisible = NameToLayer("InvisibleChara");
			if (a == noHit || b == noHit) return true;
			if (b == invisible) (a, b) = (b, a);
			return a == invisible && System.Array.IndexOf(new[] { "Character", "Keeper", "InvisibleChara", "Ball" }, LayerToName(b)) >= 0;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
