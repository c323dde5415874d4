// Stand-in for the engine (UnityEngine): audio. No sound is played; sources keep their settings, and a source that
// was started plays for its clip's length of game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		float endsAt = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get { return clip != null && (loop && endsAt > float.NegativeInfinity || Time.time < endsAt); } }

		public void Play() { PlayScheduled(Time.time); }
		public void PlayScheduled(double time) { endsAt = clip == null ? float.NegativeInfinity : (float)time + clip.length; }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { endsAt = float.NegativeInfinity; }
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSettings
	{
		// The audio clock: game time, in seconds.
		public static double dspTime { get { return Time.time; } }
	}
}
