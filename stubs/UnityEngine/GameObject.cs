// Stand-in for UnityEngine.GameObject: components, active flags with the messages they send
// (Awake, OnEnable, OnDisable), tags and layers, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool dontDestroyOnLoad;
		bool m_active = true;

		public Transform transform { get; }
		/// <summary>
		/// Any number is kept here, while Unity logs an error for a layer outside 0 to 31 and
		/// leaves the layer unchanged.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			this.components.Add(transform);
			if (!StandInPlayer.BuildingAsset) StandInPlayer.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool before = activeInHierarchy;
			m_active = value;
			if (inScene && before != activeInHierarchy) StandInPlayer.ActiveChanged(this, !before);
		}


		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (inScene && activeInHierarchy) StandInPlayer.Wake(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
		public T[] GetComponents<T>() => components.Where(c => c is T && Alive(c)).Cast<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= StandInPlayer.Send(b, methodName, value == null ? null : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

	}
}
