/*
 * Drives the clan home page, and the same script serves layouts with and without a clan: which
 * serialized buttons are assigned decides which handlers Awake wires. When m_DismissButton is
 * present, Start requests guild info and details from the server and fills the labels at once from
 * the cached PlayerInfomation.GuildInfo. It also subscribes On_GetGuildInfo to refresh them when a
 * reply arrives, and OnDestroy removes that subscription. Whether the local character heads the
 * clan decides the action button's wording and whether the board can be edited; the privilege
 * stored then picks DismissDelegate's confirmation. Three tab checkboxes switch between news, shop
 * and talent panels.
 */
using UnityEngine;

public class GUI_ClanHomePage : MonoBehaviour {
	[SerializeField]
	private XUIButton m_ClanBoardButton;
	[SerializeField]
	private XUIButton m_ClanListButton;
	[SerializeField]
	private XUIButton m_BackButton;
	
	[SerializeField]
	private XUIButton m_CreateButton;
	[SerializeField]
	private XUIButton m_JoinButton;
	
	[SerializeField]
	private XUIButton m_DismissButton;
	[SerializeField]
	private NGUILabel m_DismissText;
	
	[SerializeField]
	private NGUILabel 	m_ClanName;
	[SerializeField]
	private NGUILabel 	m_ClanNum;
	[SerializeField]
	private NGUILabel 	m_ClanPower;
	[SerializeField]
	private NGUILabel 	m_ClanRank;
	[SerializeField]
	private GUI_ClanIcon 	m_ClanIcon;
	[SerializeField]
	private NGUILabel 	m_ClanNews;
	
	[SerializeField]
	private NGUILabel	m_ClanScore;
	
	[SerializeField]
	private NGUICheckbox m_TabNewsBtn;
	[SerializeField]
	private NGUICheckbox m_TabShopBtn;
	[SerializeField]
	private NGUICheckbox m_TabTalentBtn;
	
	[SerializeField]
	private UIPanel m_TabNewsPanel;
	[SerializeField]
	private UIPanel m_TabShopPanel;
	[SerializeField]
	private UIPanel m_TabTalentPanel;
	
	[SerializeField]
	private UIPanel 	m_EditPanel;
	[SerializeField]
	private XUIButton 	m_EditSaveButton;
	[SerializeField]
	private XUIButton 	m_EditCancelButton;
	[SerializeField]
	private NGUIInput   m_ClanNewsInput;
	[SerializeField]
	private XUIButton	m_EditButton;
	
	UIPanel			m_Panel;
	
