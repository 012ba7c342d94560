// Stand-in for UnityEngine's AudioSource/AudioClip, Animation and ParticleSystem: nothing is heard or
// drawn, but their state is kept as the callers read it back (a source plays after Play with a clip
// until Stop; an animation plays until Stop; a particle system plays until Stop, or, when it does not
// loop, until the end of its cycle).
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying => playing && clip != null;

		/// Without a clip there is nothing to play.
		public void Play() => playing = clip != null;
		public void Stop()
		{
			playing = false;
			time = 0;
		}
	}

	public class Animation : Behaviour
	{
		string playingClip;

		public bool isPlaying => playingClip != null;

		public bool Play(string animation)
		{
			playingClip = animation;
			return true;
		}
		public void Stop() => playingClip = null;
	}

	public class ParticleSystem : Component
	{
		const float DURATION = 5f;	// one cycle, Unity's default

		bool m_loop = true;
		float startTime, stopTime;

		public bool isPlaying => Time.time < stopTime;
		public MainModule main => new MainModule(this);

		public void Play()
		{
			startTime = Time.time;
			stopTime = m_loop ? float.PositiveInfinity : startTime + DURATION;
		}
		public void Stop() => stopTime = float.NegativeInfinity;

		/// Turning the loop off lets the running cycle end; turning it on keeps a running system going.
		bool Loop
		{
			get => m_loop;
			set
			{
				m_loop = value;
				if (!isPlaying) return;
				stopTime = value ? float.PositiveInfinity : startTime + Mathf.Max(1, Mathf.Ceil((Time.time - startTime) / DURATION)) * DURATION;
			}
		}

		/// A view on the system's main settings, as Unity's module struct is.
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public bool loop { get => system.Loop; set => system.Loop = value; }
		}
	}
}
