/*
 * Displays one list row, filled from either a channel player or a friend record, and opens a
 * context menu for that character when clicked. m_CharaID also marks whether the row is occupied:
 * Set stores the record's id, and MakeEmpty sets it to -1, which makes clicks do nothing.
 */
using UnityEngine;


public class GUI_PlayerListItem : MonoBehaviour
{
	[SerializeField]
	private NGUILabel				m_LevelText;
	[SerializeField]
	private NGUILabel				m_NameText;
	[SerializeField]
	private NGUISprite				m_RankIcon;
	[SerializeField]
	private NGUISprite				m_UserTypeIcon;

	private XUIButton				m_Button;

	int 							m_CharaID = -1;

	/// <summary>
	/// Null until the first Set. ClickedDelegate reads Value only after the -1 check, which
	/// guarantees Set has run.
	/// </summary>
	private GUI_PlayerList.ArenaListState? m_CurrentState = null;

	public string PlayerName
	{
		get { return m_NameText.text;}
	}

	public int CharaID
	{
		get {return m_CharaID;}
	}

	private void Awake()
	{
		m_Button = gameObject.GetComponent<XUIButton>();
	}

	private void Start()
	{
		m_Button.AddClickDelegate(ClickedDelegate);
	}

	public void Set(SChannelPlayerInfo info, GUI_PlayerList.ArenaListState state)
	{
		m_Button.isEnabled = true;
		// rank is 1-based, so rank 1 uses element 0 of RankIconName.
		m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.rank - 1];
		m_RankIcon.enabled = true;
		m_LevelText.text = "Lv." + info.level;
		m_NameText.text = info.roleName;
		m_NameText.color = new Color(0.8784314f, 0.8784314f, 0.8784314f);
		m_CurrentState = state;

		m_UserTypeIcon.enabled = true;
		m_UserTypeIcon.spriteName = IconManager.Instance.GetUserTypeName(info.userType, info.clientType);
		m_UserTypeIcon.GetComponent<GUI_ToolTip>().m_ToolTipText = info.userType.GetString();

		m_CharaID = info.ID;
	}

	public void Set(SFriendInfo info, GUI_PlayerList.ArenaListState state)
	{
		m_Button.isEnabled = true;
		m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.rank - 1];
		m_RankIcon.enabled = true;
		// Friends show no user-type icon.
		if (m_UserTypeIcon != null ) { m_UserTypeIcon.enabled = false;}
		m_LevelText.text = "Lv." + info.level;
		m_NameText.text = info.nickname;
		// Online friends use the same light grey as channel players, and offline friends a darker
		// grey.
		if (info.onlineflag == true)
			m_NameText.color = new Color(0.8784314f, 0.8784314f, 0.8784314f);
		else
			m_NameText.color = new Color(0.47058824f, 0.47058824f, 0.47058824f);
		m_CurrentState = state;
		
		m_CharaID = info.characterID;
	}

	public void MakeEmpty()
	{
		m_LevelText.text = "";
		m_NameText.text = "";
		if (m_RankIcon!=null)
			m_RankIcon.enabled = false;
		if (m_UserTypeIcon!=null)
			m_UserTypeIcon.enabled = false;
		m_Button.isEnabled = false;
		m_CharaID = -1;
	}

	private void ClickedDelegate(GameObject obj)
	{
		if (m_CharaID == -1)
			return;

		// The menu opens offset from the row's position by 5 in x, 0.5 in y and -1 in z.
		GUI_ContextMenu.Show(this, new Vector3(this.transform.position.x+5, this.transform.position.y+0.5f, this.transform.position.z -1), m_CurrentState.Value);
	}
}
