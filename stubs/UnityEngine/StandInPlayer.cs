// Stand-in for the Unity player itself: the frame loop that the host and the tests drive (Step, Run),
// the scene registry behind Application.LoadLevel, the MonoBehaviour messages found by name, the
// coroutine and Invoke schedulers, Destroy at the end of the frame, and the clone behind Instantiate.
// An exception thrown inside a message is logged and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandInPlayer
	{
		public const float DefaultDeltaTime = 1f / 60f;

		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage Language = SystemLanguage.Japanese;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// The in-process NCMB server's clock (UTC) as a test sets it; null: the machine's.
		public static DateTime? ServerTime;
		public static string DataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "stand-in-player");
		public static string LastOpenedUrl;
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;
		static bool inStep;
		static bool loading;
		internal static int BuildingAssetDepth;
		internal static bool BuildingAsset => BuildingAssetDepth > 0;

		//--------------------------------------------------------------
		// set-up
		//--------------------------------------------------------------

		/// Empties the world and starts again at time 0 with the data folder given (PlayerPrefs are read from it).
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			inStep = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.unscaledDeltaTime = 0;
			Time.frameCount = 0;
			Input.Clear();
			LastOpenedUrl = null;
			QuitRequested = false;
			ServerTime = null;
			DataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Unload();
			Resources.Unload();
			Physics.Reset();
		}

		/// Registers what a scene holds: Application.LoadLevel(name) runs build after the old scene is gone.
		public static void AddScene(string name, Action build) => scenes[name] = build;

		/// A scene object with the components given; unassigned engine-type references get blank placeholders.
		public static GameObject CreateSceneObject(string name, params Type[] components) => CreateChild(null, name, components);

		/// A scene object as the scene file holds it: built with its placeholders, given its values by setUp, then woken.
		public static GameObject CreateSceneObject(string name, Action<GameObject> setUp, params Type[] components)
		{
			GameObject go = Resources.BuildAsset(name, components);
			setUp(go);
			PlaceInScene(go, null);
			return go;
		}

		/// The same under a parent: in the scene (woken) when the parent is, else part of the parent's prefab.
		public static GameObject CreateChild(Transform parent, string name, params Type[] components)
		{
			GameObject go = Resources.BuildAsset(name, components);
			if (parent != null && !parent.gameObject.inScene) go.transform.SetParent(parent, false);
			else PlaceInScene(go, parent);
			return go;
		}

		//--------------------------------------------------------------
		// input that the host or a test sets
		//--------------------------------------------------------------

		public static void PressKey(KeyCode key) => Input.pendingDown.Add(key);
		public static void ReleaseKey(KeyCode key) => Input.pendingUp.Add(key);
		public static void MoveMouse(Vector3 screenPosition) => Input.mousePosition = screenPosition;

		//--------------------------------------------------------------
		// the frame loop
		//--------------------------------------------------------------

		public static void Run(float seconds, float deltaTime = DefaultDeltaTime)
		{
			int frames = Mathf.CeilToInt(seconds / deltaTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime);
		}

		public static void Step(float deltaTime = DefaultDeltaTime)
		{
			inStep = true;
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();

			RunStarts();
			ForEachBehaviour("FixedUpdate");
			Guard(() => Physics.Step(deltaTime));
			RunStarts();
			ForEachBehaviour("Update");
			RunInvokes();
			RunCoroutines(false);
			ForEachBehaviour("LateUpdate");
			RunCoroutines(true);

			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				if (Object.Alive(d.obj)) DestroyNow(d.obj);
			}
			Input.EndFrame();
			inStep = false;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DoLoadLevel(level);
			}
		}

		/// Sends OnApplicationPause to every live behaviour, as the player does when the app goes to the background and back.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "OnApplicationPause", new object[] { paused });
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !b.awoken || !Object.Alive(b) || !b.isActiveAndEnabled) continue;
				b.started = true;
				Send(b, "Start");
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Object.Alive(b) && b.isActiveAndEnabled) Send(b, message);
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(Object.Alive).ToArray();

		//--------------------------------------------------------------
		// messages
		//--------------------------------------------------------------

		/// Calls the named message on the behaviour if its class (or a base) declares it; true when it did.
		internal static bool Send(MonoBehaviour b, string message, object[] args = null)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args?.Length ?? 0);
			if (m == null) return false;
			object result = Invoke(b, m, args);
			if (result is IEnumerator routine) StartCoroutine(b, routine);
			return true;
		}

		/// Calls the named method and hands back its result (null when it is missing or throws).
		internal static object Call(MonoBehaviour b, string method, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method, args?.Length ?? 0);
			return m == null ? null : Invoke(b, m, args);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name + "/" + argCount);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (found != null) break;
			}
			messageCache[key] = found;
			return found;
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		//--------------------------------------------------------------
		// objects in the scene
		//--------------------------------------------------------------

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		/// Moves a built hierarchy into the scene under parent, then wakes what is active in it.
		internal static void PlaceInScene(GameObject root, Transform parent)
		{
			if (parent != null) root.transform.SetParent(parent, false);
			foreach (GameObject go in Hierarchy(root)) Register(go);
			if (root.activeInHierarchy) ActiveChanged(root, true);
		}

		/// Awake (once) and OnEnable, as a component becomes active in the scene.
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || !Object.Alive(b)) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (Object.Alive(b) && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		/// The object's active-in-hierarchy state flipped: wake or disable what is under it.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (active != go.activeInHierarchy) return;
				if (active) Wake(c);
				else if (c is MonoBehaviour b && b.awoken)
				{
					if (b.enabled) Send(b, "OnDisable");
					StopCoroutines(b, r => true);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (active ? child.gameObject.activeInHierarchy : child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
		}

		internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (GameObject g in Hierarchy(go).ToArray())
				{
					foreach (Component c in g.components.ToArray()) Retire(c);
					g.destroyed = true;
				}
				go.transform.parent?.children.Remove(go.transform);
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				Retire(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Retire(Component c)
		{
			if (c is MonoBehaviour b && b.awoken && c.gameObject.inScene)
			{
				if (b.isActiveAndEnabled) Send(b, "OnDisable");
				Send(b, "OnDestroy");
			}
			if (c is MonoBehaviour m) { StopCoroutines(m, r => true); CancelInvoke(m); }
			c.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		//--------------------------------------------------------------
		// levels
		//--------------------------------------------------------------

		/// Outside a frame (the host's first load) the level loads at once; else at the end of the frame.
		internal static void LoadLevel(string name)
		{
			if (inStep || loading) pendingLevel = name;
			else DoLoadLevel(name);
		}

		static void DoLoadLevel(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: the host has not registered it");
				return;
			}
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad && !g.destroyed).ToArray())
				DestroyNow(go);
			Debug.Log("Loaded scene " + name);
			loading = true;
			try { build(); }
			finally { loading = false; }
		}

		//--------------------------------------------------------------
		// coroutines and Invoke
		//--------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && c.frame >= Time.frameCount) continue;
				if (c.waitFor is Coroutine inner && !inner.done) continue;
				if (c.resumeTime > Time.time) continue;
				Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.endOfFrame = false;
			c.waitFor = null;
			c.resumeTime = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			switch (c.routine.Current)
			{
				case WaitForSeconds w: c.resumeTime = Time.time + w.seconds; break;
				case WaitForEndOfFrame _: c.endOfFrame = true; break;
				case Coroutine inner: c.waitFor = inner; break;
				case IEnumerator nested: c.waitFor = StartCoroutine(c.owner, nested); break;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
			invokes.Add((owner, method, Time.time + time));

		internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!Object.Alive(i.owner)) continue;
				Send(i.owner, i.method);
			}
		}

		//--------------------------------------------------------------
		// Instantiate
		//--------------------------------------------------------------

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), typeof(Object), null, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			BuildingAssetDepth++;
			GameObject root;
			try
			{
				root = CloneHierarchy(source, map);
			}
			finally { BuildingAssetDepth--; }
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyComponent(from, (Component)pair.Value, map);
			root.name = source.name + "(Clone)";
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, worldSpace);
			if (position.HasValue) rt.position = position.Value;
			if (rotation.HasValue) rt.rotation = rotation.Value;
			PlaceInScene(root, null);
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			go.SetActive(source.activeSelf);
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
				CloneHierarchy(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			Type stop = from is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component);
			CopyFields(from, to, from.GetType(), stop, map, IsEngineType(from.GetType()));
		}

		static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map, bool allFields)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!allFields && !(IsSerialized(f) && IsSerializableType(f.FieldType))) continue;
					if (allFields && f.IsInitOnly) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		/// The value a clone gets: references into the cloned hierarchy point at the clones; arrays,
		/// lists and the game's [Serializable] classes and structs are copied as Unity's serializer copies them.
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return v;
				case Array a:
					{
						Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
						return copy;
					}
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(CopyValue(e, map));
						return copy;
					}
			}
			Type type = v.GetType();
			if (!type.IsPrimitive && !type.IsEnum && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, type, typeof(object), map, false);
				return copy;
			}
			return v;
		}

		/// A field Unity's serializer keeps (public or [SerializeField], not static, readonly or [NonSerialized], no delegate).
		public static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
			&& !typeof(Delegate).IsAssignableFrom(f.FieldType);

		/// What Unity's serializer keeps: plain values, engine objects, arrays and lists of them, and the game's [Serializable] classes.
		static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return IsSerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Object).Assembly);
		}

		/// Engine and outside-library types (the stand-ins), as against the game's own classes.
		public static bool IsEngineType(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns.StartsWith("UnityEngine") || ns == "TMPro" || ns == "NCMB" || ns == "TrueSync"
				|| (ns == "" && t.Name.StartsWith("tk2d") && !t.Name.EndsWith("Controller"));
		}
	}
}
