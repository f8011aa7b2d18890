/*
 * Runs the lobby of a joined tournament: a countdown to the next start, the reward icons, and
 * either the open team list or the player's own team, with chat alongside. Panel transitions drive
 * setup. Transition 0 ends in On_Start, which loads PlayerInfomation.TournamentInfo through Set,
 * and transition 1 ends in On_Back, which rebuilds the views on return. Transitions 2 and 3 hide
 * chat. MenuObject events then swap between the team list and team panels, refill member slots
 * from PlayerInfomation and restart the countdown for each round, while Update redraws that
 * countdown every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUI_TournamentLobby : MonoBehaviour {

	const string startText = "start in:";
	const string startRoundText = "Round {0}\nstart in:";

	[SerializeField] protected NGUILabel m_TitleText;
	[SerializeField] protected NGUILabel m_CountdownText;
	[SerializeField] protected NGUILabel m_CountTitleText;
	[SerializeField] protected NGUITextListScroll m_DescText;
	[SerializeField] protected NGUILabel m_StateText;
	[SerializeField] protected NGUILabel m_WaitText;

	[SerializeField] protected GUI_DraggableItem m_Reward1;
	[SerializeField] protected GUI_DraggableItem m_Reward2;
	[SerializeField] protected Transform m_Reward2Group;

	[SerializeField] protected UIPanel m_TeamListPanel, m_MyTeamPanel, m_ChatPanel;
	
	[SerializeField] protected XUIButton m_CreateTeamBtn;
	[SerializeField] protected UIPanel m_CreateTeamPanel;
	
	[SerializeField] protected NGUILabel m_TeamNameText;
	[SerializeField] protected List<GUI_RoomPlayerItem> m_PlayerItem;
	[SerializeField] protected XUIButton m_LeaveTeamBtn;
	[SerializeField] protected NGUICheckbox m_KickButton;

	[SerializeField] protected XUIButton m_MyBagButton;

	[SerializeField] XUIButton m_BackBtn;

	UIPanel m_Panel;

	[SerializeField] protected GUI_TournamentTeamList m_TeamList;

	DateTime m_StartTime;
	GUI_Chat m_Chat;

	/// <summary>
	/// Set to true when a round is being prepared; while it is true, team-count updates no longer
	/// recompute the rewards.
	/// </summary>
	bool TourmentStart = false;

	public SActivityInfo TournamentInfo{ get; private set;}
	public ETournamentResultType TournamentResult { get; set; }
	public int Score { get; set; }

	GUI_Chat getChat{
		get{
			return PanelManagerCtrl.GetDialogComponent<GUI_Chat>("Chat_Dlg");
		}
	}
	
	void Awake() {
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_Panel.GetTransition(0).AddTransitionEndDelegate(On_Start);
		m_Panel.GetTransition(1).AddTransitionEndDelegate(On_Back);
		m_Panel.GetTransition(2).AddTransitionEndDelegate(On_Exit);
		m_Panel.GetTransition(3).AddTransitionEndDelegate(On_Exit);
	}

	void Start () {
		
		m_BackBtn.AddClickDelegate(BackDelegate);
		
		m_CreateTeamBtn.AddClickDelegate( CreateTeamDelegate );
		m_LeaveTeamBtn.AddClickDelegate( LeaveTeamDelegate );
		foreach( GUI_RoomPlayerItem item in m_PlayerItem ){
			item.AddClickDelegate( KickDelegate );
		}

		m_MyBagButton.AddClickDelegate(MyBagDelegate);

		MenuObject.Instance.onTeamListResult += On_TeamListResult;
		MenuObject.Instance.onCreateTeamOK += On_CreateTeamOK;
		MenuObject.Instance.onLeaveTeamResult += On_LeaveTeamResult;
		MenuObject.Instance.onUpdateTeamPlayerInfo += On_UpdateTeamPlayerInfo;

		MenuObject.Instance.onTournamentRoundPrepare += On_TournamentRoundPrepare;
		MenuObject.Instance.onUpdateTournamentInfo += On_UpdateTournamentInfo;
		MenuObject.Instance.onJoinTeamOK += On_JoinTeamOK;
	}

	void OnDestroy(){
		MenuObject.Instance.onTeamListResult -= On_TeamListResult;
		MenuObject.Instance.onCreateTeamOK -= On_CreateTeamOK;
		MenuObject.Instance.onLeaveTeamResult -= On_LeaveTeamResult;
		MenuObject.Instance.onUpdateTeamPlayerInfo -= On_UpdateTeamPlayerInfo;
		
		MenuObject.Instance.onTournamentRoundPrepare -= On_TournamentRoundPrepare;
		MenuObject.Instance.onUpdateTournamentInfo -= On_UpdateTournamentInfo;
		MenuObject.Instance.onJoinTeamOK -= On_JoinTeamOK;
	}

	void Update () {	
		if(TournamentInfo != null){
			// m_StartTime is held in UTC terms to match SyncTime.UtcNow. Minutes do not wrap at
			// 60; e.g. 125 seconds left shows "02:05" and 3725 seconds shows "62:05". Once the
			// time passes, the countdown labels are cleared and the wait text appears.
			TimeSpan timeLeft = m_StartTime - SyncTime.UtcNow;
			if(timeLeft.TotalSeconds > 0){
				m_CountdownText.text = ((int)timeLeft.TotalMinutes).ToString("D2") + ":" + timeLeft.Seconds.ToString("D2");
				m_WaitText.enabled = false;
			} else {
				m_CountdownText.text = string.Empty;
				m_CountTitleText.text = string.Empty;
				m_WaitText.enabled = true;
			}
		}
	}

	/// <summary>
	/// Shows the team list and asks the server for it, and the answer arrives through
	/// On_TeamListResult. On_Back also calls this when the player has no team.
	/// </summary>
	public void On_JoinTournamentOK(){
		TourmentStart = false;
		m_TeamListPanel.BringIn();
		m_MyTeamPanel.Dismiss();
		
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetTeamList());
		MenuObject.Instance.On_ChatRefreshChannels();
	}

	public void On_TeamListResult(vectorTeamInfos teamrInfoVec){
		if (!this){
			MenuObject.Instance.onTeamListResult -= On_TeamListResult;
			return;
		}
		m_TeamListPanel.GetComponent<GUI_TournamentTeamList>().On_TeamListResult(teamrInfoVec);
	}
	
	public void On_CreateTeamOK(STeamSettingInfo teamSetting, SRoomPlayerInfo playerinfo){
		if (!this){
			MenuObject.Instance.onCreateTeamOK -= On_CreateTeamOK;
			return;
		}
		GUI_PopUpManager.Instance.HideWaitPopup();
		m_CreateTeamPanel.Dismiss();
		m_TeamListPanel.Dismiss();
		
		m_MyTeamPanel.BringIn();
		
		// Every slot is cleared before filling, so no member of an earlier team lingers; a new
		// team holds only its creator in slot 0.
		foreach( GUI_RoomPlayerItem item in m_PlayerItem ){
			item.MakeEmpty(1);
		}

        m_PlayerItem[0].Set(playerinfo, 1);

        m_TeamNameText.text = Localization.instance.Get("Tour_TeamName") + PlayerInfomation.Instance.RoomTeamName;
		m_LeaveTeamBtn.isEnabled = true;
		TourmentStart = false;
		MenuObject.Instance.On_ChatRefreshChannels();
	}
	
	public void On_LeaveTeamResult(){
		if (!this){
			MenuObject.Instance.onLeaveTeamResult -= On_LeaveTeamResult;
			return;
		}

		m_MyTeamPanel.Dismiss();
		m_TeamListPanel.BringIn();

		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetTeamList());
		TourmentStart = false;
		MenuObject.Instance.On_ChatRefreshChannels();
	}
	
	public void On_JoinTeamOK(vectorRoomPlayerInfo teamPlayerInfoVec, STeamInfo teamInfo){
		if (!this){
			MenuObject.Instance.onJoinTeamOK -= On_JoinTeamOK;
			return;
		}
		GUI_PopUpManager.Instance.HideWaitPopup();
		m_TeamListPanel.Dismiss();
		m_MyTeamPanel.BringIn();
		
		foreach( GUI_RoomPlayerItem item in m_PlayerItem ){
			item.MakeEmpty(1);
		}
		
		// Slots are filled from the cached team positions in PlayerInfomation rather than from the
		// arguments, which lets On_Back call this with nulls to rebuild the team view.
		List<SRoomPlayerInfo> itemList = new List<SRoomPlayerInfo>(PlayerInfomation.Instance.PlayerTeamPositionInfoList.Values);
		for(int i = 0 ; i < itemList.Count ; i ++){
			m_PlayerItem[i].Set(itemList[i], 1);
		}

		m_TeamNameText.text = Localization.instance.Get("Tour_TeamName") + PlayerInfomation.Instance.RoomTeamName;
		m_LeaveTeamBtn.isEnabled = true;
		TourmentStart = false;
		MenuObject.Instance.On_ChatRefreshChannels();
	}
	
	public void On_UpdateTeamPlayerInfo(SRoomPlayerInfo teamPlayerInfo){
		
		if (!this){
			MenuObject.Instance.onUpdateTeamPlayerInfo -= On_UpdateTeamPlayerInfo;
			return;
		}

		foreach( GUI_RoomPlayerItem item in m_PlayerItem ){
			item.MakeEmpty(1);
		} 
		 
		// Any member change rebuilds the whole slot list from the cache instead of patching one
		// slot.
		List<SRoomPlayerInfo> infoList = new List<SRoomPlayerInfo>(PlayerInfomation.Instance.PlayerTeamPositionInfoList.Values);
		for(int i = 0 ; i < infoList.Count ; i ++){
			m_PlayerItem[i].Set(infoList[i], 1);
		}
	}
	
	public void On_TournamentRoundPrepare(int roundNum, int time){
		if (!this){
			MenuObject.Instance.onTournamentRoundPrepare -= On_TournamentRoundPrepare;
			return;
        }

        // Leaving is locked once a round is being prepared. time is in milliseconds from now; e.g.
        // 90000 restarts the countdown at 01:30.
        m_LeaveTeamBtn.isEnabled = false;
		TourmentStart = true;
		m_CountTitleText.text = string.Format(startRoundText, roundNum);
		m_StartTime = SyncTime.UtcNow.AddMilliseconds( time );
	}

	/// <summary>
	/// Picks the reward vectors by the team count: above 8 teams uses R1R4/R2R4, above 4 uses
	/// R1R3/R2R3, and otherwise R1R2/R2R2, so 6 teams gives R1R3. Quick matches always use R1R2 and
	/// hide the second reward by scaling its group to zero. Only the first item of each chosen
	/// vector is shown.
	/// </summary>
	public void SetReward(){
		
		vectorItemInfos itemList = TournamentInfo.R1R2;
		vectorItemInfos itemListLevel = TournamentInfo.R2R2;
		
		int teamNum = PlayerInfomation.Instance.TournamentTeamNumMax;
			
		if( TournamentInfo.mode.Get() != SActivityInfo.ETournamentMode.TOURNAMENT_QUICK_MATCH ){
			if (teamNum > 8) {
				itemList = TournamentInfo.R1R4;
				itemListLevel = TournamentInfo.R2R4;
			} else if (teamNum > 4) {
				itemList = TournamentInfo.R1R3;
				itemListLevel = TournamentInfo.R2R3;
			}
		}
		
		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[((SItemInfo)itemList[0]).ID].BundleName, m_Reward1.transform.GetChild(0).gameObject));

		if( TournamentInfo.mode.Get() == SActivityInfo.ETournamentMode.TOURNAMENT_QUICK_MATCH ){
			m_Reward2Group.localScale = Vector3.zero;
		} else {
			m_Reward2Group.localScale = Vector3.one;
			StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[((SItemInfo)itemListLevel[0]).ID].BundleName, m_Reward2.transform.GetChild(0).gameObject));
		}
	}

	public void On_UpdateTournamentInfo(int teamNum, int roomNum){
		if (!this){
			MenuObject.Instance.onUpdateTournamentInfo -= On_UpdateTournamentInfo;
			return;
		}

        // The label takes its counts from PlayerInfomation. Rewards are refreshed only while
        // TourmentStart is false, and never for quick matches.
        m_StateText.text = string.Format(Localization.instance.Get("Tour_TeamNum"), PlayerInfomation.Instance.TournamentTeamNum, PlayerInfomation.Instance.TournamentRoomNum);
        if (!TourmentStart && TournamentInfo != null && TournamentInfo.mode.Get() != SActivityInfo.ETournamentMode.TOURNAMENT_QUICK_MATCH){
			SetReward();
		}
	}
	
	/// <summary>
	/// TournamentInfo is assigned first because SetReward, called below, reads it.
	/// </summary>
	public void Set(SActivityInfo info){
		
		TournamentInfo = info;
		m_TitleText.text = info.title;
		
		m_DescText.Clear();
		// The level line appears only when both bounds are positive.
		if(info.minLevel > 0 && info.maxLevel > 0){
			m_DescText.Add(string.Format("Lv. {0} ~ Lv. {1}", info.minLevel, info.maxLevel));
		}
		m_DescText.Add(info.description);
		m_DescText.verticalScrollBar.scrollValue = 1f;
		
		gameObject.SetActiveRecursively(true);
		
		SetReward();
		
		m_TeamList.SetMaxCount(info.maxUserNum);
		m_StateText.text = string.Empty;
		// A stored round of 0 or more shows the round text, while the -1 set on joining shows the
		// plain start text.
		if(PlayerInfomation.Instance.TournamentRound >= 0){
			m_CountTitleText.text = string.Format(startRoundText, PlayerInfomation.Instance.TournamentRound);
		} else {
			m_CountTitleText.text = startText;
		}
		// startTime is taken as seconds from the Unix epoch and kept in UTC to match the UtcNow
		// comparison in Update.
		m_StartTime = new DateTime (1970, 1, 1, 0,0,0,0).AddSeconds (TournamentInfo.startTime);
	}
	
	/// <summary>
	/// Runs when the entry transition ends: loads the stored tournament, clears InRoom, shows chat
	/// and closes the create-team panel.
	/// </summary>
	void On_Start(EZTransition trans){
		Set(PlayerInfomation.Instance.TournamentInfo);
		PlayerInfomation.Instance.InRoom = false;
		getChat.BringIn();
		m_CreateTeamPanel.Dismiss();
	}

	void On_Back(EZTransition trans){
		getChat.BringIn();
		// If the player is still in the tournament, this reloads it, refreshes the state label,
		// then shows the team view when cached team positions exist and the team list otherwise.
		// If not, the panel returns to the arena and shows a popup built from the leave reason and
		// the score gained.
		if (PlayerInfomation.Instance.InTournament){
			Set(PlayerInfomation.Instance.TournamentInfo);
			On_UpdateTournamentInfo(1, 1);
			if(PlayerInfomation.Instance.PlayerTeamPositionInfoList.Count > 0){
				On_JoinTeamOK(null, null);
			} else {
				On_JoinTournamentOK();
			}
		} else {
			PanelManagerCtrl.MoveBackTo("Arena_Panel");
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get(PlayerInfomation.Instance.TournamentLeaveReason.GetString()), PlayerInfomation.Instance.TournamentScoreGet), null);
		}
		
		SoundManager.Instance.PlayeMusic(SoundManager.Instance.MenuMusicBundleName, true);
	}
	
	void BackDelegate(GameObject go)
	{
		// The leave request is sent only after the player confirms, in LeaveConfirmDelegate.
		GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_TournamentLeave"), LeaveConfirmDelegate);

	}
	
	void On_Exit(EZTransition trans){
		getChat.DisMiss();
	}
	
	void CreateTeamDelegate( GameObject go ){
		m_CreateTeamPanel.BringIn();
	}
	
	void LeaveTeamDelegate( GameObject go ){
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveTeam());
		GUI_PopUpManager.Instance.ShowWaitPopup();
	}
	
	void KickDelegate( GameObject go ){
		int idx = go.GetComponent<IdLink>().Id2;
		// A kick needs the kick toggle checked and a slot whose Id2 is not -1. The toggle is
		// cleared after sending, so it must be checked again before each kick.
		if(m_KickButton.isChecked && idx != -1){
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.KickTeamMember(idx));
			m_KickButton.isChecked = false;
		}
	}

	void MyBagDelegate( GameObject go ){
		PanelManagerCtrl.BringIn( "PlayerHome_Panel" );
		PanelManagerCtrl.GetPanelComponent<GUI_Home>( "PlayerHome_Panel" ).CurrentOpt = GUI_Home.currentOption.eBag;
		
		// Marks the player busy while the bag is open, and hides chat.
		PlayerInfomation.Instance.IsBusy = true;

		getChat.DisMiss();
	}

	void LeaveConfirmDelegate(PopupEndResult res){
		// The popup answer can arrive after this lobby is destroyed, and then nothing is sent.
		if (this == null){
			return;
		}
		if (res == PopupEndResult.eYes){
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveTournament());
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}
}
