using UnityEngine;

/// <summary>
/// Plays the music and the sound effects from Resources/Sounds. The BGM and SE switches are
/// saved and on by default; while a switch is off its sounds are not started.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	private AudioSource bgmSource;
	private AudioSource seSource;

	private bool soundBGM = true;
	private bool soundSE = true;

	public bool SoundBGM
	{
		get { return soundBGM; }
		set
		{
			soundBGM = value;
			EncryptedPlayerPrefs.SetInt("Sound_BGM", value ? 1 : 0);
			EncryptedPlayerPrefs.Save();
		}
	}

	public bool SoundSE
	{
		get { return soundSE; }
		set
		{
			soundSE = value;
			EncryptedPlayerPrefs.SetInt("Sound_SE", value ? 1 : 0);
			EncryptedPlayerPrefs.Save();
		}
	}

	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
		load();
	}

	public void load()
	{
		soundBGM = EncryptedPlayerPrefs.GetInt("Sound_BGM", 1) == 1;
		soundSE = EncryptedPlayerPrefs.GetInt("Sound_SE", 1) == 1;
	}

	public void PlayBGM(string name)
	{
		if (!soundBGM) {
			return;
		}
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	public void PlaySE(string name, float volume)
	{
		if (!soundSE) {
			return;
		}
		seSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
		seSource.volume = volume;
		seSource.Play();
	}

	public void StopSE()
	{
		seSource.Stop();
	}
}
