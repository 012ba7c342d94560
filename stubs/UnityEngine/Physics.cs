// Stand-in for UnityEngine's 3D physics: Rigidbody (velocity integrated with gravity each physics
// step, forces by ForceMode on a unit mass, rotation constraints, MovePosition/MoveRotation), the
// colliders with their shapes, Collision/ContactPoint as the collision messages carry them, Physics
// casts (there is no collision world here, so they report nothing) and LayerMask over a fixed table.
using System.Collections.Generic;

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

		public Rigidbody()
		{
			bodies.Add(this);
			StandInPlayer.PhysicsStep -= Simulate;
			StandInPlayer.PhysicsStep += Simulate;
		}

		//--------------------------------------------------------------
		// forces on a body of unit mass and inertia, applied at the next physics step
		// (a kinematic body takes none)
		//--------------------------------------------------------------

		public void AddForce(Vector3 force, ForceMode mode) => Add(force, mode, ref addVelocity, ref addAcceleration);
		public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

		public void AddTorque(Vector3 torque, ForceMode mode) => Add(torque, mode, ref addAngularVelocity, ref addAngularAcceleration);
		public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

		/// Impulse and VelocityChange change the speed at once; Acceleration acts over the step.
		void Add(Vector3 v, ForceMode mode, ref Vector3 change, ref Vector3 acceleration)
		{
			if (m_isKinematic) return;
			if (mode == ForceMode.Acceleration) acceleration += v;
			else change += v;
		}

		public void MovePosition(Vector3 position) => movePosition = position;
		public void MoveRotation(Quaternion rot) => moveRotation = rot;

		void ClearForces() => addVelocity = addAcceleration = addAngularVelocity = addAngularAcceleration = Vector3.zero;

		//--------------------------------------------------------------
		// the physics step
		//--------------------------------------------------------------

		static void Simulate(float dt)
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
	// colliders
	//--------------------------------------------------------------

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public sealed class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	/// What OnCollisionEnter/Stay receive: the other object, the contact points and the speed of the hit.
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

	/// There is no collision world in the stand-in: casts hit nothing and overlaps find nothing.
	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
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
