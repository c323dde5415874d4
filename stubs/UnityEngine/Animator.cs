// Stand-in for the engine (UnityEngine): animators, curves and gradients. Nothing is animated; the animator's
// settings are kept, and a curve evaluates between its keys.

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public bool applyRootMotion { get; set; }

		// A stable 32-bit hash of the name (FNV-1a).
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name ?? "")
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void Play(string stateName) { }
		public void Play(int stateNameHash) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
		public void SetBool(string name, bool value) { }
	}

	// A curve through the keys a data file gives it, linear between them and flat beyond them; with no keys, as a new
	// one is in the engine, it evaluates to 0.
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] keys = new Keyframe[0];

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			int i = System.Array.FindIndex(keys, k => k.time > time);
			if (i < 0) return keys[keys.Length - 1].value;
			if (i == 0) return keys[0].value;
			Keyframe a = keys[i - 1], b = keys[i];
			return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
	}

	// The engine's default gradient: white all along.
	public class Gradient
	{
		public Color Evaluate(float time) { return Color.white; }
	}
}
