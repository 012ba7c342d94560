// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the link to the GameObject,
// enabled with its OnEnable/OnDisable, coroutines (by IEnumerator or by name) and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		/// <summary>
		/// A destroyed component still gives its GameObject here, while Unity throws a
		/// MissingReferenceException on this access.
		/// </summary>
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour b && b.awoken && go.inScene && go.activeInHierarchy)
					StandInPlayer.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => m_enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => StandInPlayer.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = StandInPlayer.Call(this, methodName, value == null ? null : new[] { value });
			if (result is IEnumerator routine) return StandInPlayer.StartCoroutine(this, routine);
			Debug.LogError("Coroutine " + methodName + " couldn't be started on " + name);
			return null;
		}
		public void StopAllCoroutines() => StandInPlayer.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => StandInPlayer.AddInvoke(this, methodName, time);
		public void CancelInvoke() => StandInPlayer.CancelInvoke(this);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal int frame;
		internal float resumeTime;
		internal bool endOfFrame;
		internal object waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
