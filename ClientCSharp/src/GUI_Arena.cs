/*
 * Drives the arena lobby screen: it wires the buttons to dialogs and panels, shows the player's
 * model, level, experience, energy, clan badge and VIP state, and pages the server's room list
 * across a fixed array of room widgets. Start sends a room search right away and again every five
 * seconds. The room widgets redraw whenever PlayerInfomation raises onUpdateRoomList. Panel
 * transitions 0 and 1 bring in chat and refresh player details, and transitions 2 and 3 dismiss
 * chat. Every singleton event subscribed in Start is removed in OnDestroy, and each of those
 * handlers also unsubscribes itself if it fires after the component is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_Arena : MonoBehaviour
{
	[SerializeField]
	XUIButton m_OptionQuest;
	[SerializeField]
	UIButton m_OptionFullScreen;
	[SerializeField]
	UIButton m_OptionSettings;
	[SerializeField]
	XUIButton m_OptionBack;
	[SerializeField]
	UIButton m_RoomNextPageBtn;
	[SerializeField]
	UIButton m_RoomPrevPageBtn;
	[SerializeField]
	XUIButton m_QuickJoinBtn;
	[SerializeField]
	SpriteText m_RoomIDX ;
	[SerializeField]
	SpriteText m_RoomCount;
	[SerializeField]
	XUIButton m_QuickGame;
	[SerializeField]
	XUIButton m_CreateGame;
	[SerializeField]
	XUIButton m_TournamentInfo;
	[SerializeField]
	Transform m_ModelHolder;
	[SerializeField]
	NGUILabel m_NameText;
	[SerializeField]
	SpriteText m_LvlText;
    [SerializeField]
    NGUILabel m_PVPExpVal;
	[SerializeField]
	NGUILabel m_EXPVal;
	[SerializeField]
	NGUILabel m_EnergyText;
	[SerializeField]
	NGUILabel m_GuildNameText;
    [SerializeField]
    NGUISprite m_RankIcon;
	[SerializeField]
	GUI_ClanIcon m_ClanIcon;
	[SerializeField]
	NGUILabel m_EnergyCountDownText;
	[SerializeField]
	NGUISprite m_VIPIcon;
	[SerializeField]
	SpriteText m_TimeText;
	[SerializeField]
	List<GUI_HelpBox> m_HelpBox;
	
	//******leftbar
	[SerializeField]
	XUIButton m_GoHome;
	[SerializeField]
	XUIButton m_GoClan;
	[SerializeField]
	XUIButton m_GoShop;
	[SerializeField]
	XUIButton m_GoMarket;
	[SerializeField]
	XUIButton m_GoFurnace;
	[SerializeField]
	XUIButton m_GoRank;
	//***************
	
	[SerializeField]
	GUI_ArenaRoomItem[] m_RoomItemList;

	GUI_Chat m_Chat;
	bool isInited = false;
	/// <summary>
	/// Looks the chat dialog up through PanelManagerCtrl on every access instead of holding a
	/// reference, so it follows the dialog if it is destroyed and recreated.
	/// </summary>
	GUI_Chat getChat
	{
		get
		{
			return PanelManagerCtrl.GetDialogComponent<GUI_Chat>("Chat_Dlg");
		}
	}

	/// <summary>
	/// One-based index of the room page on screen; UpdateRoomList resets it to 1 when it passes the
	/// recomputed m_PageCount.
	/// </summary>
	int m_PageIdx = 1;
	int m_PageCount = 1;
	/// <summary>
	/// Transitions 0 and 1 get both the chat-showing handler and the details refresh, and 2 and 3
	/// only the chat-hiding one. The coroutine hides the wait popup one second after Awake.
	/// </summary>
	void Awake()
	{
		UIPanel panel = transform.GetComponent<UIPanel>();
		panel.GetTransition(0).AddTransitionEndDelegate(ShowChatDelegate);
		panel.GetTransition(1).AddTransitionEndDelegate(ShowChatDelegate);
		
		panel.GetTransition(0).AddTransitionEndDelegate(BecomeActive);
		panel.GetTransition(1).AddTransitionEndDelegate(BecomeActive);
		
		panel.GetTransition(2).AddTransitionEndDelegate(HideChatDelegate);
		panel.GetTransition(3).AddTransitionEndDelegate(HideChatDelegate);
		StartCoroutine(Delay());
	}
	/// <summary>
	/// Hides the wait popup after a fixed one-second delay, whether or not anything has finished
	/// loading.
	/// </summary>
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(1);
		GUI_PopUpManager.Instance.HideWaitPopup();
	}
	void Start ()
	{
		m_OptionQuest.AddClickDelegate(QuestDelegate);
		// The full-screen option is hidden instead of being given a handler.
		NGUITools.SetActive(m_OptionFullScreen.gameObject, false);
		m_OptionSettings.AddValueChangedDelegate(SettingsDelegate);
		m_OptionBack.AddClickDelegate(BackDelegate);
		
		m_RoomNextPageBtn.AddValueChangedDelegate(RoomNextPageDelegate);
		m_RoomPrevPageBtn.AddValueChangedDelegate(RoomPrevPageDelegate);
		m_QuickGame.AddClickDelegate(QuickGameDelegate);
		m_CreateGame.AddClickDelegate(CreateRoomDelegate);
		m_TournamentInfo.AddClickDelegate(ShowTournamentDelegate);
		
		//*******************leftbar
		m_GoHome.AddClickDelegate(PlayerHomeDelegate);
		m_GoClan.AddClickDelegate(ClanDelegate);
		m_GoShop.AddClickDelegate(ShopDelegate);
		m_GoMarket.AddClickDelegate(MarketDelegate);
		m_GoFurnace.AddClickDelegate(FurnaceDelegate);
		m_GoRank.AddClickDelegate(LeaderBoardDelegate);
		//******************
		
		LogManager.Log_Debug("OnArenaStartDelegate");
		// Asks the server for rooms and channel players, then fills the player panel from data
		// already held in PlayerInfomation.
		RefreshArena();
		Refresh();
		
		// InvokeRepeating finds the method by its name string, so renaming RefreshArena would
		// silently stop the five-second polling.
		InvokeRepeating("RefreshArena", 5, 5);
		
		PlayerInfomation.Instance.MainWeaponChanged += new MainWeaponchangedHandler(MainWeaponChanged);
		MenuObject.Instance.onGetCharDetailsInfoResult += On_GetCharDetailsInfoResult;
		MenuObject.Instance.onUpdateCharacterAttribute += On_UpdateCharacterAttribute;
        MenuObject.Instance.onGetGuildInfo += On_GetGuildInfo;
        MenuObject.Instance.onUpdateCharacterExp += On_UpdateExp;
        MenuObject.Instance.onUpdateCharEnergy += On_UpdateCharEnergy;

        // Draws whatever room list is already held before subscribing, so the widgets aren't blank
        // until the next server update.
        UpdateRoomList();
		PlayerInfomation.Instance.onUpdateRoomList += UpdateRoomList;
	}
	
	void OnDestroy()
	{
		PlayerInfomation.Instance.MainWeaponChanged -= new MainWeaponchangedHandler(MainWeaponChanged);
		MenuObject.Instance.onGetCharDetailsInfoResult -= On_GetCharDetailsInfoResult;
		MenuObject.Instance.onUpdateCharacterAttribute -= On_UpdateCharacterAttribute;
        MenuObject.Instance.onGetGuildInfo -= On_GetGuildInfo;
        MenuObject.Instance.onUpdateCharacterExp -= On_UpdateExp;
		PlayerInfomation.Instance.onUpdateRoomList -= UpdateRoomList;
        MenuObject.Instance.onUpdateCharEnergy -= On_UpdateCharEnergy;
    }
	
	/// <summary>
	/// Runs every frame. The clock label is only reassigned when the formatted minute changes. The
	/// energy countdown shows minutes and seconds and shows 00:00 once the update time has passed;
	/// for example, 90 seconds left gives "01:30".
	/// </summary>
	void Update()
	{
		string strTime = SyncTime.Now.ToString("HH:mm");
		if(strTime != m_TimeText.Text)
		{
			m_TimeText.Text = strTime;
		}
		
		System.TimeSpan timeSpan = SyncTime.GetLeftTime(PlayerInfomation.Instance.EnergyUpdateTime);
		if(timeSpan.TotalSeconds < 0)
		{
			strTime = "00:00";
		}
		else
		{
			strTime = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
		}
		
		m_EnergyCountDownText.text = strTime;
		
		// The VIP tooltip is rebuilt each frame from the time left; without VIP the icon is hidden
		// here, and Refresh shows it again once viplevel is above zero.
		if(PlayerInfomation.Instance.VipData.viplevel > 0)
		{
			timeSpan = SyncTime.GetLeftTime(PlayerInfomation.Instance.VipData.vaildtime);
			m_VIPIcon.GetComponent<GUI_ToolTip>().m_ToolTipText = string.Format("{0}D {1}H {2}MIN", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
		}
		else
		{
			NGUITools.SetActive(m_VIPIcon.gameObject, false);
		}
	}
	
	void Init(EZTransition trans)
	{
		Init();
	}
	void BecomeActive(EZTransition trans)
	{
		LogManager.Log_Debug("OnBecomeActive()");
		BecomeActive();
	}
	/// <summary>
	/// Only sets the flag; the guard makes any later calls return at once.
	/// </summary>
	void Init()
	{
		if(isInited == true) return;
		isInited = true;

	}
	/// <summary>
	/// Called at the end of the opening transitions to re-read model details and energy and to
	/// re-apply the unlock and tutorial state.
	/// </summary>
	void BecomeActive()
	{
		On_GetCharDetailsInfoResult();
        On_UpdateCharEnergy();
        RefreshUnlockBtn();
    }
	
	/// <summary>
	/// Rebuilds the player panel. The avatar name is indexed by CharacterType and the equipment by
	/// CharacterID, so both must already exist in PlayerInfomation. RankIconName is indexed by
	/// PvpRank - 1, so rank 1 uses element 0 and PvpRank must be at least 1.
	/// </summary>
	public void Refresh()
	{
		GUI_AvatarModelManager.Instance.LoadAvatarModel(
				GUI_AvatarModelManager.Instance.AvatarNames[PlayerInfomation.Instance.CharacterType],
				m_ModelHolder,
				false, 
				null,
				PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist);
		
		m_NameText.text = PlayerInfomation.Instance.NickName;
		m_LvlText.Text = "LV." + PlayerInfomation.Instance.Level;
		
		m_EXPVal.text = PlayerInfomation.Instance.CurrentExp + " / " + PlayerInfomation.Instance.NeededExp;
        m_PVPExpVal.text = PlayerInfomation.Instance.TotalPvpExp.ToString();
        if (m_RankIcon != null)
        {
            m_RankIcon.spriteName = IconManager.Instance.RankIconName[PlayerInfomation.Instance.PvpRank - 1];
            m_RankIcon.MakePixelPerfect();
        }
		// A GuildID of 0 means no clan and hides the badge. Otherwise the badge is only set once
		// GuildInfo has arrived. The name label is cleared in both branches.
		if (PlayerInfomation.Instance.GuildID == 0)
        {
            m_GuildNameText.text = string.Empty;
			m_ClanIcon.Hide();
		}
		else
		{
			m_GuildNameText.text = string.Empty;
            if (PlayerInfomation.Instance.GuildInfo != null)
            {
                m_ClanIcon.Set(PlayerInfomation.Instance.GuildInfo.guildBadge);
            }
		}

		if(PlayerInfomation.Instance.VipData.viplevel > 0)
		{
			NGUITools.SetActive(m_VIPIcon.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(m_VIPIcon.gameObject, false);
		}
	}
	/// <summary>
	/// Reads guild state from PlayerInfomation rather than from the argument, repeating the clan
	/// branch of Refresh.
	/// </summary>
	void On_GetGuildInfo(SGuildInfo info)
	{
        // Unity's overloaded bool conversion makes `!this` true once the component is destroyed,
        // so a late event unsubscribes this handler and returns before touching dead widgets.
        if (!this)
        {
			MenuObject.Instance.onGetGuildInfo -= On_GetGuildInfo;
			return;
        }

        if (PlayerInfomation.Instance.GuildID == 0)
        {
            m_GuildNameText.text = string.Empty;
			m_ClanIcon.Hide();
		}
		else
		{
			m_GuildNameText.text = string.Empty;
            if (PlayerInfomation.Instance.GuildInfo != null)
            {
                m_ClanIcon.Set(PlayerInfomation.Instance.GuildInfo.guildBadge);
            }
		}
	}
	void On_UpdateExp()
	{
        if (!this)
        {
            MenuObject.Instance.onUpdateCharacterExp -= On_UpdateExp;
            return;
        }
		m_EXPVal.text = PlayerInfomation.Instance.CurrentExp + "/" + PlayerInfomation.Instance.NeededExp;
	}
	 
	/// <summary>
	/// Resets chat to channel 1 and shows it, tells the server to turn lobby chat on, and starts
	/// the menu music.
	/// </summary>
	void ShowChatDelegate(EZTransition trans)
	{
		getChat.resetToChannel = 1;
		getChat.BringIn();
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.SetLobbyChat ( true ) );
		SoundManager.Instance.PlayeMusic( SoundManager.Instance.MenuMusicBundleName, true );
	}
	
	/// <summary>
	/// Undoes ShowChatDelegate's chat part by dismissing the dialog and turning lobby chat off on
	/// the server.
	/// </summary>
	void HideChatDelegate( EZTransition trans )
	{
		getChat.DisMiss();
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.SetLobbyChat ( false ) );
	}
	void MainWeaponChanged()
	{
        if(!this)
        {
			PlayerInfomation.Instance.MainWeaponChanged -= new MainWeaponchangedHandler(MainWeaponChanged);
			return;
        }
		Refresh();
	}
	
	/// <summary>
	/// Stops at the last page without wrapping; the previous-page handler likewise stops at page 1.
	/// </summary>
	void RoomNextPageDelegate( IUIObject obj )
	{
		if( m_PageIdx < m_PageCount )
		{
			m_PageIdx++;
			UpdateRoomList();
		}
	}
	void RoomPrevPageDelegate( IUIObject obj )
	{
		if( m_PageIdx > 1 )
		{
			m_PageIdx--;
			UpdateRoomList();
		}
	}
	/// <summary>
	/// Computes the page count by ceiling division with at least one page. With 6 widgets and 13
	/// rooms, (13 - 1) / 6 + 1 = 3. With 0 rooms, -1 / 6 truncates to 0, giving 1 page. endIdx is
	/// the number of rooms left from startIdx, capped at the widget count. On page 3 of that
	/// example, startIdx is 12 and endIdx is 1, so one widget is filled and five are emptied.
	/// </summary>
	void UpdateRoomList()
	{
        if (!this)
        {
			PlayerInfomation.Instance.onUpdateRoomList -= UpdateRoomList;
			return;
        }
        int max_size = m_RoomItemList.Length;
		m_PageCount = ( PlayerInfomation.Instance.RoomCount - 1 ) / max_size + 1;
		
		// If the list has shrunk below the current page, the view jumps to page 1, not to the last
		// page.
		if( m_PageIdx > m_PageCount )
			m_PageIdx = 1;
		
		int startIdx = ( m_PageIdx - 1 ) * max_size;
		int endIdx = PlayerInfomation.Instance.RoomCount - ( ( m_PageIdx - 1 ) * max_size );
		
		if( endIdx > max_size ) endIdx = max_size;
		
		for( int i = 0; i < endIdx; i++ )
		{
			string StrState = string.Empty;
			// Maps the numeric room state to a label; codes outside 0 to 5 show "UnKnownError".
			switch( PlayerInfomation.Instance.m_myRoomInfo[startIdx + i].roomChangeInfo.roomState.Get() )
			{
			case 0:
				StrState = "Idle";
				break;
			case 1:
				StrState = "WAITING";
				break;
			case 2:
				StrState = "Calling";
				break;
				
			case 3:
				StrState = "FIGHTING";
				break;
			
			case 4:
				StrState = "WaitContinue";
				break;
			
			case 5:
				StrState = "End Game";
				break;
			
			default:
				StrState = "UnKnownError";
				break;	
			}
			
			m_RoomItemList[i].Set(PlayerInfomation.Instance.m_myRoomInfo[startIdx + i], StrState);
		}
		// Empties the widgets past the last room so entries from a fuller page don't stay on
		// screen.
		for( int i = endIdx; i < max_size; i++ )
		{
			m_RoomItemList[i].MakeEmpty();
		}
		
		m_RoomIDX.Text = "" + m_PageIdx;
		m_RoomCount.Text = "/ " + m_PageCount;
	}
	
	void On_GetCharDetailsInfoResult()
    {
        if (!this)
        {
            MenuObject.Instance.onGetCharDetailsInfoResult -= On_GetCharDetailsInfoResult;
            return;
        }
		// Details may not have arrived yet; the model holder is only updated once they have.
		if( PlayerInfomation.Instance.CharDetailsInfo != null )
			m_ModelHolder.GetComponent<GUI_ModelHolder>().Set(PlayerInfomation.Instance.CharDetailsInfo);
	}
	void On_UpdateCharacterAttribute()
	{
        if (!this)
        {
            MenuObject.Instance.onUpdateCharacterAttribute -= On_UpdateCharacterAttribute;
            return;
        }
        Refresh();
        RefreshUnlockBtn();
    }

    void On_UpdateCharEnergy()
    {
        if (!this)
        {
            MenuObject.Instance.onUpdateCharEnergy -= On_UpdateCharEnergy;
            return;
        }
        m_EnergyText.text = string.Format("{0}/{1}", PlayerInfomation.Instance.Energy, PlayerInfomation.Instance.MaxEnergy);
    }

	/// <summary>
	/// Builds a search for showdown-type rooms in any mode and sends it with a fixed map name. The
	/// channel player list is requested on the same tick.
	/// </summary>
	void RefreshArena()
	{
		SRoomSearchCondition condition = new SRoomSearchCondition();
		EGameType gametype = new EGameType();
		gametype.Set( EGameType.TYPE_SHOWDOWN );
		EGameMode gamemode = new EGameMode();
		gamemode.Set( EGameMode.MODE_NONE );
		condition.gameType = gametype;
		condition.gameMode = gamemode;
		condition.mapName = "abc";
		
		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.GetRoomList( 0, condition ) );
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetChannelPlayerInfoList());
    }
	
	/// <summary>
	/// Builds a tutorial-mode room on map 0, paid in cash with default rules, and shows the wait
	/// popup while the create request is pending.
	/// </summary>
	void TrainingDelegate (GameObject obj)
	{
		EGameType gameType = new EGameType();
		EGameMode gameMode = new EGameMode();
		gameMode.Set( EGameMode.MODE_TUTORIAL );
		vectorInt mapIDs = new vectorInt();
		mapIDs.Add(0);
		SGameRules gameRule = new SGameRules();
		SRoomSettingInfo setting = new SRoomSettingInfo();

		setting.gameType = gameType;
		setting.gameMode = gameMode;
		setting.moneyType = new EMoneyType(EMoneyType.TYPE_CASH);
		setting.mapIDs = mapIDs;
		setting.gameRules = gameRule;

		CS_Main.Instance.g_commModule.SendMessage( ProtocolGame_SendRequest.CreateRoom ( setting ) );
		GUI_PopUpManager.Instance.ShowWaitPopup();
	}
	
	void QuestDelegate (GameObject obj)
	{
		PanelManagerCtrl.ShowDialog("DailyQuest_Dlg");
	}
	
	void FullScreenDelegate(IUIObject obj)
	{
		GameUI.FullScree = !GameUI.FullScree;
	}
	
	void SettingsDelegate (IUIObject obj)
	{
		PanelManagerCtrl.ShowDialog("OptionMenu_Dlg");
	}
	
	/// <summary>
	/// The character-select model is updated before moving back to that panel. The chat dialog is
	/// destroyed before the server is told the user left the world.
	/// </summary>
	void BackDelegate(GameObject obj)
	{
		LogManager.Log_Debug("User Leave World from ARENA");
		PanelManagerCtrl.GetPanelComponent<GUI_CharacterChoose>( "ChooseCharacter_Panel" ).UpdateCharacterSelectModel();
		PanelManagerCtrl.MoveBack();
		PanelManagerCtrl.DestroyDialog("Chat_Dlg");
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserLeaveWorld());
	}
	
	/// <summary>
	/// Quick match is only offered once a weapon is equipped; otherwise a missing-weapon popup is
	/// shown.
	/// </summary>
	void QuickGameDelegate(GameObject obj)
	{
		if(PlayerInfomation.Instance.HasWeaponsEquipped())
		{
			PanelManagerCtrl.ShowDialog("QuickGameSearch_Dlg");
		}
		else
		{
			GUI_PopUpManager.ShowMissingWeaponPopUp();
		}
	}
	
	void ShowTournamentDelegate(GameObject obj)
	{
		MenuObject.Instance.ShowTournament();
	}
	
	void CreateRoomDelegate(GameObject obj)
	{
		PanelManagerCtrl.ShowDialog("CreateRoom_Dlg");
		
		// The create-room tooltip appears only until that tutorial flag is set.
		if( PanelTutorial.Instance.GetTutorialCompleteFlag( (int)TutorialCompleteFlag.TUTORIAL_CREATE_ROOM ) == false )
		{
			PanelTutorial.Instance.ShowToolTip( 301, false );
		}
	}

	/// <summary>
	/// The home panel is brought in first and its component fetched afterwards, so the bag option
	/// is set on the live panel.
	/// </summary>
	void PlayerHomeDelegate(GameObject obj)
	{
		PanelManagerCtrl.BringIn("PlayerHome_Panel");
		
		PanelManagerCtrl.GetPanelComponent<GUI_Home>( "PlayerHome_Panel" ).CurrentOpt = GUI_Home.currentOption.eBag;
	}
	
	/// <summary>
	/// Marks the panel manager as loading and waits one frame before doing the same as
	/// PlayerHomeDelegate.
	/// </summary>
	IEnumerator showHome()
	{
		PanelManagerCtrl.Instance.isLoading = true;
		yield return null;
		PanelManagerCtrl.BringIn("PlayerHome_Panel");
		PanelManagerCtrl.GetPanelComponent<GUI_Home>( "PlayerHome_Panel" ).CurrentOpt = GUI_Home.currentOption.eBag;
	}
	void ClanDelegate(GameObject obj)
	{
		// A positive GuildID opens the clan panel; otherwise the empty-clan panel is shown.
		if (PlayerInfomation.Instance.GuildID > 0)
			PanelManagerCtrl.BringIn("Clan_Panel");
		else
			PanelManagerCtrl.BringIn("ClanEmpty_Panel");
	}
	void ShopDelegate(GameObject obj)
	{
		PanelManagerCtrl.BringIn("Store_Panel");
	}
	void MarketDelegate(GameObject obj)
	{
		PanelManagerCtrl.BringIn("Market_Panel");
	}
	void FurnaceDelegate(GameObject obj)
	{
		PanelManagerCtrl.BringIn("Crafting_Panel");
	}
	void LeaderBoardDelegate( GameObject obj )
	{
		PanelManagerCtrl.BringIn( "LeaderBoard_Panel" );
	}

    /// <summary>
    /// Locked furnace, market and clan buttons stay visible but disabled, while locked tournament
    /// and create buttons are hidden entirely.
    /// </summary>
    void RefreshUnlockBtn()
    {
        if (UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ARENA_CRAFT))
            m_GoFurnace.isEnabled = false;
        else
            m_GoFurnace.isEnabled = true;

        if (UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ARENA_MARKET))
            m_GoMarket.isEnabled = false;
        else
            m_GoMarket.isEnabled = true;

        if (UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ARENA_CLAN))
            m_GoClan.isEnabled = false;
        else
            m_GoClan.isEnabled = true;

        if (UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ARENA_TOUR))
            NGUITools.SetActive(m_TournamentInfo.gameObject, false);
        else
            NGUITools.SetActive(m_TournamentInfo.gameObject, true);

        if (UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ARENA_CREATE))
            NGUITools.SetActive(m_CreateGame.gameObject, false);
        else
            NGUITools.SetActive(m_CreateGame.gameObject, true);

        // At level 1, after the main tutorial step, the quick-join tooltip shows until that step
        // is done. Its early return also skips the daily login reward request below.
        if( PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_TUTORIAL) && PlayerInfomation.Instance.Level == 1 )
        {
            if( PanelTutorial.Instance.GetTutorialCompleteFlag( (int)TutorialCompleteFlag.TUTORIAL_QUICKJOIN ) == false )
            {
                PanelTutorial.Instance.ShowToolTip( 101, true );
                return;
            }
            else
            {
                PanelTutorial.Instance.ShowToolTip( 108, true );
            }
        }

        //request daily login reward
        if (PlayerInfomation.Instance.TutorialState > 0)
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestDailyLoginReward());
    }
}
