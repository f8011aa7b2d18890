/*
 * Serializable float interval; GetRandom draws a value between m_min and m_max with Unity's
 * Random.Range.
 */
using System;
using UnityEngine;

[Serializable]
public class Range
{
	public float m_max;

	public float m_min;

	public float max
	{
		get
		{
			return m_max;
		}
	}

	public float min
	{
		get
		{
			return m_min;
		}
	}

	public Range(float min, float max)
	{
		m_min = min;
		m_max = max;
	}

	public float GetRandom()
	{
		return UnityEngine.Random.Range(m_min, m_max);
	}
}
