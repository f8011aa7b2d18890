/*
 * Plays the clips of the legacy Animation component one after another in enumeration order,
 * wrapping back to the start. Clips are set to play once, except LoopAnimation, which loops for a
 * random 6 to 12 seconds before the next clip cross-fades in.
 */
using UnityEngine;

public class PlayAnimationList : MonoBehaviour 
{
	public string LoopAnimation;
	private string[] animNames;
	private int curIndex = 0;
	private float randomTime;

	// Use this for initialization
	void Start () 
	{
		//设置整体Clamp
		animation.wrapMode = WrapMode.Once;

		animation[ LoopAnimation ].wrapMode = WrapMode.Loop;

		animNames = new string[animation.GetClipCount()];

		int i = 0;
		
		foreach (AnimationState state in animation)
		{
			animNames[ i ] = state.name;
			i++;
		}

		animation.Play ( animNames[0] );

		if(animNames[0] == LoopAnimation)
		{
			randomTime = Random.Range(6.0f , 12.0f );
		}

		curIndex = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A play-once clip stops on its own, which moves playback to the next clip; the looping
		// clip is ended only by randomTime.
		if(!animation.isPlaying)
		{
			curIndex++;
			if(curIndex >= animation.GetClipCount ())
			{
				curIndex = 0;
			}

			animation.CrossFade(animNames[curIndex]);

			if(animNames[curIndex] == LoopAnimation)
			{
				randomTime = Random.Range(6.0f , 12.0f );
			}
		}
		else
		{
			if(randomTime > 0)
			{
				randomTime -= Time.deltaTime;

				if(randomTime <= 0)
				{
					curIndex++;
					if(curIndex >= animation.GetClipCount ())
					{
						curIndex = 0;
					}
					
					animation.CrossFade(animNames[curIndex]);
				}
			}
		}
	}
}
