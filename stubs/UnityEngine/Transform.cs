// Stand-in for UnityEngine.Transform: a real hierarchy (parent, children, Find by name or path) and
// local/world position, rotation and scale composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Composes world position, rotation and scale from the local values up the parent chain.
	/// SetParent records the world pose first, then, when worldPositionStays is set, restores it
	/// under the new parent. If moving a scene object flips whether it is active in the hierarchy,
	/// SetParent calls StandInPlayer.ActiveChanged to wake or disable what is under it.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
		public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
			set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;

		public Transform parent { get => m_parent; set => SetParent(value); }
		public Transform root => m_parent == null ? this : m_parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// A name, or a path of names split by '/'; direct children only at each step.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = go.activeInHierarchy;
			m_parent?.children.Remove(this);
			m_parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (go.inScene && before != go.activeInHierarchy) StandInPlayer.ActiveChanged(go, !before);
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
		}

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

	}
}
