/*
 * Runs the room lobby panel. Start hooks the button clicks, calls InitRoom and subscribes to room
 * events from PlayerInfomation and MenuObject; OnDestroy removes the same three handlers. InitRoom
 * copies the shared room setting into RoomStatus and fills the map switch, bet display, mode
 * indicators and seat slots. UpdatePlayersInRoom then rebuilds the eight seat slots from
 * PlayerPositionInfoList, counts ready flags and detects the local master bit, and hands the
 * result to SetAnnoucement for the kick, ready and message widgets. Most click handlers send a
 * request through CS_Main's comm module and change only a few local button states.
 */
using UnityEngine;

using System.Collections.Generic;

public class GUI_InRoomPanel : MonoBehaviour {

    [SerializeField] GUI_VisualOneStateSwitch m_MapSwitch;
    [SerializeField] XUIButton m_ExitButton;
    [SerializeField] NGUIPanel m_DifficultPic;
    [SerializeField] NGUILabel m_DifficultText;
    [SerializeField] Tutorial_ToolTip m_ReadyNotify;
    [SerializeField] NGUILabel m_AnnoucementText;
    [SerializeField] XUIButton m_SwitchTeamButton;
    [SerializeField] NGUICheckbox m_KickButton;
    [SerializeField] XUIButton m_KickMasterBtn;
    [SerializeField] XUIButton m_MyHomeButton;
    [SerializeField] XUIButton m_GoButton;
    [SerializeField] NGUILabel m_GoButtonText;
    [SerializeField] SpriteText m_RoomGameTypeText;
    [SerializeField] NGUISlicedSprite m_RoomTypeBG;
    [SerializeField] List<UIRadioBtn> m_RoomSettingIcon;
    [SerializeField] NGUILabel m_BetValue;
    [SerializeField] NGUITexture m_GoldIcon;
    [SerializeField] Transform m_BetGroup;
    [SerializeField] NGUISprite m_DeadEyeIcon;
    [SerializeField] SpriteText m_myRoomRoomID;
    [SerializeField] NGUILabel m_myRoomRoomName;
    [SerializeField] SpriteText m_myRoomMaxNum;
    /// <summary>
    /// Eight seat slots: entries 0-3 are drawn with the team type and entries 4-7 with the PvE
    /// type, so the list needs at least eight items.
    /// </summary>
    [SerializeField] List<GUI_RoomPlayerItem> m_RoomPlayerItemsList;

    GUI_Chat m_Chat;
    bool m_IsMaster = false;
    bool m_InPVE = false;
    /// <summary>
    /// Set by SetBetValue; while true the home button is kept disabled.
    /// </summary>
    bool m_IsBet = false;
    /// <summary>
    /// Countdown value for MasterCountDown, which posts it and then decrements it.
    /// </summary>
    int m_CountDown = 10;