	void Awake () {
		m_ClanBoardButton.AddClickDelegate(ClanBoardDelegate);
		m_ClanListButton.AddClickDelegate(ClanListDelegate);
		m_BackButton.AddClickDelegate(BackDelegate);
		
		// m_JoinButton must be assigned whenever m_CreateButton is, and the edit controls whenever
		// m_DismissButton is; join opens the same clan list as m_ClanListButton.
		if(m_CreateButton != null)
		{		
			m_CreateButton.AddClickDelegate(CreateDelegate);
			m_JoinButton.AddClickDelegate(ClanListDelegate);
		}
		
		if(m_DismissButton != null)
		{		
			m_DismissButton.AddClickDelegate(DismissDelegate);
			
			m_EditButton.AddClickDelegate(EditBoardDelegate);
			m_EditSaveButton.AddClickDelegate(EditSaveDelegate);
			m_EditCancelButton.AddClickDelegate(EditCancelDelegate);
			
			m_ClanNewsInput.validator += ClanIntroValidator;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(m_DismissButton != null)
		{		
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.GetGuildInfo(PlayerInfomation.Instance.GuildID));
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.GetGuildDetailInfo(PlayerInfomation.Instance.GuildID));
			
			// Fills the page from cached info right away, while both requests are still pending.
			On_GetGuildInfo(PlayerInfomation.Instance.GuildInfo);

			// Opens the news tab directly, before the tab checkboxes are subscribed.
			ShowTabNewsDelegate(true);

			MenuObject.Instance.onGetGuildInfo += On_GetGuildInfo;
			m_TabNewsBtn.onStateChange += ShowTabNewsDelegate;
			m_TabShopBtn.onStateChange += ShowTabShopDelegate;
			m_TabTalentBtn.onStateChange += ShowTabTalentDelegate;
		}
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onGetGuildInfo -= On_GetGuildInfo;
	}
	
	public void On_GetGuildInfo(SGuildInfo info)
	{
		// Unity's overloaded bool is false for a destroyed component, so a late event unhooks
		// itself instead of writing to destroyed labels.
		if(!this)
		{
			MenuObject.Instance.onGetGuildInfo -= On_GetGuildInfo;
			return;
		}
		
		// Info for any other guild is ignored.
		if(info.guildID != PlayerInfomation.Instance.GuildID)
			return;
		
		m_ClanNews.text = info.guildBoard;
		m_ClanName.text = info.guildName;
		m_ClanNum.text = info.currentNum+"/"+info.maxNum;
		m_ClanPower.text = info.power.ToString();
		m_ClanRank.text = info.rank.ToString();
		m_ClanIcon.Value = info.guildBadge;
		
		// Only the clan head gets the dismiss wording, privilege 1 and an editable board; other
		// members get the quit wording, with the board input's collider and the edit button
		// disabled.
		if(info.headerID == PlayerInfomation.Instance.CharacterID)
		{
			m_DismissText.text = Localization.instance.Get("Clan_Dismiss");
			PlayerInfomation.Instance.GuildPrivilege = 1;
			m_ClanNewsInput.GetComponent<BoxCollider>().enabled = true;
			m_EditButton.isEnabled = true;
		}
		else
		{
			m_DismissText.text = Localization.instance.Get("Clan_Quit");
			m_ClanNewsInput.GetComponent<BoxCollider>().enabled = false;
			m_EditButton.isEnabled = false;
		}
	}
	
	void BackDelegate(GameObject go)
	{
		PanelManagerCtrl.MoveBack();
	}
	
	void ClanBoardDelegate(GameObject go)
	{
		PanelManagerCtrl.Replace("ClanBoard_Panel");
	}
	
	void ClanListDelegate(GameObject go)
	{
		PanelManagerCtrl.Replace("ClanList_Panel");
	}
	
	void CreateDelegate(GameObject go)
	{
		// Players below level 15 cannot open the creation dialog; this name matches the one
		// GUI_ClanCreate destroys when it closes.
		if(PlayerInfomation.Instance.Level < 15)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eGuildError_Create_LevelLimit"), null);
			return;
		}
		PanelManagerCtrl.ShowDialog("ClanCreate_Dlg");
	}
	
	void DismissDelegate(GameObject go)
	{
		// Privilege 1, set in On_GetGuildInfo for the head, selects the dismiss confirmation; any
		// other value asks to quit.
		if(PlayerInfomation.Instance.GuildPrivilege == 1)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_GuildDismiss"), new PopUpEndEvent(DismissPopupDelegate));
		}
		else
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_GuildQuit"), new PopUpEndEvent(QuitPopupDelegate));
		}
	}
	
	void DismissPopupDelegate(PopupEndResult res)
	{
		// The popup can close after this page is destroyed; Unity's destroyed-object comparison
		// stops the request then.
		if(this == null)
			return;
		
		// Only OK sends the request; any other result does nothing.
		if(res == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.DismissGuild());
		}
	}
	
	void QuitPopupDelegate(PopupEndResult res)
	{
		if(this == null)
			return;
		
		if(res == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.QuitGuild());
		}
	}
	
	void EditBoardDelegate(GameObject go)
	{
		m_EditPanel.BringIn();
		// Editing starts from the text currently shown on the board.
		m_ClanNewsInput.text = m_ClanNews.text;
		m_ClanNewsInput.selected = true;
	}
	
	void EditSaveDelegate(GameObject go)
	{
		// The label is updated locally right after sending, without waiting for a server reply.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeGuildBoard(m_ClanNewsInput.text));
		m_ClanNews.text = m_ClanNewsInput.text;
		m_EditPanel.Dismiss();
	}
	
	void EditCancelDelegate(GameObject go)
	{
		m_EditPanel.Dismiss();
	}
	
	/// <summary>
	/// Same rule as the creation dialog's intro: an apostrophe becomes char 0 and everything else
	/// passes.
	/// </summary>
	char ClanIntroValidator(string current, char ch)
	{
		if (ch == '\'')
			return '\0';
		return ch;
	}
	
	/// <summary>
	/// Runs for both checkbox states; only the box being checked hides the other two panels and
	/// brings in its own.
	/// </summary>
	void ShowTabNewsDelegate( bool value )
	{
		if (!value)
			return;
		
		m_TabShopPanel.Dismiss();
		m_TabTalentPanel.Dismiss();
		m_TabNewsPanel.BringIn();
	}
	 
	void ShowTabShopDelegate( bool value )
	{
		if (!value)
			return;
		
		m_TabTalentPanel.Dismiss();
		m_TabNewsPanel.Dismiss();
		m_TabShopPanel.BringIn();
	}
	
	void ShowTabTalentDelegate( bool value )
	{
		if (!value)
			return;
		
		m_TabShopPanel.Dismiss();
		m_TabNewsPanel.Dismiss();
		m_TabTalentPanel.BringIn();
	}
}
