/*
 * Plays footstep and hurt sounds through the parent's SoundSet, passing this object to it; jumps
 * play nothing.
 */
using UnityEngine;

public class PlatformerPlayerSound : MonoBehaviour
{
	private SoundSet sound;

	// Use this for initialization
	void Start () {
		sound = (transform.parent.GetComponent(typeof(SoundSet)) as SoundSet);
	}
	
	public void DidJump()
	{
	}
	
	public void OnStepSound()
	{
		sound.Play("FootStepSounds", gameObject);
	}
	
	public void DidHurt(int type)
	{
		sound.Play("Hurt", gameObject);
	}
}
