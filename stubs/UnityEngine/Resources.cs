// Stand-in for UnityEngine.Resources. Prefabs come from one plain list shipped with the game
// (src/Resources/prefabs.txt: "name: the components its root carries", and "name > child: the
// components of a child object" for the prefab's children); an asset of another type
// asked for by name (AudioClip, Material, Sprite, Texture…) is a blank asset with that name.
// Unassigned engine-type serialized references of a prefab's (or a scene object's) components get
// blank placeholders, and unassigned arrays are empty, as Unity leaves them. LoadAsync loads at once:
// its ResourceRequest is done when handed back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, string[]> list;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

		internal static void Unload()
		{
			prefabs.Clear();
			blanks.Clear();
		}

		static Dictionary<string, string[]> List
		{
			get
			{
				if (list != null) return list;
				list = new Dictionary<string, string[]>();
				using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("prefabs.txt"))
				using (var reader = new StreamReader(s))
					for (string line; (line = reader.ReadLine()) != null;)
					{
						line = line.Trim();
						int colon = line.IndexOf(':');
						if (line.Length == 0 || line.StartsWith("#") || colon < 0) continue;
						list[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(',').Select(t => t.Trim()).Where(t => t.Length > 0).ToArray();
					}
				return list;
			}
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// Loads at once: the request is done when it is handed back.
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load(path, typeof(T)) };

		public static Object Load(string path, Type type)
		{
			if (List.TryGetValue(path, out string[] components))
			{
				GameObject prefab = Prefab(path, components);
				if (prefab == null || type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			if (!blanks.TryGetValue((path, type), out Object blank))
			{
				blank = (Object)Activator.CreateInstance(type, true);
				blank.name = path.Substring(path.LastIndexOf('/') + 1);
				blanks[(path, type)] = blank;
			}
			return blank;
		}

		static GameObject Prefab(string path, string[] components)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			var types = new List<Type>();
			foreach (string name in components)
			{
				Type t = FindType(name);
				if (t == null)
				{
					Debug.LogWarning("Prefab " + path + ": its component " + name + " is not in the build");
					return null;
				}
				types.Add(t);
			}
			prefab = BuildAsset(path.Substring(path.LastIndexOf('/') + 1), types.ToArray());
			foreach (var child in List.Where(l => l.Key.StartsWith(path + " > ")))
			{
				string[] names = child.Key.Split(" > ");
				Transform parent = prefab.transform;
				for (int i = 1; i < names.Length - 1; i++) parent = parent.Find(names[i]);
				Type[] childTypes = child.Value.Select(FindType).ToArray();
				if (childTypes.Contains(null)) return null;
				BuildAsset(names[names.Length - 1], childTypes).transform.SetParent(parent, false);
			}
			prefabs[path] = prefab;
			return prefab;
		}

		static Type FindType(string name) =>
			typeof(Resources).Assembly.GetTypes().FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));

		/// A hierarchy outside the scene: a root with the components given and blank placeholders.
		internal static GameObject BuildAsset(string name, Type[] components)
		{
			StandInPlayer.BuildingAssetDepth++;
			try
			{
				var go = new GameObject(name);
				foreach (Type t in components) go.AddComponent(t);
				foreach (Component c in go.components.ToArray()) FillPlaceholders(c);
				return go;
			}
			finally { StandInPlayer.BuildingAssetDepth--; }
		}

		static void FillPlaceholders(Component c)
		{
			if (StandInPlayer.IsEngineType(c.GetType())) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!StandInPlayer.IsSerialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name));
					else if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || !StandInPlayer.IsEngineType(ft)) continue;
					else if (ft == typeof(Transform)) f.SetValue(c, Child(c, f.Name).transform);
					else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(c, Child(c, f.Name).AddComponent(ft));
					else f.SetValue(c, Load(f.Name, ft));
				}
		}

		static GameObject Child(Component c, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(c.transform, false);
			return child;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
