// Stand-in for the EZGUI UI kit (Above and Beyond Software): panels and their transitions -
// EZTransition, UIPanelBase, UIPanel, UIInteractivePanel, UIPanelManager (its enums) and the
// kit's animation driver EZAnimator. Nothing animates: a transition lasts one frame. BringIn
// makes the panel's GameObject active at once; a dismiss makes it inactive when it ends, unless the
// panel's deactivateAllOnDismiss is cleared (as a scene clears it for a panel it shows by other means). Each
// panel has the kit's four transitions (index = UIPanelManager.SHOW_MODE); their end delegates
// fire in the EZAnimator's LateUpdate of the frame after the transition started (so a panel
// instantiated and brought in during a frame has run Start first). Starting a transition ends
// the panel's running one at once.
using System.Collections.Generic;
using UnityEngine;

public class EZTransition
{
	public delegate void OnTransitionEndDelegate(EZTransition transition);

	OnTransitionEndDelegate m_OnEnd;
	internal UIPanelBase owner;
	internal UIPanelManager.SHOW_MODE mode;
	internal int startFrame;

	internal EZTransition(UIPanelBase panel, UIPanelManager.SHOW_MODE showMode)
	{
		owner = panel;
		mode = showMode;
	}

	// Called every time the transition ends, until the panel is gone.
	public void AddTransitionEndDelegate(OnTransitionEndDelegate del)
	{
		m_OnEnd += del;
	}

	internal void FireEnd()
	{
		if (m_OnEnd != null)
			m_OnEnd(this);
	}
}

public class UIPanelBase : MonoBehaviour
{
	[System.NonSerialized] EZTransition[] m_Transitions;
	[System.NonSerialized] EZTransition m_Running;
	public bool deactivateAllOnDismiss = true;

	EZTransition[] Transitions
	{
		get
		{
			// Built per instance (a clone must not share its prefab's transitions).
			if (m_Transitions == null || m_Transitions[0].owner != this)
			{
				m_Transitions = new EZTransition[4];
				for (int i = 0; i < 4; i++)
					m_Transitions[i] = new EZTransition(this, (UIPanelManager.SHOW_MODE)i);
				m_Running = null;
			}
			return m_Transitions;
		}
	}

	public EZTransition GetTransition(int index)
	{
		return Transitions[index];
	}

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		EZTransition t = Transitions[(int)mode];
		if (m_Running != null)
			EZAnimator.Finish(m_Running);
		if ((mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack) && !gameObject.active)
			gameObject.SetActiveRecursively(true);
		m_Running = t;
		EZAnimator.Run(t);
	}

	public void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	internal void EndTransition(EZTransition t)
	{
		if (m_Running == t)
			m_Running = null;
		if (deactivateAllOnDismiss && (t.mode == UIPanelManager.SHOW_MODE.DismissForward || t.mode == UIPanelManager.SHOW_MODE.DismissBack))
			gameObject.SetActiveRecursively(false);
		t.FireEnd();
	}
}

public class UIPanel : UIPanelBase
{
}

public class UIInteractivePanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, MENU_DIRECTION_RIGHT }
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }
}

// Runs the panels' transitions: ends each one in the LateUpdate of a later frame than it started.
internal class EZAnimator : MonoBehaviour
{
	static EZAnimator s_Instance;
	readonly List<EZTransition> m_Running = new List<EZTransition>();

	internal static void Run(EZTransition t)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("EZAnimator");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<EZAnimator>();
		}
		t.startFrame = Time.frameCount;
		s_Instance.m_Running.Remove(t);
		s_Instance.m_Running.Add(t);
	}

	internal static void Finish(EZTransition t)
	{
		if (s_Instance != null && s_Instance.m_Running.Remove(t) && t.owner != null)
			t.owner.EndTransition(t);
	}

	void LateUpdate()
	{
		List<EZTransition> due = m_Running.FindAll(t => t.startFrame < Time.frameCount);
		foreach (EZTransition t in due)
			Finish(t);
	}
}