    /// <summary>
    /// Transitions 0 and 1 bring the chat dialog in; transitions 2 and 3 dismiss it, so the order
    /// of the panel's transitions decides which is which.
    /// </summary>
    void Awake() {
        UIPanel panel = transform.GetComponent<UIPanel>();
        panel.GetTransition (0).AddTransitionEndDelegate(ShowChatDelegate);
        panel.GetTransition (1).AddTransitionEndDelegate(ShowChatDelegate);
        panel.GetTransition (2).AddTransitionEndDelegate(HideChatDelegate);
        panel.GetTransition (3).AddTransitionEndDelegate(HideChatDelegate);
    }
    /// <summary>
    /// Seats per team, half of MaxPlayers: a room of 8 gives 4, and seats 0-3 and 4-7 then form the
    /// two teams.
    /// </summary>
    private int TeamDivisor {
        get { return PlayerInfomation.Instance.RoomStatus.MaxPlayers / 2; }
    } 
    /// <summary>
    /// Looks up the chat dialog again on every access and stores it in m_Chat.
    /// </summary>
    private GUI_Chat getChat {
        get {
            m_Chat = PanelManagerCtrl.GetDialogComponent<GUI_Chat>("Chat_Dlg");
            return m_Chat;
        }
    }
    void Start() {
        m_ExitButton.AddClickDelegate(ExitDelegate);
        foreach (var item in m_RoomPlayerItemsList) {
            // Every seat's model holder button routes to KickDelegate, which acts only when the
            // kick toggle is checked.
            item.m_ModelHolder.GetComponent<XUIButton>().AddClickDelegate(KickDelegate);
        }        
        m_SwitchTeamButton.AddClickDelegate(SwitchTeams);
        m_MyHomeButton.AddClickDelegate(PlayerHomeDelegate);
        m_GoButton.AddClickDelegate(GoDelegate);
        m_KickMasterBtn.AddClickDelegate(KickMasterDelegate);
        InitRoom();
        PlayerInfomation.Instance.on_UpdataRoomPlayerInfo += UpdatePlayersInRoom;
        MenuObject.Instance.onChangeRoomMap += SetMap;
        MenuObject.Instance.onReadyReset += ReadyReset;
    }
    void OnDestroy() {
        PlayerInfomation.Instance.on_UpdataRoomPlayerInfo -= UpdatePlayersInRoom;
        MenuObject.Instance.onChangeRoomMap -= SetMap;
        MenuObject.Instance.onReadyReset -= ReadyReset;
    }

    /// <summary>
    /// Order matters here: GameType and MaxPlayers are copied into RoomStatus before
    /// UpdateTeamObjects reads GameType, and SetBetValue runs before m_IsBet is checked below.
    /// </summary>
    public void InitRoom()
    {
        m_myRoomRoomID.Text = PlayerInfomation.Instance.RoomID.ToString();
        m_myRoomRoomName.text = PlayerInfomation.Instance.RoomSetting.roomName;

        m_InPVE = PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE;
        if(m_InPVE){
            Populate(DataManager.Instance.PVELevelDict);
        } else {
            Populate(DataManager.Instance.AllLevelDict);
        }
        // Only the first map ID is shown; an ID of -1 makes SetMap select the "Random" entry.
        SetMap((int)PlayerInfomation.Instance.RoomSetting.mapIDs[0], m_InPVE);
        SetBetValue(PlayerInfomation.Instance.RoomSetting.moneyType, PlayerInfomation.Instance.RoomSetting.moneyVal);
        m_myRoomMaxNum.Text = PlayerInfomation.Instance.RoomSetting.maxNum.ToString();
        PlayerInfomation.Instance.RoomStatus.GameType = PlayerInfomation.Instance.RoomSetting.gameType;
        PlayerInfomation.Instance.RoomStatus.MaxPlayers = PlayerInfomation.Instance.RoomSetting.maxNum;
        UpdateTeamObjects(PlayerInfomation.Instance.RoomSetting);
        LogManager.Log_Debug("GameType: " + PlayerInfomation.Instance.RoomSetting.gameType.Get());
        LogManager.Log_Debug("GameMode: " + PlayerInfomation.Instance.RoomSetting.gameMode.Get());
        ResetRoomState();
        GUI_PopUpManager.Instance.HideWaitPopup();
        UpdatePlayersInRoom();
        // A bet room keeps the home button disabled even when UpdatePlayersInRoom has enabled
        // other controls.
        if (m_IsBet) {
            m_MyHomeButton.isEnabled = false;
        }
        if (PlayerInfomation.Instance.RoomIsDeadEye) {
            m_DeadEyeIcon.enabled = true;
        } else {
            m_DeadEyeIcon.enabled = false;
        }
    }
    /// <summary>
    /// Clears every player's ready flag locally and redraws the seats, so each player must ready up
    /// again.
    /// </summary>
    public void ReadyReset() {
        // Unity's overloaded bool is false for a destroyed component, so a stale handler
        // unsubscribes itself instead of touching dead UI.
        if (!this) {
            MenuObject.Instance.onReadyReset -= ReadyReset;
            return;
        }
        PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady = false;
        List<string> keys = new List<string>(PlayerInfomation.Instance.PlayerPositionInfoList.Keys);
        for (int i = 0; i < keys.Count; ++i) {
            // The mask clears bit 0, the ready flag, and also bit 31, while the other bits stay:
            // 0b101 becomes 0b100, so the master bit 2 survives.
            PlayerInfomation.Instance.PlayerPositionInfoList[keys[i]].playerBool &= 0x7FFFFFFE;
        }
        UpdatePlayersInRoom();
    }
    /// <summary>
    /// Blanks all eight slots: slots 0-3 take the team flag and slots 4-7 take the PvE flag, the
    /// same split UpdatePlayersInRoom uses.
    /// </summary>
    void ResetRoomState() {
        int tempInt = m_InPVE?1:0;
        int tempInt2 = PlayerInfomation.Instance.RoomStatus.isTeam ? 1 : 0;
        for (int i = 0; i < 4; ++i) {
            m_RoomPlayerItemsList[i].MakeEmpty(tempInt2);
            m_RoomPlayerItemsList[i + 4].MakeEmpty(tempInt);
        }
    }

