/*
 * Runs the quick-game dialog, which holds a type panel and a search panel. Training creates a room
 * at once. The search buttons send a quick-join request and swap in the search panel; when its
 * first transition ends, OnStartSearch seats the local player in the red slot and starts a
 * 10-second countdown. The server's quick-join reply fills the blue slot through
 * On_QuickJoinRoomOK. Cancelling resets the panels, and CancelQuickGame may instead create a
 * fallback room depending on m_Type. m_Type, m_MapID and m_IsQuest are set by SetSearchType or by
 * the search buttons and are read later.
 */
using UnityEngine;

public class GUI_QuickGame : MonoBehaviour {
	public bool IsActive { get; set; }


    [SerializeField]
    private UIPanel m_TypePanel;
    [SerializeField]
	private UIPanel m_SearchPanel;

    [SerializeField]
    private XUIButton m_TrainingBtn;
    [SerializeField]
    private XUIButton m_SearchSingleBtn;
    [SerializeField]
    private XUIButton m_SearchTeamBtn;
    [SerializeField]
    private XUIButton m_SearchPVEBtn;

	[SerializeField]
	private NGUILabel m_StatusText;
	[SerializeField]
	private XUIButton m_CancelButton;

	[SerializeField]
	private GUI_RoomPlayerItem[] m_RoomPlayerItem;
	
	[SerializeField]
	private XUIButton m_CancelSearchButton;
	[SerializeField]
	private UIPicture m_CountDown;

	[SerializeField]
	private Transform m_DuelItem;

	private EQuickType m_Type;
	private int m_MapID;

	private int m_CountDownValue;

	private bool m_IsQuest = false;

	// Use this for initialization
	void Start ()
	{
		m_CancelButton.AddClickDelegate(CancelDelegate);
		m_CancelSearchButton.AddClickDelegate(CancelSearchDelegate);
		
		m_TrainingBtn.AddClickDelegate(TrainingDelegate);
		m_SearchSingleBtn.AddClickDelegate(SearchSingleDelegate);
		m_SearchTeamBtn.AddClickDelegate(SearchTeamDelegate);
		m_SearchPVEBtn.AddClickDelegate(SearchPVEDelegate);
		
		// OnStartSearch is tied to the end of the search panel's first transition, not to the
		// button click.
		m_SearchPanel.GetTransition(0).AddTransitionEndDelegate(OnStartSearch);
		
		// Unsubscribed in OnDestroy. The handler also unsubscribes itself if it is reached after
		// this component is destroyed.
		MenuObject.Instance.onQuickJoinRoomOK += On_QuickJoinRoomOK;

        m_SearchPanel.Dismiss();
        m_TypePanel.BringIn();

		// A type already assigned by SetSearchType before Start makes the search start at once.
		// Otherwise a fresh EQuickType is created for the search buttons to Set.
		if (m_Type != null)
		{
			DoSearch();
		}
		else
		{
			m_Type = new EQuickType();
		}
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onQuickJoinRoomOK -= On_QuickJoinRoomOK;
	}

	/// <summary>
	/// Call before Start to launch a quest search straight away. m_IsQuest stays set until one of
	/// the cancel paths clears it.
	/// </summary>
	public void SetSearchType(EQuickType _type, int mapID)
	{
		m_Type = _type;
		m_MapID = mapID;
		m_IsQuest = true;
	}

