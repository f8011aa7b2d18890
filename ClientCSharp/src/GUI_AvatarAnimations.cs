/*
 * Holds the avatar's animation clip lists, filled through serialized fields. The idle, event,
 * action, win and lose lists can also be replaced in code, while the cannon, skull and fly lists
 * are read-only here. The class has no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_AvatarAnimations : MonoBehaviour {

	
	/// <summary>
	/// The getters and setters pass the list reference itself, so edits made through a returned
	/// list change this component's list.
	/// </summary>
	public List<AnimationClip> IdleAnimations
	{
		get { return m_IdleAnimations; }
		set { m_IdleAnimations = value;	}
	}
	
	public List<AnimationClip> EventAnimations
	{
		get { return m_EventAnimations; }
		set { m_EventAnimations = value; }
	}
	
	public List<AnimationClip> ActionAnimations
	{
		get { return m_ActionAnimations; }
		set { m_ActionAnimations = value; }
	}
	
	public List<AnimationClip> WinAnimations
	{
		get { return m_WinAnimations; }
		set { m_WinAnimations = value; }
	}
	
	public List<AnimationClip> LoseAnimations
	{
		get { return m_LoseAnimations; }
		set { m_LoseAnimations = value; }
	}
	
	public List<AnimationClip> CannonIdleAnimations
	{
		get { return m_CannonIdleAnimations; }
	}
	
	public List<AnimationClip> CannonEventAnimations
	{
		get { return m_CannonEventAnimations; }
	}
	
	public List<AnimationClip> SkullIdleAnimations
	{
		get { return m_SkullIdleAnimations; }
	}

    public List<AnimationClip> FlyIdleAnimations
    {
        get { return m_FlyIdleAnimations; }
    }

    public List<AnimationClip> FlyCannonIdleAnimations
    {
        get { return m_FlyCannonIdleAnimations; }
    }

    public List<AnimationClip> FlySkullIdleAnimations
    {
        get { return m_FlySkullIdleAnimations; }
    }

	/// <summary>
	/// Unity stores and edits private fields marked [SerializeField], and serialization is the only
	/// way the read-only lists receive clips.
	/// </summary>
	[SerializeField]
	private List<AnimationClip> m_IdleAnimations;
	[SerializeField]
	private List<AnimationClip> m_EventAnimations;
	[SerializeField]
	private List<AnimationClip> m_ActionAnimations;
	[SerializeField]
	private List<AnimationClip> m_WinAnimations;
	[SerializeField]
	private List<AnimationClip> m_LoseAnimations;
	[SerializeField]
	private List<AnimationClip> m_CannonIdleAnimations;
	[SerializeField]
	private List<AnimationClip> m_CannonEventAnimations;
	[SerializeField]
	private List<AnimationClip> m_SkullIdleAnimations;
    [SerializeField]
    private List<AnimationClip> m_FlyIdleAnimations;
    [SerializeField]
    private List<AnimationClip> m_FlyCannonIdleAnimations;
    [SerializeField]
    private List<AnimationClip> m_FlySkullIdleAnimations;
}
