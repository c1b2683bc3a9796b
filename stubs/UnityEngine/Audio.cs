// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: silent; a source keeps its
// settings and whether it plays (a clip plays for its length, a looping one until stopped).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1, pan, panLevel = 1, minDistance = 1, maxDistance = 500;
		public int priority = 128;
		float f_end = -1;

		public bool isPlaying { get { return f_end >= 0 && (loop || Time.time < f_end); } }

		public void Play() { f_end = clip == null ? -1 : Time.time + clip.length; }
		public void PlayOneShot(AudioClip clip) { f_end = Time.time + clip.length; }
		public void Stop() { f_end = -1; }
	}

	public sealed class AudioListener : Behaviour { }
}
