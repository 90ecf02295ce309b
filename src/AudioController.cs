/*
 * Loads every clip under Resources Audio/Sounds and Audio/Music into one name-keyed table at
 * Start. It plays them through one sound AudioSource and two looping music sources, all created on
 * a child object. The public music calls only change a source's state and fade level. Update then
 * advances pausing, resuming and stopping fades each frame and writes the final volumes into the
 * sources. Start must run before any other call, because the sources and the table are created
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{

	/// <summary>
	/// Sounds and music share this table, so a name used in both folders makes Dictionary.Add throw
	/// in Start.
	/// </summary>
	private Dictionary<string, AudioClip> clips;
	[HideInInspector]
	public float soundVolume = 1.0f;
	[HideInInspector]
	public float musicVolume = 1.0f;

	private AudioSource soundSource;
	private MusicSource[] musicSources;

	/// <summary>
	/// Holds the one pending delayed music start; a new PlayMusic call cancels it, whichever source
	/// it targeted.
	/// </summary>
	private IEnumerator coroutine;

	private void Start()
	{
		GameObject gameObject = new GameObject("AudioSources");
		gameObject.transform.parent = transform;
		soundSource = gameObject.AddComponent<AudioSource>();
		// These two slots are addressed as id 0 and 1 by the music methods; any other id throws
		// IndexOutOfRangeException.
		musicSources = new MusicSource[2];
		for (int i = 0; i < musicSources.Length; i++)
		{
			musicSources[i] = new MusicSource();
			musicSources[i].source = gameObject.AddComponent<AudioSource>();
			musicSources[i].source.loop = true;
		}
		clips = new Dictionary<string, AudioClip>();
		AudioClip[] sounds = Resources.LoadAll<AudioClip>("Audio/Sounds");
		for (int i = 0; i < sounds.Length; i++)
		{
			clips.Add(sounds[i].name, sounds[i]);
		}
		AudioClip[] music = Resources.LoadAll<AudioClip>("Audio/Music");
		for (int i = 0; i < music.Length; i++)
		{
			clips.Add(music[i].name, music[i]);
		}
		// Stored volumes are steps from 0 to 10. Update puts them into the sources, music scaled
		// down to 80%.
		soundVolume = PlayerPrefs.GetInt("SoundVolume", 10) / 10.0f;
		musicVolume = PlayerPrefs.GetInt("MusicVolume", 10) / 10.0f;
	}

	private void Update()
	{
		soundSource.volume = GetSoundVolume();
		foreach (var item in musicSources)
		{
			switch (item.state)
			{
				case MusicSourceState.Pausing:
					if (item.fadeVolume == 0.0f)
					{
						item.source.Pause();
						item.state = MusicSourceState.Paused;
					}
					else
					{
						// Each fade step is 0.03 per 1/60 s frame, which is 1.8 per second, so a
						// full fade from 1 to 0 takes about 0.56 s. Clamp01 lands exactly on 0 or
						// 1, which lets the equality checks end the fade.
						item.fadeVolume = Mathf.Clamp01(item.fadeVolume - 0.03f * Time.deltaTime * 60.0f);
					}
					break;
				case MusicSourceState.Resuming:
					if (item.fadeVolume == 1.0f)
					{
						item.state = MusicSourceState.Playing;
					}
					else
					{
						item.fadeVolume = Mathf.Clamp01(item.fadeVolume + 0.03f * Time.deltaTime * 60.0f);
					}
					break;
				case MusicSourceState.Stopping:
					if (item.fadeVolume == 0f)
					{
						item.source.Stop();
						item.state = MusicSourceState.Stopped;
					}
					else
					{
						item.fadeVolume = Mathf.Clamp01(item.fadeVolume - 0.03f * Time.deltaTime * 60.0f);
					}
					break;
			}
			// Example: musicVolume 0.5 and fadeVolume 1 give 0.5 × 1 × 0.8 = 0.4. Paused and
			// stopped sources keep the fade level they ended with.
			item.source.volume = GetMusicVolume() * item.fadeVolume * 0.8f;
		}
	}

	public void PlaySound(string name)
	{
		if (clips.ContainsKey(name))
		{
			soundSource.clip = clips[name];
			soundSource.Play();
		}
	}

	/// <summary>
	/// PlayOneShot layers the clip over anything already playing instead of replacing the source's
	/// clip, unlike PlaySound.
	/// </summary>
	public void PlaySoundShot(string name)
	{
		if (clips.ContainsKey(name))
		{
			soundSource.PlayOneShot(clips[name]);
		}
	}

	public void StopSound()
	{
		soundSource.Stop();
	}

	public void PlayMusic(int id, string name, float delay = 0.0f)
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		coroutine = PlayMusicIEnumerator(id, name, delay);
		StartCoroutine(coroutine);
	}

	private IEnumerator PlayMusicIEnumerator(int id, string name, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The name "Part" stands for the current part's music, read after the delay so it matches
		// the part active at that moment.
		if (clips.ContainsKey(name) || (name == "Part" && clips.ContainsKey(GameManager.Scene.currentPart.music)))
		{
			musicSources[id].fadeVolume = 1.0f;
			musicSources[id].source.clip = clips[name == "Part" ? GameManager.Scene.currentPart.music : name];
			musicSources[id].source.Play();
			musicSources[id].state = MusicSourceState.Playing;
		}
	}

	public void PauseMusic(int id, bool fade = false)
	{
		if (fade)
		{
			musicSources[id].state = MusicSourceState.Pausing;
		}
		else
		{
			musicSources[id].source.Pause();
			musicSources[id].state = MusicSourceState.Paused;
		}
	}

	/// <summary>
	/// With fade, the volume restarts from 0 and rises in Update, whereas Pausing falls from
	/// whatever level the source has.
	/// </summary>
	public void ResumeMusic(int id, bool fade = false)
	{
		musicSources[id].source.UnPause();
		if (fade)
		{
			musicSources[id].fadeVolume = 0.0f;
			musicSources[id].state = MusicSourceState.Resuming;
		}
		else
		{
			musicSources[id].fadeVolume = 1.0f;
			musicSources[id].state = MusicSourceState.Playing;
		}
	}

	public void StopMusic(int id, bool fade = false)
	{
		if (fade)
		{
			musicSources[id].state = MusicSourceState.Stopping;
		}
		else
		{
			musicSources[id].source.Stop();
			musicSources[id].state = MusicSourceState.Stopped;
		}
	}

	public string GetMusicName(int id)
	{
		if (musicSources[id].source.isPlaying)
		{
			return musicSources[id].source.clip.name;
		}
		// A paused or stopped source also gives an empty string, since isPlaying is false then.
		return "";
	}
	public float GetMusicVolume()
	{
		return musicVolume;
	}
	public void SetMusicVolume(float volume)
	{
		musicVolume = Mathf.Clamp01(volume);
	}
	public float GetSoundVolume()
	{
		return soundVolume;
	}
	public void SetSoundVolume(float volume)
	{
		soundVolume = Mathf.Clamp01(volume);
	}

}

/// <summary>
/// Per-slot state shared between the control calls and Update; fadeVolume multiplies the user's
/// music volume.
/// </summary>
public class MusicSource
{

	public MusicSourceState state;
	public AudioSource source;
	public float fadeVolume = 1.0f;

}
