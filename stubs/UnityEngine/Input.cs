// Stand-in for Unity's Input, not Unity: the keys and mouse buttons the host (Player.Key, Player.Button) holds,
// pressed or released since the last frame, and the cursor position it sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition;   // screen pixels from the bottom left
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> pressed = new HashSet<string>(), released = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

		/// <summary>
		/// Unknown key names give false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name)
		{
			return held.Contains(name);
		}

		// in the first frame after the press
		public static bool GetKeyDown(string name)
		{
			return down.Contains(name);
		}

		public static bool GetKeyUp(string name)
		{
			return up.Contains(name);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey("mouse " + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown("mouse " + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp("mouse " + button);
		}

		internal static void Set(string name, bool hold)
		{
			if (hold ? held.Add(name) : held.Remove(name)) (hold ? pressed : released).Add(name);
		}

		internal static void NextFrame()
		{
			down = pressed;
			up = released;
			pressed = new HashSet<string>();
			released = new HashSet<string>();
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			down.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
