// Stand-in for the engine (UnityEngine): particle systems. Nothing is simulated; settings and the play state are kept.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal bool playing;
		internal int emitted;

		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { emitted = 0; }
		public void Emit(int count) { emitted += count; }
	}
}