    void UpdateTeamObjects(SRoomSettingInfo info) {
        // GameType 1 outside PvE shows the switch-team button at full scale and hides the mode
        // label; every other case scales the button to zero and labels the room PVE or FFA.
        if (PlayerInfomation.Instance.RoomStatus.GameType.Get() == 1 && !m_InPVE) {
            m_SwitchTeamButton.isEnabled = true;
            m_SwitchTeamButton.transform.localScale = Vector3.one;
            m_RoomGameTypeText.Text = string.Empty;
            m_RoomTypeBG.enabled = false;
        }
        else {
            m_SwitchTeamButton.isEnabled = false;
            m_SwitchTeamButton.transform.localScale = Vector3.zero;
            if (m_InPVE)
            {
                m_RoomGameTypeText.Text = "PVE";
                m_RoomTypeBG.enabled = true;
            } 
            else 
            {
                m_RoomGameTypeText.Text = "FFA";
                m_RoomTypeBG.enabled = true;
            }
        }

        // PvE hides all setting icons; otherwise icons 0, 1 and 2 show the wind, item and
        // friendly-damage bits of info.setting.
        if(m_InPVE){
            foreach (var item in m_RoomSettingIcon) {
                item.Hide(true);
            }       
        } else {
            foreach (var item in m_RoomSettingIcon) {
                item.Hide(false);
            }
            if ((info.setting & EGameSetting.eGameSetting_Wind) > 0) {
                m_RoomSettingIcon[0].controlIsEnabled = true;
            }
            else {
                m_RoomSettingIcon[0].controlIsEnabled = false;
            }
            if ((info.setting & EGameSetting.eGameSetting_Item) > 0) {
                m_RoomSettingIcon[1].controlIsEnabled = true;
            }
            else {
                m_RoomSettingIcon[1].controlIsEnabled = false;
            }
            if ((info.setting & EGameSetting.eGameSetting_FriendDmg) > 0) {
                m_RoomSettingIcon[2].controlIsEnabled = true;
            }
            else {
                m_RoomSettingIcon[2].controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Redraws all eight slots and derives ready and master state from each player's playerBool,
    /// then updates the Go label, the map lock and the announcement.
    /// </summary>
    void UpdatePlayersInRoom()
    {
        if(!this){
            PlayerInfomation.Instance.on_UpdataRoomPlayerInfo -= UpdatePlayersInRoom;
            return;
        }
        bool tempBool = false;
        int tempInt = 0;
        // The equipment table is rebuilt on each redraw, keyed by the nickname of each seated
        // player.
        PlayerInfomation.Instance.AllPlayerEquipment.Clear();
        int tempTeamInt = PlayerInfomation.Instance.RoomStatus.isTeam ? 1 : 0;
        int tempInt2 = m_InPVE ? 1 : 0; 

        List<SRoomPlayerInfo> list = new List<SRoomPlayerInfo>(PlayerInfomation.Instance.PlayerPositionInfoList.Values);
        // Slot k maps to team k/4 and seat k%4 within that team, so the room seat is k%4 +
        // (k/4)*TeamDivisor. With TeamDivisor 4, k=5 looks for seat 5. With TeamDivisor 2, k=5
        // looks for seat 3, and k=3 or k=6 stays empty because k%4 is not below 2.
        for (int k = 0; k < 8; k++) {
            int findIndex = -1;
            int findseat = k % 4;
            if (findseat < PlayerInfomation.Instance.TeamDivisor) {
                findIndex = list.FindIndex(x => x.roomSeat == (findseat + (k / 4) * PlayerInfomation.Instance.TeamDivisor));
            }
            
            // Slots 0-3 are drawn with the team flag and slots 4-7 with the PvE flag.
            int type = k < 4 ? tempTeamInt : tempInt2;

            if (findIndex <= -1) {
                m_RoomPlayerItemsList[k].MakeEmpty(type);
            }
            else {
                PlayerInfomation.Instance.AllPlayerEquipment.Add(list[findIndex].nickname, list[findIndex].simpleEquipmentlist);
                m_RoomPlayerItemsList[k].Set(list[findIndex], type);
                // Bit 0 marks a ready player. Bit 2 on the local player's own entry marks them as
                // room master.
                if ((list[findIndex].playerBool & (1 << 0)) > 0) {
                    tempInt += 1;
                }
                if (list[findIndex].ID == PlayerInfomation.Instance.CharacterID) {
                    if( (list[findIndex].playerBool & (1 << 2 )) > 0) {
                        tempBool = true;
                    }
                    // Must be set here, because SetAnnoucement and GoDelegate read IsReadyInRoom
                    // afterwards.
                    PlayerInfomation.Instance.IsReadyInRoom = (list[findIndex].playerBool & (1 << 0 )) > 0;
                }
            }
        }

        // All ready means every player but one has bit 0 set: with 4 players, 3 ready flags are
        // enough. A lone player with no flags also counts as all ready, since 0 equals 1-1.
        if (tempInt == (PlayerInfomation.Instance.PlayerPositionInfoList.Count-1))
            PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady = true;
        else
            PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady = false;

        if (tempBool) {
            m_GoButtonText.text = Localization.instance.Get("Room_Start!");
            PlayerInfomation.Instance.IsRoomMaster = true;
            // A PvE master keeps the map switch locked; only a non-PvE master may change maps.
            if (m_InPVE) {
                UnLockMapSwitch(false);
            }
            else {
                UnLockMapSwitch(true);
            }
            if (!m_IsBet) {
                m_MyHomeButton.isEnabled = true;
            }
            m_SwitchTeamButton.isEnabled = true;
        }
        else {
            m_GoButtonText.text = Localization.instance.Get("Room_Ready!");
            PlayerInfomation.Instance.IsRoomMaster = false;
            UnLockMapSwitch(false);
        }
        // isPVE and isTeam are passed as false and team2count as 0, so the player count only
        // checks for fewer than two players.
        SetAnnoucement(false, false, PlayerInfomation.Instance.PlayerPositionInfoList.Count, 0, PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, tempBool);
    }

    public void Populate(Dictionary<string, string> dict) {
        m_MapSwitch.Populate(dict, MapSwitchDelegate);
    }

    /// <summary>
    /// A value of 0 moves the bet group 1500 units down out of view and clears m_IsBet. Otherwise
    /// the amount is shown, money type 1 uses Coin[0] and any other type uses Coin[1].
    /// </summary>
    public void SetBetValue(EMoneyType type, int value) {
        if (value == 0) {
            m_BetGroup.transform.localPosition = Vector3.down * 1500;
            m_IsBet = false;
        }
        else {
            m_BetGroup.transform.localPosition = Vector3.zero;
            m_BetValue.text = value.ToString();
            if (type.Get() == 1) {
                if (m_GoldIcon != null) {
                    m_GoldIcon.mainTexture = IconManager.Instance.Coin[0];
                }
            }
            else{
                if (m_GoldIcon != null) {
                    m_GoldIcon.mainTexture = IconManager.Instance.Coin[1];
                }
            }
            m_IsBet = true;
        }
    }

    /// <summary>
    /// Also receives map changes from MenuObject. It syncs the difficulty label and selects the
    /// matching entry in the map switch's circular list.
    /// </summary>
    public void SetMap(int mapID, bool isPVE){
        if(!this){
            MenuObject.Instance.onChangeRoomMap -= SetMap;
            return;
        }
        LogManager.Log_Debug("set map " + mapID);
        // Difficulties 1, 2 and 3 map to NORMAL, HARD and EXTREME; any other value leaves the
        // previous text.
        m_DifficultPic.enabled = isPVE;
        if (isPVE)
        {
            if (DataManager.Instance.LevelData[mapID].PVEDifficulty == 1)
            {
                m_DifficultText.text = "NORMAL";
            }
            else if (DataManager.Instance.LevelData[mapID].PVEDifficulty == 2)
            {
                m_DifficultText.text = "HARD";
            }
            else if (DataManager.Instance.LevelData[mapID].PVEDifficulty == 3)
            {
                m_DifficultText.text = "EXTREME";
            }
        }

        // -1 selects the "Random" entry. Other IDs are matched by the level's ShowName, and if no
        // entry matches, the switch is left as it is.
        if(mapID == -1){
            for (int i = 0; i < m_MapSwitch.m_CircularList.Count; i++) {
                if (m_MapSwitch.m_CircularList[i] == "Random") {
                    m_MapSwitch.SwitchTo(i);
                    break;
                }
            }
        } else {
            for (int i = 0; i < m_MapSwitch.m_CircularList.Count; i++) {
                 if (m_MapSwitch.m_CircularList[i] == DataManager.Instance.LevelData[mapID].ShowName) {
                    m_MapSwitch.SwitchTo(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets up the master or non-master controls, then picks one message. A team-count mismatch, or
    /// fewer than two players outside team mode, returns early before the ready messages.
    /// </summary>
    public void SetAnnoucement(bool isPVE, bool isTeam, int team1count, int team2count, bool isAllReady, bool isMaster){
        m_IsMaster = isMaster;
        // The master gets the kick toggle. Others get the vote-kick button, enabled by
        // CanVoteKick, and a ready reminder while not ready.
        if (isMaster) {
            NGUITools.SetActive(m_KickButton.gameObject, true);
            NGUITools.SetActive(m_KickMasterBtn.gameObject, false);
            m_ReadyNotify.SetActive(false);
        }
        else {
            NGUITools.SetActive(m_KickButton.gameObject, false);
            NGUITools.SetActive(m_KickMasterBtn.gameObject, true);
            m_ReadyNotify.SetActive(!PlayerInfomation.Instance.IsReadyInRoom);
            m_KickMasterBtn.isEnabled = PlayerInfomation.Instance.CanVoteKick;
            // A ready non-master cannot switch teams or open home until they cancel ready; the
            // home button stays untouched in bet rooms.
            m_SwitchTeamButton.isEnabled = !PlayerInfomation.Instance.IsReadyInRoom;
            if (!m_IsBet) {
                m_MyHomeButton.isEnabled = !PlayerInfomation.Instance.IsReadyInRoom;
            }
        }

        if (isTeam && !isPVE) {
            if (team1count != team2count) {
                m_AnnoucementText.text = Localization.instance.Get("Text_RoomMsg1");
                return;
            }
        } else {
            if ( team1count+team2count < 2 ) {
                m_AnnoucementText.text = Localization.instance.Get("Text_RoomMsg2");
                return;
            }
        }

        if (isAllReady) {
            if (isMaster) {
                m_AnnoucementText.text = Localization.instance.Get("Text_RoomMsg3");                
            } else {
                m_AnnoucementText.text = Localization.instance.Get("Text_RoomMsg4");
            }
        }else {
            m_AnnoucementText.text = Localization.instance.Get("Text_RoomMsg5");
        }
    }

    public void CancelCountDown() {
    }
    
    /// <summary>
    /// Opens chat on channel 2 when the panel shows, disarms the kick toggle and plays the menu
    /// music.
    /// </summary>
    void ShowChatDelegate(EZTransition trans) {
        getChat.resetToChannel = 2;
        getChat.BringIn();
        m_KickButton.isChecked = false;
        SoundManager.Instance.PlayeMusic(SoundManager.Instance.MenuMusicBundleName, true);
    }

    void HideChatDelegate(EZTransition trans) {
        getChat.DisMiss();
    }

    public void UnLockMapSwitch(bool bUnlock) {
        if (bUnlock) {
            m_MapSwitch.Enable();
        }
        else {
            m_MapSwitch.Disable();
        }
    }

    /// <summary>
    /// Turns the chosen entry back into a level ID: "Random" gives -1, a ShowName match gives that
    /// level's Id, and an unmatched name leaves 0.
    /// </summary>
    void MapSwitchDelegate(string datastring, int index) {
        int l_id = 0;
        if(datastring == "Random"){
            l_id = -1;
        } else {
            foreach(var t in DataManager.Instance.LevelData){
                if(t.Value.ShowName == datastring){
                    l_id = t.Value.Id;
                    break;
                }
            }
        }
        
        // The request is sent only when the new ID differs from the current first map ID, so a
        // switch driven by SetMap to the existing map sends nothing.
        if(PlayerInfomation.Instance.IsRoomMaster && (int)PlayerInfomation.Instance.RoomSetting.mapIDs[0] != l_id && CS_Main.Instance){//是房主并且不是初始化时
	      	// ChangeMap takes a vector, filled here with the single chosen ID.
	      	vectorInt l_vec = new vectorInt();
			l_vec.Add(l_id);
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeMap(l_vec));
    	}
        LogManager.Log_Debug("MAP SWITCH: " + datastring+" "+l_id);
    }

    /// <summary>
    /// Kicks the clicked seat's player only if the slot holds player info and the kick toggle is
    /// armed. The toggle is then cleared, so each kick needs it checked again.
    /// </summary>
    void KickDelegate(GameObject obj) {
        SPlayerDetailsInfo l_info = obj.GetComponent<GUI_ModelHolder>().Info;
        if (l_info != null && m_KickButton.isChecked) {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.KickPlayer(obj.gameObject.GetComponent<IdLink>().Id));
            m_KickButton.isChecked = false;
        } 
    }

    /// <summary>
    /// Sends one vote-kick against the master and disables the button until CanVoteKick is granted
    /// again.
    /// </summary>
    void KickMasterDelegate(GameObject obj){
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.VotekickMaster());
        PlayerInfomation.Instance.CanVoteKick = false;
        m_KickMasterBtn.isEnabled = false;
    }

    /// <summary>
    /// Opens the player home panel on the bag tab and marks the player busy.
    /// </summary>
    void PlayerHomeDelegate(GameObject obj) {
        PanelManagerCtrl.BringIn("PlayerHome_Panel");
        PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eBag;
        PlayerInfomation.Instance.IsBusy = true;
    }

    /// <summary>
    /// The Go button starts the match for the master and toggles ready for everyone else.
    /// </summary>
    void GoDelegate(GameObject obj) {
        if (obj != null) {
            // Every path first requires equipped weapons; without them only the popup is shown.
            if (!PlayerInfomation.Instance.HasWeaponsEquipped())
            {
                GUI_PopUpManager.ShowMissingWeaponPopUp();
                return;
            }
            var l_info = PlayerInfomation.Instance;
            if (!l_info.InRoom) {
                LogManager.Log_Error("Logic error, player should be in room.");
                PanelManagerCtrl.MoveBack();
                return;
            }
            if (l_info.IsRoomMaster) {
                if (PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady) {

                    // Outside PvE, a master alone in the room is refused even when "all ready" is
                    // true.
                    if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_PvE && PlayerInfomation.Instance.RoomPlayerCount == 1) {
                        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "You cannot start game until another player joins the room", null);
                        return;
                    }

                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.StartCombat());
                    GUI_PopUpManager.Instance.ShowWaitPopup("Please Wait.", "Starting the match.");
                }
                else {
                    LogManager.Log_Debug("Not everyone is ready.");
                }
            }
            else {
                // Toggles ready: buttons are unlocked or locked locally at the same moment the
                // cancel or ready request is sent.
                if (l_info.IsReadyInRoom) {
                    if (!m_IsBet) {
                        m_MyHomeButton.isEnabled = true;
                    }
                    m_SwitchTeamButton.isEnabled = true;
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CancleRoomReady());
                } else {
                    m_MyHomeButton.isEnabled = false;
                    m_SwitchTeamButton.isEnabled = false;
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RoomReady());
                }
            }
        }
    }

