/*
 * Drives the legacy Animation component on a child named "model" for an Agent, taking clip names
 * from the weapon and wing state and switching clips from movement and health. SetAnimStart finds
 * the model and sets up the shared clips. SetCurrentWeaponAnim fills in the clip names and calls
 * ResetAnims to give those clips their layers and wrap modes. Event methods such as DidJump,
 * DidHurt and DidDeath play one-shot clips on higher layers. Each frame, Update cross-fades walk,
 * charging, idle or fall and sometimes plays a random idle variant. Health and win events swap the
 * current idle among the normal, low-health and victory clips.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class PlatformerPlayerAnimation : MonoBehaviour
{
	private bool	jumping;
	private Transform	model;
	private Agent		player;

	/// <summary>
	/// Idle clip that Update falls back to, swapped among IdleAnim, LowHeathAnim and VictorAnim by
	/// the health and win events.
	/// </summary>
	private string	currentIdleAnim;
	
	private string	ChargingAnim;
	private string	AttackAnim;
	private string	IdleAnim;
	private string	WalkAnim;
	private string	FallAnim;
	private string	LandAnim;
	private string	DamageAnim;
	private string	DeathAnim;
	private string	VictorAnim;
	private string  LowHeathAnim;
	private string	DodgeAnim;
	private string	IdleAnim2;
	/// <summary>
	/// Seconds left of a random idle variant; while above zero, Update does not cross-fade back to
	/// the current idle.
	/// </summary>
	private float	specAnimTime;
	/// <summary>
	/// Countdown to the next random idle variant, reset to 6 to 10 seconds each time one fires.
	/// </summary>
	private float	RandomTimer = 6;
	
	/// <summary>
	/// Health fraction below which the low-health idle applies: with MaxHealth 1000, health under
	/// 300 counts as low.
	/// </summary>
	private float	lowHeathPrecent = 0.3f;
	private bool	freezed;
	
	/// <summary>
	/// Spawned only for a Boss at low health, and destroyed on recovery or death.
	/// </summary>
	private Transform	LowHealthEffect;
	// The amount of time we must be in the air before the fall animation is triggered.
	public float hangTimeUntilFallingAnimation = 0.05f;

	// Speed modifiers to exaggerate movements
	public float jumpAnimationSpeedModifier		= 2.0f;
	public float jumpLandAnimationSpeedModifier	= 3.0f;
	public float runAnimationSpeedModifier		= 1.5f;
	public float walkAnimationSpeedModifier		= 2.5f;
	
	public void SetDamageAnim(string animString){
		DamageAnim = animString;
	}
	
	/// <summary>
	/// Also resets the current idle, replacing any low-health or victory idle.
	/// </summary>
	public void SetIdleAnim(string animString){
		IdleAnim = animString;
		currentIdleAnim = IdleAnim;
	}
	
	/// <summary>
	/// Update skips while frozen, so stopped clips stay stopped until unfrozen.
	/// </summary>
	public void SetFreeze(bool _freeze){
		freezed = _freeze;
		if(_freeze && model!=null)
			model.animation.Stop();
	}
	
	/// <summary>
	/// Configures whichever named clips exist on the model. Layer 1 clips (fall, land, attack) take
	/// priority over the base movement clips, and layer 2 clips (damage, dodge) take priority over
	/// those. Once clips end by themselves, and ClampForever clips hold their last frame.
	/// </summary>
	public void ResetAnims(){
		if(model)
		{
			AnimationState aniState;
			if(FallAnim!=null && model.animation[FallAnim]!=null){
				aniState = model.animation[FallAnim];
				aniState.layer = 1;
				aniState.wrapMode = WrapMode.ClampForever;
			}
			if(LandAnim!=null && model.animation[LandAnim]!=null){
				aniState = model.animation[LandAnim];
				aniState.layer = 1;
				// Sets rather than multiplies, so repeated calls to ResetAnims keep the same land
				// clip speed.
				aniState.speed = jumpLandAnimationSpeedModifier;
				aniState.wrapMode = WrapMode.Once;
			}
			if(AttackAnim!=null && model.animation[AttackAnim]!=null){
				aniState = model.animation[AttackAnim];
				aniState.wrapMode = WrapMode.Once;
				aniState.layer = 1;
			}
			if(DamageAnim!=null && model.animation[DamageAnim]!=null){
				aniState = model.animation[DamageAnim];
				aniState.wrapMode = WrapMode.Once;
				aniState.layer = 2;
			}
			if(DeathAnim!=null && model.animation[DeathAnim]!=null){
				aniState = model.animation[DeathAnim];
				aniState.wrapMode = WrapMode.ClampForever;
			}
			if(WalkAnim!=null && model.animation[WalkAnim]!=null){
				aniState = model.animation[WalkAnim];
				aniState.speed = walkAnimationSpeedModifier;
			}
			if(DodgeAnim!=null && model.animation[DodgeAnim]){
				aniState = model.animation[DodgeAnim];
				aniState.wrapMode = WrapMode.Once;
				aniState.layer = 2;
			}
		}
	}
	
	/// <summary>
	/// Starts from the default Avatar clip names and takes each name the weapon gives that is not
	/// empty. A winged Player uses fly clips for idle and walk, either the weapon's or the
	/// defaults.
	/// </summary>
	public void SetCurrentWeaponAnim(WeaponBase wp)
	{
		IdleAnim		= "Avatar_Idle_1";
		WalkAnim		= "Avatar_Walk_1";
		ChargingAnim	= "Avatar_Phys_Charging_1";
		AttackAnim		= "Avatar_Phys_Attack_1";
		FallAnim		= "Avatar_Falling_1";
		LandAnim		= "Avatar_Land_1";
		DamageAnim		= "Avatar_Damage_1";
		DeathAnim		= "Avatar_Death_Phy_1";
		VictorAnim		= "Avatar_Victor_1";
		LowHeathAnim	= "Avatar_LowHealth_Idle_1";
		DodgeAnim		= "Avatar_Dodge";
		IdleAnim2		= "Avatar_Idle_2";
		
		if(wp)
		{
			if(wp.IdleAnim!=string.Empty){
				IdleAnim = wp.IdleAnim;
			}
			if(wp.WalkAnim!=string.Empty){
				WalkAnim = wp.WalkAnim;
			}
			if(wp.ChargingAnim!=string.Empty){
				ChargingAnim = wp.ChargingAnim;
			}
			if(wp.AttackAnim!=string.Empty){
				AttackAnim = wp.AttackAnim;
			}
			if(wp.FallAnim!=string.Empty){
				FallAnim = wp.FallAnim;
			}
			if(wp.LandAnim!=string.Empty){
				LandAnim = wp.LandAnim;
			}
			if(wp.DamageAnim!=string.Empty){
				DamageAnim = wp.DamageAnim;
			}
			if(wp.DeathAnim!=string.Empty){
				DeathAnim = wp.DeathAnim;
			}
			if(wp.VictorAnim!=string.Empty){
				VictorAnim = wp.VictorAnim;
			}
			if(wp.LowHealthAnim!=string.Empty){
				LowHeathAnim = wp.LowHealthAnim;
			}
			if(wp.DodgeAnim!=string.Empty){
				DodgeAnim = wp.DodgeAnim;
			}
			if(wp.IdleAnim2!=string.Empty){
				IdleAnim2 = wp.IdleAnim2;
			}
			
			//priority to fly model
			if(player is Player && (player as Player).WingType!=Player.WING.NONE){
				if(wp.FlyIdleAnim!=string.Empty)
					IdleAnim = wp.FlyIdleAnim;
				else 
					IdleAnim = "Avatar_Fly_Idle";
				if(wp.FlyMoveAnim!=string.Empty)
					WalkAnim = wp.FlyMoveAnim;
				else
					WalkAnim = "Avatar_Fly_Front";
			}			
		}
		
		// Discards any low-health or victory idle in favour of the new normal idle.
		currentIdleAnim = IdleAnim;

		ResetAnims();	
	}
	
	public float GetJumpTime()
	{
		if(model)
			return model.animation["Avatar_Jump_1"].length;
		
		return 0.1f;
	}
	
	/// <summary>
	/// The fall clip waits until the jump clip finishes, so the jump flows straight into falling.
	/// </summary>
	public void DidJump()
	{
		if(model)
		{
			model.animation.Play("Avatar_Jump_1");
			model.animation.PlayQueued(FallAnim);
		}
	}
	
	public float GetAttackTime()
	{
		if(model && model.animation[AttackAnim])
			return model.animation[AttackAnim].length;
		return 0;
	}
	
	public void DidAttack()
	{
		if(model)
			model.animation.Play(AttackAnim);
	}
	
	/// <summary>
	/// Blending the land clip toward zero weight right after starting it makes it fade out rather
	/// than hold.
	/// </summary>
	public void DidLand()
	{
		if(model && model.animation[LandAnim])
		{
			model.animation.Stop(FallAnim);
			model.animation.Play(LandAnim);
			model.animation.Blend(LandAnim, 0.0f);
		}
	}
	
	public void DidDodge(){
		if(model.animation[DodgeAnim]){
			model.animation.Play(DodgeAnim);
		}
	}
	
	/// <summary>
	/// Type 0 plays the damage clip, type 1 plays a random existing damage variant, and any other
	/// type plays nothing. Health below the fraction then switches the idle to the low-health clip.
	/// </summary>
	public void DidHurt(int type){
		if(model){
			if(model.animation.IsPlaying("Avatar_Scare_1"))
				model.animation.Stop("Avatar_Scare_1");
			
			if(type==0)
				model.animation.Play(DamageAnim);
			else if(type==1){
				// The integer Range excludes its upper bound, so this picks 1 to 7, the variants
				// SetAnimStart sets up.
				int randomAni = UnityEngine.Random.Range(1,8);
				if(model.animation["Avatar_Damage_"+randomAni])
					model.animation.Play("Avatar_Damage_"+randomAni);
			}
		}
		
		if(player.health < player.MaxHealth*lowHeathPrecent){
			if(model.animation[LowHeathAnim]){
				currentIdleAnim = LowHeathAnim;
			}
			// The null check keeps a single effect alive across repeated hits.
			if(LowHealthEffect==null && player is Boss){
				LowHealthEffect = Instantiate(GamePerfabTable.Instance.ItemEffect[2],transform.position, Quaternion.identity) as Transform;
				if(model){
					LowHealthEffect.parent = model;
					LowHealthEffect.localPosition = Vector3.zero;
					LowHealthEffect.localRotation = Quaternion.identity;
				}
			}
		}
	}
	
	/// <summary>
	/// At or above the fraction, this restores the normal idle and removes the effect. Below it,
	/// the low-health idle stays: with MaxHealth 1000, health 300 counts as recovered.
	/// </summary>
	public void DidRecover(){
		if(player.health>=player.MaxHealth*lowHeathPrecent){
			if(model.animation[IdleAnim]){
				currentIdleAnim = IdleAnim;
			}
			if(LowHealthEffect){
				Destroy(LowHealthEffect.gameObject);
			}
		}
		else {
			if(model.animation[LowHeathAnim]){
				currentIdleAnim = LowHeathAnim;
			}
		}
	}
	
	/// <summary>
	/// Skipped while the death clip plays, so a scare cannot interrupt dying.
	/// </summary>
	public void DidScare()
	{
		if(model && !model.animation.IsPlaying(DeathAnim))
		model.animation.Play("Avatar_Scare_1");
	}

	public float GetDeathTime()
	{
		if(model)
		return model.animation[DeathAnim].length;
		return 1;
	}
	
	/// <summary>
	/// Polls once per frame until the model, its Animation component and the clip all exist, then
	/// plays the clip alone.
	/// </summary>
	IEnumerator playeAnim(string _anim){
		
		while(!(model && model.animation && model.animation[_anim]))
			yield return null;
		
		model.animation.Stop();
		model.animation.Play(_anim);

	}
	
	/// <summary>
	/// If the model or death clip is not ready yet, the coroutine plays the clip later rather than
	/// dropping it.
	/// </summary>
	public void DidDeath()
	{
		if(LowHealthEffect){
			Destroy(LowHealthEffect.gameObject);
		}
		if(model!=null && model.animation!=null && model.animation[DeathAnim]!=null)
		{
			model.animation.Stop();
			model.animation.Play(DeathAnim);
		}else{
			StartCoroutine(playeAnim(DeathAnim));
		}
	}
	
	public void DidWin()
	{
		currentIdleAnim = VictorAnim;
	}

	/// <summary>
	/// Finds the model and sets up the clips ResetAnims does not cover. Jump goes on layer 1,
	/// damage variants 1 to 7 on layer 2, and idle variants and scare play once. Everything else
	/// loops.
	/// </summary>
	public void SetAnimStart()
	{
		model = transform.Find("model");
		model.animation.Stop();

		model.animation.wrapMode = WrapMode.Loop;
		
		AnimationState aniState;
		
		if(model.animation["Avatar_Jump_1"]){
			aniState = model.animation["Avatar_Jump_1"];
			aniState.layer = 1;
			// Multiplies rather than sets, so each call compounds: with modifier 2, two calls give
			// four times the clip speed.
			aniState.speed *= jumpAnimationSpeedModifier;
			aniState.wrapMode = WrapMode.Once;
		}
		
		for(int i=1;i<8; i++){
			aniState = model.animation["Avatar_Damage_"+i];
			if(aniState){
				aniState.layer = 2;
				aniState.wrapMode = WrapMode.Once;
			}
		}
		
		//idle random anims
		for(int i=2;i<8; i++){
			aniState = model.animation["Avatar_Idle_"+i];
			if(aniState){
				aniState.wrapMode = WrapMode.Once;
			}
		}
		if(model.animation["Avatar_Scare_1"]){
			aniState = model.animation["Avatar_Scare_1"];
			aniState.wrapMode = WrapMode.Once;
			aniState.layer = 1;
		}
		
		ResetAnims();
	}
	
	
	public void Awake()
	{
		player = GetComponent<Agent>();
		// Harder PvE difficulty switches a Boss to low health earlier, at 35 percent instead of
		// 30.
		if(player is Boss && MainGame.Instance.PvEDifficulty > 1)
			lowHeathPrecent = 0.35f;
	}

	// Update is called once per frame
	public void Update () 
	{
		// Nothing runs for a dead or frozen player or before the model exists, so the death pose
		// stays.
		if(player.health>0 && model!=null && !freezed)
		{
			if(specAnimTime>0)
				specAnimTime -= Time.deltaTime;
			
			// Air time under the threshold still counts as grounded.
			if (player.pc.GetHangTime() < hangTimeUntilFallingAnimation) 
			{
				if (model.animation.IsPlaying(FallAnim)) 
					model.animation.Stop(FallAnim);
				WeaponBase currWp = player.wm.GetCurrentWeapon();
				// On the ground, walking comes first, then the charging clip while the weapon is
				// Ready, then idle.
				if (player.pc.IsMoving() && WalkAnim != null) {
					// A slow player walks at half speed, e.g. 2.5 becomes 1.25.
					if(player.MoveSlow)
						model.animation[WalkAnim].speed = walkAnimationSpeedModifier*0.5f;
					else
						model.animation[WalkAnim].speed = walkAnimationSpeedModifier;
					model.animation.CrossFade(WalkAnim);
					
				} else if (currWp != null && currWp.Ready && ChargingAnim != null) {
					model.animation.CrossFade(ChargingAnim);
					
				} else 
				{
					if(model.animation.IsPlaying(FallAnim))
						DidLand();
					
					// A random idle variant with time left is not cross-faded over.
					if(specAnimTime<=0 && currentIdleAnim != null)
						model.animation.CrossFade(currentIdleAnim);
					// This fixed 0.3 is separate from lowHeathPrecent, which can be 0.35.
					if(player.health>player.MaxHealth*0.3f && model.animation[IdleAnim2])
					{
						if(RandomTimer>0)
							RandomTimer -= Time.deltaTime;
						else{
							RandomTimer = UnityEngine.Random.Range(6f,10f);
							// The default name means a random variant from Avatar_Idle_2 to 7,
							// while a weapon's own IdleAnim2 plays as is. specAnimTime takes the
							// clip length so the idle waits for it to end.
							if(IdleAnim2=="Avatar_Idle_2"){
								int idleIndex = UnityEngine.Random.Range(2,8);
								if(model.animation["Avatar_Idle_"+idleIndex]){
									model.animation.CrossFade("Avatar_Idle_"+idleIndex);
									specAnimTime = model.animation["Avatar_Idle_"+idleIndex].length;
								}
							}else{
								model.animation.CrossFade(IdleAnim2);
								specAnimTime = model.animation[IdleAnim2].length;
							}
						}
					}
				}
				
			} else {
				// Once airborne past the threshold, the fall clip plays, or the idle plays if
				// there is no fall clip.
				if (FallAnim != null && model.animation[FallAnim]) {
					model.animation.CrossFade(FallAnim);
				} else if (currentIdleAnim != null) {
					model.animation.CrossFade(currentIdleAnim);
				}
			}
		}
	}
}
