/*
 * Shows a server-paged list of all clans. Each page request asks for a window of m_Items.Count
 * entries, and the result event replaces m_Infos, recomputes the page counters and refills the
 * item widgets. The first item of each filled page is selected, which fills the detail labels and
 * records m_SelectID for the join button. Handlers are registered in Start and removed in
 * OnDestroy, or by a handler that finds its object destroyed. Applying may return a code that asks
 * the player to confirm, after which the request is resent with its flag set to true.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ClanList : MonoBehaviour {
	[SerializeField]
	private List<GUI_ClanListItem> m_Items;
	
	[SerializeField]
	private UIButton m_NextPageButton;
	[SerializeField]
	private UIButton m_PrevPageButton;
	[SerializeField]
	private SpriteText m_PageText;
	
	[SerializeField]
	private XUIButton m_ClanBoardButton;
	[SerializeField]
	private XUIButton m_MyClanButton;
	[SerializeField]
	private XUIButton m_BackButton;
	
	[SerializeField]
	private NGUILabel m_ClanNameText;
	[SerializeField]
	private NGUILabel m_ClanTimeText;
	[SerializeField]
	private NGUILabel m_ClanOwnerText;
	[SerializeField]
	private NGUILabel m_ClanIntroText;
	[SerializeField]
	private GUI_ClanIcon m_ClanIcon;
	[SerializeField]
	private XUIButton m_JoinButton;
	
	List<SGuildInfo> m_Infos = new List<SGuildInfo>();
	
	UIPanel			m_Panel;
	
	int m_CurrentPage = 1;
	int m_AllPage = 1;
	
	/// <summary>
	/// Guild id of the selected clan, or -1 when nothing is selected; reset each time the panel
	/// opens.
	/// </summary>
	int m_SelectID = -1;
	
	void Start () {
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_Panel.GetTransition(0).AddTransitionEndDelegate(On_Start);
		
		m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
		m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
		
		m_ClanBoardButton.AddClickDelegate(ClanBoardDelegate);
		m_MyClanButton.AddClickDelegate(MyClanDelegate);
		
		m_JoinButton.AddClickDelegate(JoinDelegate);
		m_BackButton.AddClickDelegate(BackDelegate);
		
		RegCallbacks();
	}
	
	void OnDestroy()
	{
		CancelCallbacks();
	}

	void RegCallbacks()
	{
		MenuObject.Instance.onGetAllGuildInfoResult += On_GetAllGuildInfoResult;
		MenuObject.Instance.onApplyGuildResult += On_ApplyGuildResult;
	}

	void CancelCallbacks()
	{
		MenuObject.Instance.onGetAllGuildInfoResult -= On_GetAllGuildInfoResult;
		MenuObject.Instance.onApplyGuildResult -= On_ApplyGuildResult;
	}

	public void On_GetAllGuildInfoResult( int allcount,int startpos,vectorGuildInfos guildinfos)
	{
		if(!this)
		{
			CancelCallbacks();
			return;
		}
		
		m_Infos.Clear();
		foreach( SGuildInfo temp in guildinfos)
		{
			m_Infos.Add(temp);
		}
		
		// Page count rounds up and the current page comes from the reply's start offset: 25 clans
		// over 10 slots gives 24/10+1 = 3 pages, and startpos 20 gives page 3. With no clans,
		// -1/10 truncates to 0, giving one page.
		m_AllPage = (allcount-1)/m_Items.Count+1;
		m_CurrentPage = startpos/m_Items.Count+1;
		
		FillPage();
	}
	
	public void On_ApplyGuildResult(EServerErrorType result)
	{
		if(!this)
		{
			CancelCallbacks();
			return;
		}
		
		// Code 0 shows the success text, 198 shows a confirmation whose OK resends the application
		// with true, and any other code shows its localized error.
		if(result.Get() == 0)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Success_GuildApply"), null);
		}
		else if(result.Get() == 198)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get(result.GetString()), new PopUpEndEvent(ApplyPopupDelegate));
		}
		else
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
		}
	}
	
	public void SelectItem(SGuildInfo info)
	{
		m_ClanNameText.text = info.guildName;
		// createtime counts seconds from the Unix epoch and is shown as day/month/year.
		m_ClanTimeText.text = string.Format(Localization.instance.Get("Clan_CreateOn"),
				new System.DateTime(1970,1,1,0,0,0,0).AddSeconds(info.createtime).ToString("dd/MM/yyyy"));
		m_ClanIntroText.text = string.Format(Localization.instance.Get("Clan_Intro"),info.introduction);
		m_ClanOwnerText.text = string.Format(Localization.instance.Get("Clan_Owner"),info.headerNickname);
		m_ClanIcon.Value = info.guildBadge;
		
		m_SelectID = info.guildID;
	}
	
	void On_Start(EZTransition trans)
	{
		foreach(GUI_ClanListItem item in m_Items)
		{
			item.MakeEmpty();
		}
		
		// Requests the first window at offset 0; items are filled only when the result event
		// arrives.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetAllGuildInfo(0,m_Items.Count));
		
		m_CurrentPage = 1;
		m_SelectID = -1;
	}
	
	void FillPage()
	{				
		for(int i=0;i<m_Items.Count;i++)
		{
			// Each item's number is its 1-based position across all pages, not within the page.
			int index = m_Items.Count*(m_CurrentPage-1)+i;
			
			if(i < m_Infos.Count)
			{	
				m_Items[i].Set(m_Infos[i],index+1);
				if(i == 0)
				{
					m_Items[0].SetSelect();
				}
			}
			else
			{
				m_Items[i].MakeEmpty();
			}
		}
		m_PageText.Text = m_CurrentPage+"/"+m_AllPage;
		
		if(m_Infos.Count > 0)
		{
			SelectItem(m_Items[0].GuildInfo);
		}
	}
	
	/// <summary>
	/// Paging only moves the counter and requests the new window, wrapping at either end; the reply
	/// sets the page again from its start offset.
	/// </summary>
	void NextPageDelegate(IUIObject obj)
	{
		if(m_CurrentPage < m_AllPage)
			m_CurrentPage++;
		else
			m_CurrentPage = 1;
		
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetAllGuildInfo((m_CurrentPage-1)*m_Items.Count,m_Items.Count));
	}
	
	void PrevPageDelegate(IUIObject obj)
	{
		
		if(m_CurrentPage > 1)
			m_CurrentPage--;
		else
			m_CurrentPage = m_AllPage;

		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetAllGuildInfo((m_CurrentPage-1)*m_Items.Count,m_Items.Count));
	}
	
	void MyClanDelegate(GameObject go)
	{
		if(PlayerInfomation.Instance.GuildID > 0)
		{
			PanelManagerCtrl.Replace("Clan_Panel");
		}
		else
		{
			PanelManagerCtrl.Replace("ClanEmpty_Panel");
		}
	}
	
	void ClanBoardDelegate(GameObject go)
	{
		PanelManagerCtrl.Replace("ClanBoard_Panel");
	}
	
	void JoinDelegate(GameObject go)
	{
		// Does nothing until a clan has been selected.
		if(m_SelectID != -1)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ApplyGuild(m_SelectID,false));
		}
	}
	
	void BackDelegate(GameObject go)
	{
		PanelManagerCtrl.MoveBack();
	}
	
	void ApplyPopupDelegate(PopupEndResult res)
	{	
		// Stops if the list was destroyed while the popup was open.
		if(this == null)
			return;
		
		if(res == PopupEndResult.OK)
		{	
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ApplyGuild(m_SelectID,true));
		}
	}
}
