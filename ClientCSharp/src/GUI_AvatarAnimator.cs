/*
 * Drives an avatar through the legacy Animation component. Init registers five clip lists on
 * separate layers and starts a random idle. Update then fires a random event clip every 5 to 10
 * seconds and restarts a random idle whenever nothing is playing. The win, lose and generic calls
 * stop those events, and the hand-prop weapon is hidden during events unless allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_AvatarAnimator : MonoBehaviour {

	private List<AnimationClip> m_IdleAnims;
	private List<AnimationClip> m_EventAnims;
	private List<AnimationClip> m_ActionAnims;
	private List<AnimationClip> m_WinAnims;
	private List<AnimationClip> m_LoseAnims;
	
	private bool m_Init = false;
	private bool m_ShowWeaponInEvent;
	private string m_CurrentAnimName;
	private float m_AnimationIntervalMin = 5.0f;
	private float m_AnimationIntervalMax = 10.0f;
	private float m_EventTimer;
	private bool m_CanDoEvents = true;
	
	// Update is called once per frame
	void Update ()
	{
		// Events run only after Init, and only until a Play method disables them.
		if (m_Init == true && m_CanDoEvents == true) 
		{
			m_EventTimer -= Time.deltaTime;
			if ( m_EventTimer <= 0)
			{
				if (!m_ShowWeaponInEvent) {
					HideWeapon();
				}
				// Integer Random.Range excludes its maximum, so the index stays in range; the list
				// needs at least one clip.
				AnimationClip clip = m_EventAnims[Random.Range(0, m_EventAnims.Count)];
				animation.CrossFade(clip.name);
				// Invoke finds ShowWeapon by name and calls it once the clip's length in seconds
				// has passed.
				Invoke("ShowWeapon", clip.length);
 
				ResetEventTimer();	
			}
		}
		
		if (animation.isPlaying == false)
		{
			animation.Play(m_IdleAnims[Random.Range(0, m_IdleAnims.Count)].name);
		}

	}
	
	private void OnDisable() 
	{
	}
	
	private void OnEnable()
	{
	}
	

	public void Init(
		List<AnimationClip> idleAnims, 
		List<AnimationClip> eventAnims, 
		List<AnimationClip> actionAnims,
		List<AnimationClip> winAnims, 
		List<AnimationClip> loseAnims, 
		bool showWeaponInEvent)
	{
		m_IdleAnims = idleAnims;
		foreach ( AnimationClip clip in m_IdleAnims )
		{
			clip.wrapMode = WrapMode.Loop;
			animation.AddClip(clip, clip.name);
		}
			
		m_EventAnims = eventAnims;
		foreach ( AnimationClip clip in m_EventAnims )
		{
			clip.wrapMode = WrapMode.Once;
			animation.AddClip(clip, clip.name);
			// Idle clips stay on layer 0, while event, action, win and lose clips use 3, 6, 9 and
			// 12; higher layers take priority, so an event plays over idle.
			animation[clip.name].layer = 3;
		}

		m_ActionAnims = actionAnims;
		foreach ( AnimationClip clip in m_ActionAnims )
		{
			clip.wrapMode = WrapMode.Once;
			animation.AddClip(clip, clip.name);
			animation[clip.name].layer = 6;
		}
		
		m_WinAnims = winAnims;
		foreach ( AnimationClip clip in m_WinAnims )
		{
			clip.wrapMode = WrapMode.Loop;
			animation.AddClip(clip, clip.name);
			animation[clip.name].layer = 9;
		}
		
		m_LoseAnims = loseAnims;
		foreach ( AnimationClip clip in m_LoseAnims )
		{
			clip.wrapMode = WrapMode.Loop;
			animation.AddClip(clip, clip.name);
			animation[clip.name].layer = 12;
		}
		
		animation.Play(m_IdleAnims[Random.Range(0, m_IdleAnims.Count)].name);
		
		m_Init = true;
		m_ShowWeaponInEvent = showWeaponInEvent;
		
		ResetEventTimer();
	}
	
	public void PlayGenericAnim(AnimationClip clip)
	{
		LogManager.Log_Debug("PlayGenericAnim: " + clip.name);

		// No method here sets m_CanDoEvents back to true, so random events stop for good.
		m_CanDoEvents = false;
		clip.wrapMode = WrapMode.Loop;
		animation.AddClip(clip, clip.name);
		animation.Play(clip.name);
	}
	
	public void PlayWinAnim()
	{
		m_CanDoEvents = false;
		LogManager.Log_Debug("PlayWinAnim " + this.gameObject.name);
		HideWeapon();
		animation.Play( m_WinAnims[Random.Range(0, m_WinAnims.Count)].name );
	}
	
	public void PlayLoseAnim()
	{
		m_CanDoEvents = false;
		LogManager.Log_Debug("PlayLoseAnim " + this.gameObject.name);
		HideWeapon();
		animation.Play( m_LoseAnims[Random.Range(0, m_LoseAnims.Count)].name );
	}
	
	private void ResetEventTimer()
	{
		// Float Random.Range includes both ends, so the next event fires 5 to 10 seconds later.
		m_EventTimer = Random.Range(m_AnimationIntervalMin, m_AnimationIntervalMax);
	}

	private void ShowWeapon(){
		// Renderers are toggled rather than objects disabled; this covers the bone and everything
		// parented below it, such as a weapon placed there by GUI_AvatarAccesories.
		Transform weaponTransform = transform.Find( "Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1" );
		foreach ( Renderer renderer in weaponTransform.GetComponentsInChildren<Renderer>() )
		{
			renderer.enabled = true;
		}
	}
	private void HideWeapon(){
		Transform weaponTransform = transform.Find( "Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 Prop1" );
		foreach ( Renderer renderer in weaponTransform.GetComponentsInChildren<Renderer>() )
		{
			renderer.enabled = false;
		}
	}
}
