/*
 * Restarts the object's default animation clip from delayTimer seconds in.
 */
using UnityEngine;

public class DelayAnim : MonoBehaviour {

	public float delayTimer = 0.5f;
	
	void Start () {
		animation.Stop();
		// This sets the clip's playback position, so it skips ahead rather than waits.
		animation[animation.clip.name].time = delayTimer;
		animation.Play();
	}
	
	
	void Update () {
		
	}
}