	/// <summary>
	/// Stops the countdown and resets the panels. Then it acts on m_Type: team PVP and quest PVE
	/// create a room of their own, PVE shows an error, and single search does nothing more.
	/// </summary>
	public void CancelQuickGame()
	{
		CancelInvoke("CountDown");
		m_CountDown.Hide(true);
		
		m_SearchPanel.Dismiss();
		m_TypePanel.BringIn();
		StopAllCoroutines();

        if (m_Type.Get() == EQuickType.QUICK_TEAMPVP)
        {
            // The fallback team room is a gold, free-mode PVP room for 8 players. Its map ID is
            // -1, and it turns on ENABLE_VOICE only for quest searches.
            SRoomSettingInfo newRoomSetting = new SRoomSettingInfo();
            vectorInt newMapIDs = new vectorInt();
            newMapIDs.Add(-1);
            newRoomSetting.gameType = new EGameType(EGameType.PVP);
            newRoomSetting.gameMode = new EGameMode(EGameMode.FREE);
            newRoomSetting.maxNum = 8;
            newRoomSetting.moneyType = new EMoneyType(EMoneyType.GOLD);
            if (m_IsQuest)
            {
                newRoomSetting.setting |= EGameSetting.ENABLE_VOICE;
            }
            newRoomSetting.mapIDs = newMapIDs;
            newRoomSetting.roomName = "JOIN NOW!";
            newRoomSetting.password = string.Empty;
            newRoomSetting.gameRules = new SGameRules();

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateRoom(newRoomSetting));
            PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
        }
        else if (m_Type.Get() == EQuickType.QUICK_QUEST_PVE)
        {
            SRoomSettingInfo newRoomSetting = new SRoomSettingInfo();
            vectorInt newMapIDs = new vectorInt();
            newMapIDs.Add(m_MapID);
            // The quest room takes its player count, level and name from the LevelData entry for
            // m_MapID.
            LevelData data = DataManager.Instance.LevelData[m_MapID];
            newRoomSetting.gameType = new EGameType(EGameType.PVP);
            newRoomSetting.gameMode = new EGameMode(EGameMode.EP);
            newRoomSetting.maxNum = data.PlayerCount;
            newRoomSetting.level = data.Level;
            newRoomSetting.moneyType = new EMoneyType(EMoneyType.GOLD);
            newRoomSetting.mapIDs = newMapIDs;
            newRoomSetting.roomName = data.ShowName;
            newRoomSetting.password = string.Empty;
            newRoomSetting.gameRules = new SGameRules();

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateRoom(newRoomSetting));
            PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
        }
        else if (m_Type.Get() == EQuickType.QUICK_PVE)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "Cannot find a room", null);
        }
		m_IsQuest = false;
	}

	/// <summary>
	/// Game type and rules are left at their defaults, with training mode on map 0. The wait popup
	/// shown here is replaced by a timeout error if it is still up after 30 seconds.
	/// </summary>
	void TrainingDelegate(GameObject obj)
	{
		EGameType eGameType = new EGameType();
		EGameMode eGameMode = new EGameMode();
		eGameMode.Set(EGameMode.TRAINING);
		vectorInt mapIDs = new vectorInt();
		mapIDs.Add(0);
		SGameRules gameRules = new SGameRules();
		SRoomSettingInfo roomSettingInfo = new SRoomSettingInfo();
		roomSettingInfo.gameType = eGameType;
		roomSettingInfo.gameMode = eGameMode;
		roomSettingInfo.moneyType = new EMoneyType(EMoneyType.GOLD); ;
		roomSettingInfo.mapIDs = mapIDs;
		roomSettingInfo.gameRules = gameRules;
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateRoom(roomSettingInfo));
		GUI_PopUpManager.Instance.ShowWaitPopup();
		PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
    }

    void SearchSingleDelegate(GameObject obj)
    {
        m_Type.Set(EQuickType.QUICK_SINGLE);
        DoSearch();
    }

    void SearchTeamDelegate(GameObject obj)
    {
        m_Type.Set(EQuickType.QUICK_TEAMPVP);
        DoSearch();
    }

    void SearchPVEDelegate(GameObject obj)
    {
        m_Type.Set(EQuickType.QUICK_PVE);
        DoSearch();
    }

    /// <summary>
    /// m_MapID is still 0 unless SetSearchType set it.
    /// </summary>
    void DoSearch()
    {
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.QuickJoinRoom(m_Type, m_MapID));
        m_TypePanel.Dismiss();
        m_SearchPanel.BringIn();
    }
	
	void CancelSearchDelegate(GameObject obj)
	{
		// Tells the server to stop waiting before the screen is reset.
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CancleQuickWaiting());
		CancelInvoke("CountDown");
		m_CountDown.Hide(true);
		
		m_SearchPanel.Dismiss();
        m_TypePanel.BringIn();
		StopAllCoroutines();
		m_IsQuest = false;
	}

	void CancelDelegate(GameObject obj)
	{

		PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
		m_IsQuest = false;
	}
	
	/// <summary>
	/// The red slot shows the local player, built from PlayerInfomation along with copies of the
	/// home decoration items. The room info is reset so it holds only this player; the blue slot
	/// stays empty until the server matches someone.
	/// </summary>
	void OnStartSearch(EZTransition trans)
	{
		IsActive = true;
		
		m_RoomPlayerItem[0].MakeEmpty((int)GUI_RoomPlayerItem.PlayerPositionState.Red);
		m_RoomPlayerItem[1].MakeEmpty((int)GUI_RoomPlayerItem.PlayerPositionState.Blue);
		
		m_CancelSearchButton.isEnabled = true;
		
		SRoomPlayerInfo roomPlayer = new SRoomPlayerInfo();
		roomPlayer.nickname = PlayerInfomation.Instance.NickName;
		roomPlayer.ID = PlayerInfomation.Instance.CharacterID;
		roomPlayer.avatar = PlayerInfomation.Instance.CharacterType;
        roomPlayer.level = PlayerInfomation.Instance.Level;
        roomPlayer.pvpRank = PlayerInfomation.Instance.PvpRank;
        roomPlayer.userType = new EUserType(PlayerInfomation.Instance.LoginType);
		roomPlayer.guildID = PlayerInfomation.Instance.GuildID;
		roomPlayer.guildName = PlayerInfomation.Instance.GuildName;
		roomPlayer.mainweapon = PlayerInfomation.Instance.MainWeaponId;
        roomPlayer.simpleEquipmentlist = PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist;
		roomPlayer.homeBag = new SBagInfo();
		roomPlayer.homeBag.iteminfos = new vectorItemInfos();

        roomPlayer.clientType = PlayerInfomation.Instance.GetClientType();

		System.Collections.Generic.List<SItemInfo> decoList = new System.Collections.Generic.List<SItemInfo>(PlayerInfomation.Instance.DecoHomeItemDict.Values);
		for (int i = 0, max = decoList.Count; i < max; i++)
		{
            roomPlayer.homeBag.iteminfos.Add(decoList[i]);
		}

		m_RoomPlayerItem[0].Set(roomPlayer, (int)GUI_RoomPlayerItem.PlayerPositionState.Red);
		
		PlayerInfomation.Instance.InitRoomInfo(null);
		PlayerInfomation.Instance.AddRoomPlayerInfo(roomPlayer);
		
		MenuObject.Instance.SetupQuickMatch();
		
		// InvokeRepeating with a delay of 0 and a period of 1 calls CountDown right away and then
		// once a second.
		m_CountDownValue = 10;
		m_CountDown.Hide(false);
		InvokeRepeating("CountDown", 0, 1);
		m_StatusText.text = Localization.instance.Get("Text_QuickSearch");;
	}
	
	/// <summary>
	/// The label shows the value and then decrements it: 10, 9 and so on down to 0. After 0 is
	/// shown the value is -1, so the repeat stops and the label hides, about 10 seconds after it
	/// started.
	/// </summary>
	void CountDown()
	{
		m_CountDown.Text = m_CountDownValue.ToString();
		
		m_CountDownValue--;
		
		if (m_CountDownValue < 0)
		{
			CancelInvoke("CountDown");
			m_CountDown.Hide(true);
		}
	}
	

	/// <summary>
	/// The matched player fills the blue slot. Cancel search is disabled from here on, so a matched
	/// search can no longer be withdrawn.
	/// </summary>
	public void On_QuickJoinRoomOK(SRoomSettingInfo roomSettingInfo, SRoomPlayerInfo roomPlayerInfo)
	{
		if (!this)
		{
			MenuObject.Instance.onQuickJoinRoomOK -= On_QuickJoinRoomOK;
			return;
		}
		m_RoomPlayerItem[1].Set(roomPlayerInfo, (int)GUI_RoomPlayerItem.PlayerPositionState.Blue);

		CancelInvoke("CountDown");
		m_CountDown.Hide(true);
		
		m_CancelSearchButton.isEnabled = false;

		m_StatusText.text = Localization.instance.Get("Text_QuickWait");
	}

	/// <summary>
	/// Closes the whole dialog once the server confirms the room join.
	/// </summary>
	public void On_JoinRoomOK()
	{
		if (!this)
		{
			MenuObject.Instance.onJoinRoomOK -= On_JoinRoomOK;
			return;
		}
		CancelInvoke("CountDown");
		m_CountDown.Hide(true);

		PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
	}
}
