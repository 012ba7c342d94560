// Stand-in for UnityEngine.PlayerPrefs: int and string values kept in PlayerPrefs.json under
// Application.persistentDataPath, read on first use and written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		/// Drops what is held in memory, so the next use reads the file again.
		internal static void Unload() { store = null; }

		public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}

		public static void DeleteAll() { store = new Store(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
	}
}
