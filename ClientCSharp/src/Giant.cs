/*
 * Plays the giant's idle loop, an attack followed by a return to idle, and hand-impact effects
 * with a camera shake and sound.
 */
using UnityEngine;

public class Giant : MonoBehaviour 
{
	public Transform giantVFX;
	private float timer;
	
	private Transform mTran;
	
	string IdleName = "LP_Giant_Ilde_1";
	string SpecIdleName = "LP_Giant_Ilde_2";
	string AttackName = "LP_Giant_Attack_1";
	
	void Start () 
	{
		// Special idle plays every 16 to 24 seconds, chosen at random.
		timer = (Random.value*8)+16;
		mTran = transform;
		
		animation.CrossFade(IdleName);
	}
	
	public void PlayAttack()
	{
		animation.CrossFade(AttackName);
		animation.CrossFadeQueued(IdleName);
	}
	
	public void hitGround()
	{
		GameCamera.main.animation.Play("CameraShake_Giant");
		Instantiate(giantVFX,transform.Find("Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand").position, transform.rotation);
		Instantiate(giantVFX, transform.Find ("Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand").position, transform.rotation);
		GetComponent<SoundSet>().Play("HitGround",gameObject);
	}
	
	void Update () 
	{
		// The countdown pauses while the attack plays.
		if(animation.IsPlaying(AttackName))
			return;
		
		if(timer > 0)
		{
			timer -= Time.deltaTime;
			
			if(timer <= 0)
			{
				animation.CrossFade(SpecIdleName);
				animation.CrossFadeQueued(IdleName);
				// Special idle then queued idle; the timer restarts.
				timer = (Random.value*8)+16;
			}
		}
	}
}
