/*
 * One row in the friends list or the blacklist. Set fills the name, level and rank icon from an
 * SFriendInfo and remembers which list the entry came from. MakeEmpty blanks the row, disables its
 * button and clears both of those values. When m_ShowMenu is set, clicking a filled row opens a
 * context menu beside it for that list state.
 */
using UnityEngine;

public class GUI_FriendItem : MonoBehaviour 
{
	
	
	public SFriendInfo FriendInfo
	{
		get{return m_FriendInfo;}
		private set{m_FriendInfo = value;}
	}
	SFriendInfo m_FriendInfo;

		
	[SerializeField]NGUILabel m_NameText;
	
	[SerializeField]NGUILabel m_LevelText;
	
	[SerializeField]NGUISprite m_RankIcon;

	[SerializeField]bool m_ShowMenu;
	
	XUIButton m_Button;
	
	GUI_Friends.FriendState? m_State = null;
	
	void Awake()
	{
		m_Button = gameObject.GetComponent<XUIButton>();
		// The click handler is registered only here, so changing m_ShowMenu after Awake has no
		// effect.
		if (m_ShowMenu)
		{
			m_Button.AddClickDelegate(ClickedDelegate);
		}
	}
	
	public void Set(SFriendInfo info,GUI_Friends.FriendState state)
	{
		m_State = state;
		m_LevelText.text = "Lv. " + info.level;
		
		if (m_RankIcon)
		{
			m_RankIcon.enabled = true;
			// Rank is 1-based, so rank 1 selects element 0.
			m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.rank -1];
		}
		
		m_NameText.text = info.nickname;
		
		m_Button.isEnabled = true;
		// Set and MakeEmpty both uncheck the row, so a selection does not carry over when the row
		// is refilled.
		gameObject.GetComponent<NGUICheckbox>().isChecked = false;
		m_FriendInfo = info;
	}
	
	public void MakeEmpty()
	{
		m_LevelText.text = string.Empty;
		m_NameText.text = string.Empty;
		
		gameObject.GetComponent<NGUICheckbox>().isChecked = false;
		if (m_RankIcon)
		{
			m_RankIcon.enabled = false;
		}
		
		m_Button.isEnabled = false;
		m_State = null;
		m_FriendInfo = null;
	}
	
	void ClickedDelegate(GameObject obj)
	{
		// An empty name marks a row cleared by MakeEmpty. Returning here keeps m_State.Value from
		// being read while m_State is null.
		if (string.IsNullOrEmpty(m_NameText.text))
			return;
		
		POINTER_INFO ptr = default(POINTER_INFO);
		bool result = UIManager.instance.GetPointer(gameObject.GetComponent<UIRadioBtn>(), ref ptr);
		if ( result)
		{
			// The menu is placed 6 units right, 0.45 up and 1 lower on z from the row's position.
			GUI_ContextMenu.Show(this, new Vector3(gameObject.transform.position.x + 6f,
				gameObject.transform.position.y + 0.45f,
				gameObject.transform.position.z - 1),m_State.Value);
		}
	}
}
