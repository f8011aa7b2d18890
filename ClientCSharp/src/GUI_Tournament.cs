/*
 * Lists the tournaments the player's level allows, a page at a time, and shows the details of the
 * selected one with a join button. On_AckCurrentActivity filters and sorts the activity map into
 * m_CurrentActivity and recomputes the page count. FillPage then binds one page to the fixed rows
 * and selects the first row, and ShowDetail writes that row's info into the detail panel and
 * remembers it in m_ItemInfo. Joining sends the request for m_ItemInfo and seeds PlayerInfomation
 * with it, and the acknowledgement closes the dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUI_Tournament : MonoBehaviour{
	
	[SerializeField] protected UIButton m_CloseButton;
	[SerializeField] protected UIButton m_PrevPageButton, m_NextPageButton;
	[SerializeField] protected SpriteText m_PageText;

	[SerializeField] protected NGUILabel m_DetailTitleText;
	[SerializeField] protected NGUILabel m_DetailDescription;
	[SerializeField] protected NGUILabel m_DetailTimeText;
	[SerializeField] protected GUI_TournamentRewardItem[] m_DetailReward;
	
	[SerializeField] protected XUIButton m_JoinButton;
	[SerializeField] protected NGUILabel m_JoinText;

	[SerializeField]
	protected List<GUI_TournamentItem> m_Items;
		
	/// <summary>
	/// Both counters are 1-based, and m_AllPage is at least 1 once computed, even with no
	/// activities.
	/// </summary>
	protected int m_CurrentPage = 1, m_AllPage = 1;

	protected List<SActivityInfo> m_CurrentActivity = new List<SActivityInfo>();
	
	protected SActivityInfo m_ItemInfo;
	
	public int ItemCount{
		get{ return m_CurrentActivity.Count; }
	}
	
	// Use this for initialization
	void Start(){
		m_NextPageButton.AddValueChangedDelegate( NextPageDelegate );
		m_PrevPageButton.AddValueChangedDelegate( PrevPageDelegate );
		m_CloseButton.AddValueChangedDelegate( CloseDelegate );
		m_CurrentPage = 1;
		// Fills the list from the cached activities at once, then subscribes so that later server
		// updates refresh it.
		On_AckCurrentActivity(MenuObject.Instance.CurrentActivityInfos);
		MenuObject.Instance.onAckCurrentActivity += On_AckCurrentActivity;
		MenuObject.Instance.onJoinTournamentOK += On_JoinTournamentOK;
		foreach(GUI_TournamentItem item in m_Items){
			item.GetComponent<XUIButton>().AddClickDelegate( ClickDelegate );
		}
		m_JoinButton.AddClickDelegate( JoinDelegate );
	}

	void OnDestroy(){
		MenuObject.Instance.onAckCurrentActivity -= On_AckCurrentActivity;
		MenuObject.Instance.onJoinTournamentOK -= On_JoinTournamentOK;
	}
	
	public void On_AckCurrentActivity(mapActivityInfos mapActivityInfos){
		
		// A destroyed Unity object compares as false, so a callback that reaches a dead dialog
		// unsubscribes itself instead of touching its widgets.
		if (!this){
			MenuObject.Instance.onAckCurrentActivity -= On_AckCurrentActivity;
			return;
		}
		
		m_CurrentActivity.Clear();
		
		foreach(KeyValuePair<int, SActivityInfo> pair in mapActivityInfos){
			// A bound of 0 or less means no limit; e.g. minLevel 10 with maxLevel 0 hides the
			// activity from a level 9 player but shows it at level 50.
			if((pair.Value.minLevel > PlayerInfomation.Instance.Level && pair.Value.minLevel > 0)
				|| (pair.Value.maxLevel < PlayerInfomation.Instance.Level && pair.Value.maxLevel > 0)){
				continue;
			}
			m_CurrentActivity.Add(pair.Value);
		}

		m_CurrentActivity.Sort((a,b) => { return a.startTime.CompareTo(b.startTime); });
		// Ceiling division: 7 activities over 3 rows gives (6 / 3) + 1 = 3 pages, and an empty
		// list gives (-1 / 3) + 1 = 1 because integer division truncates toward zero. If a refresh
		// leaves the current page past the end, it falls back to page 1.
		m_AllPage =((m_CurrentActivity.Count - 1) / m_Items.Count) + 1;
		if(m_CurrentPage > m_AllPage){
			m_CurrentPage = 1;
		}
		FillPage ();
	}

	public void On_JoinTournamentOK(){
		if (!this){
			MenuObject.Instance.onJoinTournamentOK -= On_JoinTournamentOK;
			return;
		}
		
		PanelManagerCtrl.DestroyDialog( "Tournament_Dlg" );
	}

	public void ShowDetail(SActivityInfo info){
		m_ItemInfo = info;
		
		m_DetailTitleText.text = info.title;
		m_DetailDescription.text = info.description;
		
		// startTime is read as seconds from the Unix epoch and converted to local time so it can
		// be compared with SyncTime.Now.
		DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1).AddSeconds( info.startTime ));

		NGUITools.SetActive( m_JoinButton.gameObject, false );
		NGUITools.SetActive( m_JoinText.gameObject, false );
		
		if( info.mode.Get() != SActivityInfo.ETournamentMode.TOURNAMENT_NORMAL ){
            
			// The button appears only when the start lies between now and 15 minutes ahead; e.g.
			// 10 minutes ahead shows it, but 20 minutes ahead or an already passed start shows the
			// text.
			TimeSpan delta = localTime - SyncTime.Now;
			if (delta.TotalMinutes < 15 && delta.TotalSeconds > 0)
			{
				NGUITools.SetActive(m_JoinButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(m_JoinText.gameObject, true);
			}
			
			m_DetailReward[0].Set((SItemInfo)info.R1R2[0]);
			m_DetailReward[2].Disable();
			if( info.mode.Get() != SActivityInfo.ETournamentMode.TOURNAMENT_QUICK_MATCH ){
				m_DetailReward[1].Set((SItemInfo)info.R2R4[0]);
			} else {
				m_DetailReward[1].Disable();
			}
		} else {
			NGUITools.SetActive(m_JoinButton.gameObject, true);
			m_DetailReward[0].Set(info.reward1.gold);
			m_DetailReward[1].Set(info.reward2.gold);
			m_DetailReward[2].Set(info.reward3.gold);
		}
	}
	
	/// <summary>
	/// Resets the per-tournament state that the lobby reads; round -1 makes the lobby show the
	/// plain start text rather than a round number.
	/// </summary>
	public void SetupLobbyInfo(SActivityInfo info){
		PlayerInfomation.Instance.TournamentInfo = info;
		PlayerInfomation.Instance.TourmentStart = false;
		PlayerInfomation.Instance.TournamentTeamNum = 0;
		PlayerInfomation.Instance.TournamentTeamNumMax = 0;
		PlayerInfomation.Instance.TournamentRound = -1;
	}
	
	void FillPage(){
		for(int i = 0 ; i < m_Items.Count ; i++){
			// Row i of page p shows entry (p - 1) * rows + i; e.g. on page 2 with 3 rows, row 1
			// shows entry 4.
			int idx = ((m_CurrentPage - 1) * m_Items.Count) + i;
			if(idx < m_CurrentActivity.Count){
				m_Items[i].Set(m_CurrentActivity[idx]);	
				// Checking and showing the first row on each filled page keeps the detail panel
				// and m_ItemInfo in step with page changes.
				if(i == 0){
					m_Items[i].GetComponent<NGUICheckbox>().isChecked = true;
					ShowDetail( m_Items[i].GetComponent<GUI_TournamentItem>().ItemInfo );
				}
			} else {
				m_Items[i].MakeEmpty();
			}
		}
		
		m_PageText.Text = m_CurrentPage.ToString() + "/" + m_AllPage.ToString();
	}
	
	void NextPageDelegate( IUIObject obj ){
		if(m_CurrentPage < m_AllPage){
			m_CurrentPage++;
			FillPage();
		}
	}
	
	void PrevPageDelegate( IUIObject obj ){
		if(m_CurrentPage > 1){
			m_CurrentPage--;
			FillPage();
		}
	}
	
	void CloseDelegate( IUIObject obj ){
		PanelManagerCtrl.DestroyDialog( "Tournament_Dlg" );
	}
	
	void ClickDelegate( GameObject obj ){
		ShowDetail( obj.GetComponent<GUI_TournamentItem>().ItemInfo );
	}
	
	void JoinDelegate( GameObject obj ){
		if( m_ItemInfo != null ){
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.JoinTournament(m_ItemInfo.ID));
			SetupLobbyInfo(m_ItemInfo);
			
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}
}
