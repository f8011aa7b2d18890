/*
 * Loops the object's default animation clip as an idle and, at random intervals, cross-fades into
 * one of its other clips, then queues the idle back. Clips named in exceptRandomAnim are never
 * picked. Idle time is counted only while the idle plays or when there is no default clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
	private float loopTime;

	private float randomTime;

	private string loopIdle;

	public string[] exceptRandomAnim;

	private List<string> SpecAnims = new List<string>();

	private void Start()
	{
		// The first random clip comes after 2 to 4 seconds. Later gaps are 6 to 12 seconds.
		this.randomTime = UnityEngine.Random.Range(2f, 4f);
		if (base.animation.clip)
		{
			base.animation.clip.wrapMode = WrapMode.Loop;
			this.loopIdle = base.animation.clip.name;
			base.animation.Play();
		}
		int candidateCount = 0;
		// Enumerating the Animation component yields one AnimationState for each attached clip.
		foreach (object obj in base.animation)
		{
			AnimationState animationState = (AnimationState)obj;
			bool excepted = false;
			for (int i = 0; i < this.exceptRandomAnim.Length; i++)
			{
				if (animationState.name == this.exceptRandomAnim[i])
				{
					excepted = true;
					break;
				}
			}
			if (animationState.name != this.loopIdle && !excepted)
			{
				this.SpecAnims.Add(animationState.name);
				candidateCount++;
			}
		}
	}

	private void Update()
	{
		// Time spent in a random clip is not counted, so the gap runs only while idling.
		if (base.animation.IsPlaying(this.loopIdle) || this.loopIdle == null)
		{
			this.loopTime += Time.deltaTime;
		}
		if (this.loopTime > this.randomTime && this.SpecAnims.Count > 0)
		{
			this.loopTime = 0f;
			this.randomTime = UnityEngine.Random.Range(6f, 12f);
			base.animation.CrossFade(this.SpecAnims[UnityEngine.Random.Range(0, this.SpecAnims.Count)]);
			if (this.loopIdle != null)
			{
				base.animation.CrossFadeQueued(this.loopIdle);
			}
		}
		else if (!base.animation.isPlaying && this.loopIdle != null)
		{
			base.animation.CrossFadeQueued(this.loopIdle);
		}
	}
}
