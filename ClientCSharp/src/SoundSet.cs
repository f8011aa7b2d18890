using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bank of named sound groups on an object. Play picks one clip of the named group at random and plays
/// it once on a new object that removes itself after OneShotLifeTime seconds (callers may stop it earlier
/// by destroying that object); PlayLoop loops it on a source added to the given object, which the caller
/// stops and destroys. The volume is the group's volume times the player's sound volume. A name with no
/// group gives a silent source, so the result can always be used.
/// </summary>
public class SoundSet : MonoBehaviour
{
	public List<SoundGroup> m_SoundGroups = new List<SoundGroup>();

	public float OneShotLifeTime = 3f;

	public AudioSource Play(string soundName, GameObject target)
	{
		AudioSource source = Play(soundName, target.transform.position);
		source.transform.parent = target.transform;
		return source;
	}

	public AudioSource Play(string soundName, Vector3 position)
	{
		GameObject go = new GameObject("Sound_" + soundName);
		go.transform.position = position;
		AudioSource source = StartSource(go.AddComponent<AudioSource>(), soundName, false);
		Destroy(go, OneShotLifeTime);
		return source;
	}

	public AudioSource PlayLoop(string soundName, GameObject target)
	{
		return StartSource(target.AddComponent<AudioSource>(), soundName, true);
	}

	private AudioSource StartSource(AudioSource source, string soundName, bool loop)
	{
		SoundGroup group = m_SoundGroups.Find(g => g.groupName == soundName);
		if (group != null && group.m_audioClips.Count > 0)
		{
			source.clip = group.m_audioClips[Random.Range(0, group.m_audioClips.Count)];
			source.volume = group.Volume * SoundManager.Instance.MainSoundVolume;
		}
		source.loop = loop;
		source.Play();
		return source;
	}
}
