using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the clips by name: sound effects on one source, each BGM channel on its own.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SOUND_KIND
	{
		BGM_00 = 0,
		NUM
	};

	public AudioClip[]	Clips;
	public float		DefaultVolume = 1.0f;

	private AudioSource		m_SE;
	private AudioSource[]	m_BGM = new AudioSource[(int)SOUND_KIND.NUM];

	private void Awake()
	{
		m_SE = gameObject.AddComponent<AudioSource>();
		for(int i = 0; i < m_BGM.Length; i++)
		{
			m_BGM[i] = gameObject.AddComponent<AudioSource>();
			m_BGM[i].loop = true;
		}
	}

	private AudioClip GetClip(string name)
	{
		foreach(AudioClip clip in Clips)
		{
			if(clip.name == name) return clip;
		}
		return null;
	}

	public void PlaySE(string name)
	{
		PlaySE(name, -1.0f, 0.0f, false);
	}

	/// <summary>
	/// A volume below 0 means the default; a looped effect gets a source of its own.
	/// </summary>
	public void PlaySE(string name, float volume, float delay, bool loop)
	{
		if(volume < 0.0f) volume = DefaultVolume;
		if(delay > 0.0f)
		{
			StartCoroutine(PlaySELater(name, volume, delay, loop));
			return;
		}
		if(!loop)
		{
			m_SE.PlayOneShot(GetClip(name), volume);
			return;
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = GetClip(name);
		source.volume = volume;
		source.loop = true;
		source.Play();
	}

	private IEnumerator PlaySELater(string name, float volume, float delay, bool loop)
	{
		yield return new WaitForSeconds(delay);
		PlaySE(name, volume, 0.0f, loop);
	}

	public void PlayBGM(string name, float volume, SOUND_KIND kind)
	{
		AudioSource source = m_BGM[(int)kind];
		source.clip = GetClip(name);
		source.volume = volume;
		source.Play();
	}

	/// <summary>
	/// "" stops whatever plays on the channel, a name only that BGM; a fade time lowers the volume
	/// first.
	/// </summary>
	public void StopBGM(string name, float fadeTime, SOUND_KIND kind)
	{
		AudioSource source = m_BGM[(int)kind];
		if(!IsBGM(source, name)) return;

		if(fadeTime <= 0.0f)
		{
			source.Stop();
			return;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", source.volume, "to", 0.0f, "time", fadeTime,
											   "onupdate", new System.Action<float>((v) => { source.volume = v; }),
											   "oncomplete", new System.Action(source.Stop)));
	}

	public void PauseBGM(string name, bool pause, SOUND_KIND kind)
	{
		AudioSource source = m_BGM[(int)kind];
		if(!IsBGM(source, name)) return;

		if(pause)	source.Pause();
		else		source.Play();
	}

	private bool IsBGM(AudioSource source, string name)
	{
		return name == "" || (source.clip != null && source.clip.name == name);
	}

}
