// Stand-in for the engine (UnityEngine): particle systems. Nothing is simulated; the settings are kept.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;

		public void Play() { }
		public void Stop() { }
		public void Clear() { }
		public void Emit(int count) { }
	}
}
