/*
 * Shows a hover tooltip for the button it sits on. Start creates a copy of the shared tip icon as
 * a child and hides it. The input delegate shows the tip with m_Content at size m_Size on a
 * pointer move and hides it on move-off. m_ShowBelow places and flips the tip so it sits below the
 * button.
 */
using UnityEngine;

public class GUI_GuildTip : MonoBehaviour 
{

	[SerializeField]string m_Content;
	
	[SerializeField]float m_Size = 1;
	
	[SerializeField]float m_WaitTime;
	
	[SerializeField]bool m_ShowBelow;
	
	UIButton m_Button;
	
	UIButton m_TipIcon;
	
	bool inActive;
	
	// Use this for initialization
	void Start ()
	{
		m_Button = gameObject.GetComponent<UIButton>();
		m_Button.AddInputDelegate(ButtonHoverDelegate);
		m_TipIcon = ((GameObject)GameObject.Instantiate(IconManager.Instance.TipIcon.gameObject)).GetComponent<UIButton>();
		m_TipIcon.transform.parent = transform;
		HideTip();
	}
	
	void ButtonHoverDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			// inActive makes ShowTip run once per hover, until MOVE_OFF resets it.
			if (!inActive)
			{
				ShowTip();
				inActive = true;
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			HideTip();
			inActive = false;
		}
	}
	
	void ShowTip()
	{
		m_TipIcon.Text = m_Content;
        m_TipIcon.transform.GetChild(0).gameObject.GetComponent<SpriteText>().SetCharacterSize(m_Size);
		m_TipIcon.gameObject.SetActiveRecursively(true);
		if (m_ShowBelow)
		{
			// Negative x and y scale mirrors the tip to below-left. The text child is flipped
			// again, and the two flips cancel out so the text reads upright.
			m_TipIcon.transform.localScale = new Vector3(-1f,-1f,1);
			m_TipIcon.transform.localPosition = new Vector3(-0.2f,-0.5f,-2);
			m_TipIcon.transform.GetChild(0).localScale = new Vector3(-1f,-1f,1);	
		}
		else
		{
			m_TipIcon.transform.localPosition = new Vector3(0.2f, 0.5f, -2);
			m_TipIcon.transform.localScale = Vector3.one;
			m_TipIcon.transform.GetChild(0).localScale = Vector3.one;
		}
		m_TipIcon.Hide(false);
	}
	
	void HideTip()
	{	
		m_TipIcon.Hide(true);
	}
}
