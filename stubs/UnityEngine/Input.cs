// Stand-in for UnityEngine.Input: keys and the mouse (or one touch) as the host or a test sets them
// through StandInPlayer; "down" and "up" hold for the one frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, Space, D, M, Mouse0 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		public static bool GetMouseButton(int button) => button == 0 && GetKey(KeyCode.Mouse0);
		public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);

		internal static void BeginFrame()
		{
			foreach (KeyCode k in pendingDown) { held.Add(k); down.Add(k); }
			foreach (KeyCode k in pendingUp) { held.Remove(k); up.Add(k); }
			pendingDown.Clear();
			pendingUp.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Clear()
		{
			held.Clear(); down.Clear(); up.Clear(); pendingDown.Clear(); pendingUp.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
