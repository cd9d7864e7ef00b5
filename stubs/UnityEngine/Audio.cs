// Stands in for the engine's audio: clips, sources and the listener's volume. Nothing is heard; a source keeps
// its settings.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool ignoreListenerVolume;
		public float minDistance = 1, maxDistance = 500;

		public void Play() { }
		public void Stop() { }
		public void Pause() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}
}
