using System.Collections.Generic;
using UnityEngine;
using MVP;

/// <summary>
/// Plays the game's sounds by name: one background music that loops, and effects over it. The
/// clips are read from Resources under "Base/Audio/". The volumes start from the player's options
/// (ModelManager) and follow SetBGMVolume and SetSoundVolume. Made on first use and kept across
/// scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	const string AudioPath = "Base/Audio/";

	static SoundManager m_instance;
	public static SoundManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<SoundManager>();
			}
			return m_instance;
		}
	}

	AudioSource m_bgm;
	AudioSource m_sound;
	Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

	void Awake()
	{
		m_instance = this;

		m_bgm = gameObject.AddComponent<AudioSource>();
		m_bgm.playOnAwake = false;
		m_bgm.loop = true;
		m_bgm.volume = ModelManager.Instance.BGMVolume;

		m_sound = gameObject.AddComponent<AudioSource>();
		m_sound.playOnAwake = false;
		m_sound.volume = ModelManager.Instance.SEVolume;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	AudioClip GetClip(string name)
	{
		AudioClip clip;
		if (!m_clips.TryGetValue(name, out clip) || clip == null)
		{
			clip = Resources.Load<AudioClip>(AudioPath + name);
			m_clips[name] = clip;
		}
		return clip;
	}

	public void PlaySound(string name)
	{
		AudioClip clip = GetClip(name);
		if (clip == null)
		{
			return;
		}
		m_sound.PlayOneShot(clip);
	}

	/// <summary>
	/// The music already playing goes on unbroken when it is asked for again.
	/// </summary>
	public void PlayBGM(string name)
	{
		AudioClip clip = GetClip(name);
		if (clip == null || (m_bgm.clip == clip && m_bgm.isPlaying))
		{
			return;
		}
		m_bgm.clip = clip;
		m_bgm.Play();
	}

	public void StopBGM()
	{
		m_bgm.Stop();
	}

	public void PauseBGM()
	{
		m_bgm.Pause();
	}

	public void ResumeBGM()
	{
		m_bgm.UnPause();
	}

	public void SetBGMVolume(float volume)
	{
		m_bgm.volume = volume;
	}

	public void SetSoundVolume(float volume)
	{
		m_sound.volume = volume;
	}
}
