// Stand-in for the engine (UnityEngine): input devices. There are none: no key is pressed and the device is at rest
// unless a test presses a key or shakes it for a frame (Host.PressKey, Host.Shake), and an on-screen keyboard stays
// open with the text it was given until the person types (Host.Type).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchScreenKeyboardType
	{
		Default
	}

	public class Input
	{
		internal static KeyCode? keyDown;
		internal static Vector3 shake;

		public static Vector3 acceleration { get { return shake; } }

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }

		// At the end of a frame the key is up again and the device at rest.
		internal static void EndFrame()
		{
			keyDown = null;
			shake = Vector3.zero;
		}
	}

	public class TouchScreenKeyboard
	{
		public string text { get; private set; }
		public bool active { get; private set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; }

		static TouchScreenKeyboard open;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
		{
			return open = new TouchScreenKeyboard { text = text, active = true };
		}

		internal static bool Type(string text, bool done)
		{
			if (open == null || !open.active) return false;
			open.text = text;
			if (done)
			{
				open.done = true;
				open.active = false;
			}
			return true;
		}
	}
}
