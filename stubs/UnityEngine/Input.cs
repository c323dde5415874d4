// Stand-in for the engine (UnityEngine): input devices. There are none: no key is pressed, the device is at rest,
// and an on-screen keyboard stays open with the text it was given until the person types (Host.Type).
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
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static bool GetKeyDown(KeyCode key) { return false; }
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
