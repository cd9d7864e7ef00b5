// Stands in for the engine's audio: clips, sources and the listener's volume. Nothing is heard; a source keeps
// its settings and whether it plays, which ends after its clip's length (real time) unless it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; 0 (the default) plays until stopped.</summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool ignoreListenerVolume;
		public float minDistance = 1, maxDistance = 500;
		bool m_playing;
		float m_start;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; m_start = Time.realtimeSinceStartup; }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }

		internal override void EngineUpdate()
		{
			if (m_playing && !loop && clip != null && clip.length > 0 && Time.realtimeSinceStartup - m_start >= clip.length)
				m_playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}
}
