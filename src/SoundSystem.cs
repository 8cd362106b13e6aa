/*
 * Plays music on an inspector-assigned source and effects on three AudioSources added in Start as
 * channels 0, 1 and 2. Static wrappers locate the scene instance with FindObjectOfType when none
 * is cached and return quietly if none exists. Volume settings are static, loaded from PlayerPrefs
 * in Start with defaults of 0.5, 1 and 0.5. Channels 0 and 1 scale by sfxVolume, while channel 2
 * uses the volume passed in, which PlayVox sets to voiceVolume.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundSystem : MonoBehaviour
{	
	public 	AudioSource musicAudioSource;
	private AudioSource audioSource;
	private AudioSource audioSource1;
	private AudioSource audioSource2;

	public static  float 	musicVolume 			= 0.5f;
	public static  float 	sfxVolume 				= 1;
	public static  float 	voiceVolume 			= 0.5f;

	private static float	xMusicVolume			= -1;
	
	private static SoundSystem instance;
	
	public void Start()
	{
		audioSource		= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audioSource1	= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audioSource2	= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		musicVolume	 	= PlayerPrefs .GetFloat ("musicVolume", 0.5f );
		sfxVolume	 	= PlayerPrefs .GetFloat("sfxVolume", 1.0f );
		voiceVolume 	= PlayerPrefs .GetFloat("voiceVolume", 0.5f );
	}
	
	public static SoundSystem GetInstance()
	{
		instance = (SoundSystem)GameObject .FindObjectOfType( typeof(SoundSystem));
		return instance;
	}
		
	private AudioSource tmpAudioSouce;
	
	public static void Play(AudioClip sfx, float v, bool loop)
	{
		// The search runs only when nothing is cached; GetInstance stores its result in instance,
		// so the next line uses it.
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayClip (sfx, v, loop);
	}
	
	public static void PlayMusic(AudioClip music)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayMusic (music, musicVolume);
	}

	public static void Play(AudioClip sfx, float v, bool loop, int channel)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayClip (sfx, v, loop, channel);
	}
	
	/// <summary>
	/// Defaults to full volume, no loop, channel 0.
	/// </summary>
	public static void Play(AudioClip sfx, float v = 1)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayClip (sfx, v, false, 0);
	}

	public static void Play(AudioClip sfx, float v, float pitch)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayClip (sfx, v, false, 0, pitch);
	}

	public static void PlayVox(AudioClip sfx)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.PlayClip (sfx, voiceVolume , false , 2);
	}


	public void PlayMusic(AudioClip music, float v)
	{
		musicAudioSource.clip = music;
		musicAudioSource.volume = v ;
		musicAudioSource.Play ();
	}
	public void PlayClip(AudioClip sfx, float v, bool loop)
	{
		PlayClip (sfx, v, loop, 0);
	}
	
	public void PlayClip(AudioClip sfx, float v, bool loop, int channel, float pitch)
	{
		switch (channel)
		{
			case 0:
				tmpAudioSouce = audioSource;
				// A v of 0.8 with sfxVolume 0.5 plays at 0.4.
				v *= sfxVolume;
			break;
			case 1:
				tmpAudioSouce = audioSource1;
				v *= sfxVolume;
			break;
			case 2:
				tmpAudioSouce = audioSource2;
			break;
		}

		// Only the upper end is capped: a pitch of 3.0 becomes 2.2.
		pitch = Mathf.Min (pitch, 2.2f);
		// Nothing plays when the listener is muted or the clip is null.
		if (AudioListener.volume != 0)
		if (sfx!=null)
		if (!loop)
		{
			tmpAudioSouce.pitch = pitch;
			// The source volume is reset to 1, so PlayOneShot's scale v alone sets loudness.
			tmpAudioSouce.volume = 1;
			tmpAudioSouce.PlayOneShot (sfx, v);
		}
		else
		{
			// Looping replaces the channel's current clip and restarts playback with the new one.
			tmpAudioSouce.pitch = pitch;
			tmpAudioSouce.clip = sfx;
			tmpAudioSouce.loop = loop;
			tmpAudioSouce.volume = v;
			tmpAudioSouce.Play();
		}
	}

	public static void SetMusicVolume(float v)
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.ChangeMusicVolume(v);
	}
	public void PlayClip(AudioClip sfx, float v, bool loop, int channel)
	{
		PlayClip (sfx, v, loop, channel, 1.0f);
	}
	
	
	public void UpdateMusicVolume()
	{
		musicAudioSource.volume = musicVolume ;
	}
	public void ChangeMusicVolume(float v)
	{
		// Skips the write when the volume is unchanged.
		if (v == musicVolume)
			return;
		
		musicAudioSource.volume = v ;
		
		musicVolume = v;
	}

	
	public static void Stop()
	{
		if (instance==null && GetInstance ()==null)
			return;
		instance.StopClip ();
	}
	/// <summary>
	/// Stops channel 0 only; music and channels 1 and 2 keep playing.
	/// </summary>
	public void StopClip()
	{
		if (audioSource!=null)
	      audioSource.Stop();
	}
	
	public bool IsClipPlaying(AudioClip sfx)
	{
		// PlayOneShot does not set the clip, so only clips started by the looping path on channel
		// 0 can match.
		bool ok = audioSource.clip == sfx;
		if (ok)
			ok = audioSource.isPlaying;
		return ok;
	}
	
	public static bool IsPlaying(AudioClip sfx)
	{
		if (instance == null && GetInstance()==null )
			return false;
		return instance.IsClipPlaying (sfx) ;
	}
}
