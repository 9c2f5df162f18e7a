// Stand-in for the Unity engine (UnityEngine): input devices, screen and cursor. The host sets
// what is held and the axes before each frame; a key or button is "down" on the first frame it is
// held and "up" on the first frame it is not.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		M,
		N,
		Comma,
		Period,
		Keypad0,
		Keypad1,
		Keypad2,
		Keypad3,
		KeypadPlus,
		KeypadMinus,
		F11,
		F12,
		F13,
		Mouse0
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string> ();
		static readonly HashSet<string> wasHeld = new HashSet<string> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static Vector3 mousePosition;

		// The host's side: a key (KeyCode name), a button or Mouse0, held or released.
		public static void Hold (string name, bool down)
		{
			if (down)
				held.Add (name);
			else
				held.Remove (name);
		}

		public static void SetAxis (string name, float value)
		{
			axes [name] = value;
		}

		internal static void EndFrame ()
		{
			wasHeld.Clear ();
			wasHeld.UnionWith (held);
		}

		internal static void Clear ()
		{
			held.Clear ();
			wasHeld.Clear ();
			axes.Clear ();
			mousePosition = Vector3.zero;
		}

		static bool Down (string name)
		{
			return held.Contains (name) && !wasHeld.Contains (name);
		}

		static bool Up (string name)
		{
			return !held.Contains (name) && wasHeld.Contains (name);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return Down (key.ToString ());
		}

		public static bool GetButton (string name)
		{
			return held.Contains (name);
		}

		public static bool GetButtonDown (string name)
		{
			return Down (name);
		}

		public static bool GetButtonUp (string name)
		{
			return Up (name);
		}

		public static float GetAxis (string name)
		{
			float v;
			return axes.TryGetValue (name, out v) ? v : 0;
		}

		public static float GetAxisRaw (string name)
		{
			return GetAxis (name);
		}

		public static bool GetMouseButton (int button)
		{
			return held.Contains ("Mouse" + button);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return Down ("Mouse" + button);
		}

		public static bool GetMouseButtonUp (int button)
		{
			return Up ("Mouse" + button);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
	}
}
