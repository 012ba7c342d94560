// Stand-in for UnityEngine's Application, Screen, Time and Debug. The host and the tests set the
// platform, language, network and data folder through StandInPlayer; Debug prints to standard output.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, Japanese }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform => StandInPlayer.Platform;
		public static SystemLanguage systemLanguage => StandInPlayer.Language;
		public static NetworkReachability internetReachability => StandInPlayer.Reachability;
		public static bool isEditor => false;
		public static string persistentDataPath => StandInPlayer.DataPath;

		public static void LoadLevel(string name) => StandInPlayer.LoadLevel(name);

		public static void OpenURL(string url)
		{
			// Nothing opens here: the URL is only stored for the host or a test to read back and
			// then logged, while Unity hands it to the system to open.
			StandInPlayer.LastOpenedUrl = url;
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			// Only a flag is set and the program keeps running, unlike a Unity player, which
			// closes.
			StandInPlayer.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class Screen
	{
		public static int width = 750;
		public static int height = 1334;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Write("Log", message);
		public static void LogWarning(object message) => Write("Warning", message);
		public static void LogError(object message) => Write("Error", message);
		public static void LogException(Exception exception) => Write("Exception", exception);
		public static void Break() => Write("Log", "Debug.Break");
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }

		static void Write(string level, object message) => Console.WriteLine("[" + level + "] " + (message ?? "Null"));
	}
}
