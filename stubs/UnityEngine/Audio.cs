// Stand-in for Unity's sound, not Unity: clips are placeholders (a name and a length) and playing one writes
// "sound NAME volume V" to the log, which is what is heard here.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;   // seconds

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public AudioClip clip;

		public void Play()
		{
			Sound(clip, volume);
		}

		public void Stop() {}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Sound(clip, volume * volumeScale);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Sound(clip, volume);
		}

		static void Sound(AudioClip clip, float volume)
		{
			if (clip) Player.Log("sound " + clip.name + " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
		}
	}
}
