// Stand-in for UnityEngine.Object: names, Unity's null rule for destroyed objects, Destroy at the
// end of the frame, DontDestroyOnLoad, FindObjectOfType and Instantiate (a clone of the object with
// its children, components and serialized field values).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		string m_name = "";
		internal bool destroyed;

		public virtual string name { get => m_name; set => m_name = value; }
		/// <summary>
		/// The short type name is written here, giving "Ball (GameObject)", where Unity writes the
		/// full name with its namespace, as in "Ball (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => id;

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj)) StandInPlayer.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (Alive(obj)) StandInPlayer.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the hierarchy is marked here even when a child is passed, while Unity
			// only warns for an object that is not a root and keeps nothing.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in StandInPlayer.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && Alive(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original) => StandInPlayer.Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
			StandInPlayer.Clone(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			StandInPlayer.Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
			StandInPlayer.Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)Instantiate((Object)original, position, rotation, parent);
	}
}
