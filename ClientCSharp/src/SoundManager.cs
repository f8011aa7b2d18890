using System.Collections;
using UnityEngine;

/// <summary>
/// Music and interface sounds of the whole game; one object that lives across scenes (made on first use
/// when no scene holds one). Music and battle ambience come from asset bundles whose clip has the bundle's
/// name; a track already playing is not restarted. The volumes are the player's settings (GUI_OptionMenu):
/// music and ambience follow MainMusicVolume every frame, new sounds take MainSoundVolume.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager s_Instance;

	public static SoundManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (s_Instance == null)
				{
					s_Instance = new GameObject("SoundManager").AddComponent<SoundManager>();
				}
				s_Instance.Init();
			}
			return s_Instance;
		}
	}

	/// <summary>The interface sounds; the SoundSet on this object.</summary>
	[HideInInspector]
	public SoundSet UISounds;

	public string MenuMusicBundleName = "MenuMusic.assetBundles";

	public float MainMusicVolume = 1f;

	public float MainSoundVolume = 1f;

	private AudioSource m_Music;
	private AudioSource m_Ambience;
	private string m_MusicBundle;
	private string m_AmbienceBundle;

	void Awake()
	{
		if (s_Instance != null && s_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_Instance = this;
		Init();
	}

	private void Init()
	{
		if (m_Music != null)
		{
			return;
		}
		DontDestroyOnLoad(gameObject);
		UISounds = GetComponent<SoundSet>();
		if (UISounds == null)
		{
			UISounds = gameObject.AddComponent<SoundSet>();
		}
		m_Music = gameObject.AddComponent<AudioSource>();
		m_Ambience = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		m_Music.volume = MainMusicVolume;
		m_Ambience.volume = MainMusicVolume;
	}

	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	public void PlayeMusic(string bundleName, bool loop)
	{
		if (bundleName == m_MusicBundle && m_Music.isPlaying)
		{
			return;
		}
		m_MusicBundle = bundleName;
		StartCoroutine(PlayBundle(m_Music, bundleName, loop));
	}

	public void StopMusic()
	{
		m_MusicBundle = null;
		m_Music.Stop();
	}

	/// <summary>
	/// Starts the music and ambience of the battle scene (MainGame's bundle names).
	/// </summary>
	public void BattleStart()
	{
		if (MainGame.Instance == null)
		{
			return;
		}
		PlayeMusic(MainGame.Instance.MusicBundleName, true);
		m_AmbienceBundle = MainGame.Instance.AmbBundleName;
		StartCoroutine(PlayBundle(m_Ambience, m_AmbienceBundle, true));
	}

	public void BattleEnd()
	{
		StopMusic();
		m_AmbienceBundle = null;
		m_Ambience.Stop();
	}

	private IEnumerator PlayBundle(AudioSource source, string bundleName, bool loop)
	{
		source.Stop();
		if (string.IsNullOrEmpty(bundleName))
		{
			yield break;
		}
		WWW www = BundleManager.GetInstance().GetWWW(bundleName);
		yield return www;
		// Another track may have been asked for (or music stopped) during the download.
		string wanted = (source == m_Music) ? m_MusicBundle : m_AmbienceBundle;
		if (wanted != bundleName || www.error != null)
		{
			yield break;
		}
		int dot = bundleName.IndexOf('.');
		source.clip = www.assetBundle.Load(dot > 0 ? bundleName.Substring(0, dot) : bundleName, typeof(AudioClip)) as AudioClip;
		source.loop = loop;
		source.Play();
	}
}
