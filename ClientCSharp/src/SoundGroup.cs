/*
 * Serializable named list of audio clips sharing one volume, 1 by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundGroup
{
	public string groupName = string.Empty;

	public List<AudioClip> m_audioClips = new List<AudioClip>();

	public float Volume = 1f;
}