    /// <summary>
    /// Inside a tournament, LeaveTournament is sent. Otherwise LeaveRoom is sent only when no
    /// MainGame instance exists; in any other case nothing is sent.
    /// </summary>
    void ExitDelegate(GameObject obj) {
        if (obj != null) {
            LogManager.Log_Debug("--- SendMsg  LeaveRoom Exit Room--- ");
            
            if (PlayerInfomation.Instance.InTournament) {
 
               CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveTournament());
            }
            else if (MainGame.Instance == null) 
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveRoom());
            }
        }
    }

    /// <summary>
    /// Posts the current count to the room chat on each call and decrements it. Once it drops below
    /// zero it cancels its own scheduled invokes, so starting from 10 it posts 10 down to 0.
    /// </summary>
    void MasterCountDown() {	//主机倒数
		MenuObject.Instance.On_ChatResponse(new EChatType(6),"Room", Localization.instance.Get("Text_RoomMsg4") + "..." + m_CountDown);// 文字提示
        m_CountDown--;
        if(m_CountDown < 0){
            CancelInvoke("MasterCountDown");
        }
    }

    /// <summary>
    /// Moves the local player to the first empty seat of the other team.
    /// </summary>
    public void SwitchTeams(GameObject obj) {
        if (!PlayerInfomation.Instance.RoomStatus.isTeam) {
            LogManager.Log_Error("Should not be called!");
            return;
        }
        int myId = PlayerInfomation.Instance.CharacterID;
        int curTeam = -1;
        int targetPositon = -1;
        List<SRoomPlayerInfo> list = new List<SRoomPlayerInfo>(PlayerInfomation.Instance.PlayerPositionInfoList.Values);
        int index = list.FindIndex(x => x.ID == myId);
        if (index > -1) {
            // Seats below TeamDivisor are team 1 and the rest are team 2.
            curTeam = list[index].roomSeat < PlayerInfomation.Instance.TeamDivisor ? 1 : 2;
        }
        else {
            LogManager.Log_Error("Could not find me.");
        }
        //Search Target
        int tempInt = curTeam == 2 ? 0 : PlayerInfomation.Instance.TeamDivisor;
        // Team 1, or a player who was not found, searches seats TeamDivisor..2*TeamDivisor-1; team
        // 2 searches seats 0..TeamDivisor-1. With TeamDivisor 4, a player in seat 1 searches seats
        // 4-7.
        int tempMaxSeat = tempInt + PlayerInfomation.Instance.TeamDivisor;
        for (;tempInt < tempMaxSeat;tempInt++ ) {
            int findIndex = list.FindIndex(x => x.roomSeat == tempInt);
            if (findIndex <= -1) {
                LogManager.Log_Debug("Found empty: " + tempInt);
                targetPositon = tempInt;
                break;
            }
        }

        // No request is sent when every seat on the other side is taken.
        if (targetPositon > -1) {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SelectPosition(targetPositon));
        }
        else {
            LogManager.Log_Debug("Switching not possible, Team full? Balance Issue?");
        }
    }
}
