// Stand-in for the engine (UnityEngine): Time, advancing by a fixed step of 1/60 s per frame.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		const float Step = 1f / 60f;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static int frames;
		internal static int frameCount { get { return frames; } }

		public static float deltaTime { get { return Step; } }
		public static float fixedDeltaTime { get; } = Step;
		public static float maximumDeltaTime { get; } = 1f / 3f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float time { get { return frames * Step; } }

		internal static void Advance() { frames++; }
		internal static void Reset() { frames = 0; }
	}
}
