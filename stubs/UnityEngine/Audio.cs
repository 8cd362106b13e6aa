// Stands in for Unity's AudioSource / AudioClip / AudioListener: no sound output; each played sound is printed.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		[System.NonSerialized] float playedAt;
		[System.NonSerialized] bool playing;

		/// <summary>
		/// Ignores pitch, unlike Unity, where a pitch of 2 ends a clip in half its length.
		/// </summary>
		public bool isPlaying { get { return playing && clip && (loop || Time.time - playedAt < clip.length); } }

		public void Play()
		{
			if (!clip) return;
			playing = true; playedAt = Time.time;
			Print(clip, volume);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Print(clip, volume * volumeScale); }

		public void Stop() { playing = false; }

		static void Print(AudioClip c, float v) { Host.Log("sound " + c.name + " volume " + v.ToString("0.##", CultureInfo.InvariantCulture)); }
	}
}
