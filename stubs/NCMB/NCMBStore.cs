// Stand-in for the NCMB mobile backend itself, run in-process: the rows of every class, kept in ncmb.json
// in the server's own folder, NCMB_DATA_DIR, else "ncmb" beside Application.persistentDataPath, so that two
// data folders (two devices) use one server (read on first use after StandInPlayer.Reset, written on each
// save), with the server's own rows (seed.json, shipped with the game) for the classes the file doesn't hold yet.
// Answers go back on the main thread a frame or more after the request, run by a hidden responder object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace NCMB
{
	internal static class NCMBStore
	{
		public const string OBJECT_ID = "objectId";
		public const string CREATE_DATE = "createDate";
		public const string UPDATE_DATE = "updateDate";

		// クラス名 -> 行 (列名 -> 値: null, bool, long, double, string, DateTime, NCMBGeoPoint, List<object>)
		static Dictionary<string, List<Dictionary<string, object>>> classes;
		static NCMBResponder responder;

		static string DataDir
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("NCMB_DATA_DIR");
				if (!string.IsNullOrEmpty(dir)) return dir;
				return Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Path.GetFullPath(Application.persistentDataPath))), "ncmb");
			}
		}

		static string FilePath => Path.Combine(DataDir, "ncmb.json");

		//--------------------------------------------------------------
		// 読み込み・書き込み
		//--------------------------------------------------------------

		/// The rows of a class (none yet: an empty list that a save fills).
		public static List<Dictionary<string, object>> Rows(string _className)
		{
			Open();
			if (!classes.TryGetValue(_className, out var rows))
			{
				rows = new List<Dictionary<string, object>>();
				classes[_className] = rows;
			}
			return rows;
		}

		// the responder goes with StandInPlayer.Reset: the store is read again from the server's folder
		static void Open()
		{
			if (responder != null) return;
			classes = File.Exists(FilePath) ? Read(File.ReadAllText(FilePath)) : new Dictionary<string, List<Dictionary<string, object>>>();
			using (Stream s = typeof(NCMBStore).Assembly.GetManifestResourceStream("NCMB.seed.json"))
			using (var reader = new StreamReader(s))
				foreach (var pair in Read(reader.ReadToEnd()))
					if (!classes.TryGetValue(pair.Key, out var rows) || rows.Count == 0) classes[pair.Key] = pair.Value;
			var go = new GameObject("NCMB");
			UnityEngine.Object.DontDestroyOnLoad(go);
			responder = go.AddComponent<NCMBResponder>();
		}

		public static void Write()
		{
			Directory.CreateDirectory(DataDir);
			using (var stream = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (var pair in classes)
					{
						w.WriteStartArray(pair.Key);
						foreach (var row in pair.Value) WriteValue(w, row);
						w.WriteEndArray();
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(FilePath, stream.ToArray());
			}
		}

		static Dictionary<string, List<Dictionary<string, object>>> Read(string _json)
		{
			var result = new Dictionary<string, List<Dictionary<string, object>>>();
			using (JsonDocument doc = JsonDocument.Parse(_json))
				foreach (JsonProperty c in doc.RootElement.EnumerateObject())
					result[c.Name] = c.Value.EnumerateArray().Select(r => r.EnumerateObject().ToDictionary(p => p.Name, p => ReadValue(p.Value))).ToList();
			return result;
		}

		// 日付と位置情報は {"__type": ...} のオブジェクトで持つ
		static object ReadValue(JsonElement _e)
		{
			switch (_e.ValueKind)
			{
				case JsonValueKind.String: return _e.GetString();
				case JsonValueKind.Number: return _e.TryGetInt64(out long l) ? (object)l : _e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array: return _e.EnumerateArray().Select(ReadValue).ToList();
				case JsonValueKind.Object:
					if (_e.GetProperty("__type").GetString() == "Date")
						return DateTime.Parse(_e.GetProperty("iso").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
					return new NCMBGeoPoint { Latitude = _e.GetProperty("latitude").GetDouble(), Longitude = _e.GetProperty("longitude").GetDouble() };
			}
			return null;
		}

		static void WriteValue(Utf8JsonWriter _w, object _v)
		{
			switch (_v)
			{
				case null: _w.WriteNullValue(); break;
				case bool b: _w.WriteBooleanValue(b); break;
				case long l: _w.WriteNumberValue(l); break;
				case double d: _w.WriteNumberValue(d); break;
				case string s: _w.WriteStringValue(s); break;
				case DateTime t:
					_w.WriteStartObject();
					_w.WriteString("__type", "Date");
					_w.WriteString("iso", t.ToString("o", CultureInfo.InvariantCulture));
					_w.WriteEndObject();
					break;
				case NCMBGeoPoint g:
					_w.WriteStartObject();
					_w.WriteString("__type", "GeoPoint");
					_w.WriteNumber("latitude", g.Latitude);
					_w.WriteNumber("longitude", g.Longitude);
					_w.WriteEndObject();
					break;
				case Dictionary<string, object> row:
					_w.WriteStartObject();
					foreach (var pair in row)
					{
						_w.WritePropertyName(pair.Key);
						WriteValue(_w, pair.Value);
					}
					_w.WriteEndObject();
					break;
				case List<object> list:
					_w.WriteStartArray();
					foreach (object e in list) WriteValue(_w, e);
					_w.WriteEndArray();
					break;
			}
		}

		//--------------------------------------------------------------
		// 値
		//--------------------------------------------------------------

		/// A caller's value as the server keeps it (a copy): whole numbers as long, others as double, lists as List<object>.
		public static object Normalize(object _v)
		{
			switch (_v)
			{
				case null: return null;
				case string _: case bool _: case DateTime _: return _v;
				case float _: case double _: case decimal _: return Convert.ToDouble(_v, CultureInfo.InvariantCulture);
				case Enum _: case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _: case ulong _:
					return Convert.ToInt64(_v, CultureInfo.InvariantCulture);
				case NCMBGeoPoint g: return new NCMBGeoPoint { Latitude = g.Latitude, Longitude = g.Longitude };
				case IEnumerable e: return e.Cast<object>().Select(Normalize).ToList();
			}
			return _v.ToString();
		}

		// 型の順 (違う型同士は等しくならない)
		static int Rank(object _v)
		{
			switch (_v)
			{
				case null: return 0;
				case bool _: return 1;
				case long _: case double _: return 2;
				case string _: return 3;
				case DateTime _: return 4;
				case List<object> _: return 5;
			}
			return 6;
		}

		/// Compares two normalized values: numbers by value, strings ordinally, dates, booleans, lists item by item.
		public static int Compare(object _a, object _b)
		{
			int rank = Rank(_a);
			if (rank != Rank(_b)) return rank.CompareTo(Rank(_b));
			switch (_a)
			{
				case long l when _b is long: return l.CompareTo((long)_b);
				case long _: case double _: return Convert.ToDouble(_a).CompareTo(Convert.ToDouble(_b));
				case bool b: return b.CompareTo((bool)_b);
				case string s: return string.CompareOrdinal(s, (string)_b);
				case DateTime t: return t.CompareTo((DateTime)_b);
				case List<object> la:
					var lb = (List<object>)_b;
					for (int i = 0; i < la.Count && i < lb.Count; i++)
					{
						int c = Compare(la[i], lb[i]);
						if (c != 0) return c;
					}
					return la.Count.CompareTo(lb.Count);
			}
			return 0;
		}

		public static bool SameType(object _a, object _b) => _a != null && Rank(_a) == Rank(_b);

		public static string NewObjectId() => Guid.NewGuid().ToString("N").Substring(0, 16);

		//--------------------------------------------------------------
		// 応答
		//--------------------------------------------------------------

		/// Runs the request now when the network is there (else answers with an error) and queues its answer for a later frame.
		public static void Request(Func<Action> _work, Action<NCMBException> _fail)
		{
			Open();
			Action answer;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				var e = new NCMBException("The network is not reachable");
				answer = () => _fail(e);
			}
			else answer = _work();
			responder.queue.Add((Time.frameCount, answer));
		}
	}

	/// The hidden object that hands the answers back in the frame loop.
	internal class NCMBResponder : MonoBehaviour
	{
		internal readonly List<(int frame, Action answer)> queue = new List<(int, Action)>();

		void Update()
		{
			foreach (var item in queue.Where(q => q.frame < Time.frameCount).ToArray())
			{
				queue.Remove(item);
				try { item.answer(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
