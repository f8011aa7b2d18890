/*
 * Acts as the menu-side receiver for game-server results: each On_ method takes a decoded
 * response, updates the shared PlayerInfomation.Instance state, opens or closes panels and popups
 * through PanelManagerCtrl and GUI_PopUpManager, and then re-raises the result through one of the
 * events or delegate fields declared at the top so that UI screens can react. The class is a
 * singleton whose static Instance is assigned in Awake, so it must have woken before any handler
 * is reached through Instance. Some flow spans several calls: SetupQuickMatch sets m_InQuickGame,
 * which On_JoinRoomOK or On_OnCombatStart later consume to close the quick-game search dialog.
 * SetEndWait and the Exit coroutine share the match-end wait flags. Several popup callbacks send
 * follow-up requests through CS_Main.Instance.g_commModule.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public partial class MenuObject : MonoBehaviour
{
    public enum EItemType { DecoBag = 3, HomeDeco = 4 }
	
	//Events
    public delegate void voidDelegate();
    
    /// <summary>
    /// A plain delegate field rather than an event, so any outside code can overwrite it with = or
    /// invoke it directly. This also holds for onChatResetChannel and the market callbacks further
    /// down. Every handler still checks it for null before calling.
    /// </summary>
    public voidDelegate onCombatStart;
    
    /// <summary>
    /// ChangeRoomMap always raises this with switchTo set to false. Any call with true would have
    /// to come from elsewhere.
    /// </summary>
    public event on_ChangeRoomMap onChangeRoomMap;
    public delegate void on_ChangeRoomMap (int mapID, bool switchTo);
    
    public event voidDelegate onJoinRoomOK;
    public event on_QuickJoinRoomOK onQuickJoinRoomOK;
    public delegate void on_QuickJoinRoomOK (SRoomSettingInfo roomSettingInfo, SRoomPlayerInfo roomPlayerInfo);
    public event voidDelegate onReadyReset;
    
    public voidDelegate onChatResetChannel;
    
    /// <summary>
    /// Holds the most recent details result from On_GetCharDetailsInfoResult for any character, not
    /// only the player's own.
    /// </summary>
    public SPlayerDetailsInfo m_CharDetailsInfo;
    
    public event voidDelegate onUpdateCharacterAttribute;
    public event voidDelegate onUpdateCharacterExp;
    public event voidDelegate onUpdateCharEnergy;

    public event on_NotifyItemSwap onNotifyItemSwap;
    public delegate void on_NotifyItemSwap (byte srcbagID, uint srcslot, byte dstbagID, uint dstslot);
    public event on_NotifyItemUpdate onNotifyItemUpdate;
    public delegate void on_NotifyItemUpdate(byte bagID, SItemInfo iteminfo);
    public event on_NotifyItemDestroy onNotifyItemDestroy;
    public delegate void on_NotifyItemDestroy(byte bagID, uint slot, ItemType type);

    public event voidDelegate onEquipErrorFailed;

    public event on_UserSelectItem onUserSelectItem;
    public delegate void on_UserSelectItem(ItemType type);
    public event on_UserClickItem onUserClickItem;
    public delegate void on_UserClickItem(SItemInfo info, int bagID);
    
    public event voidDelegate onRepairOver;
    
    public event on_DestroyItemInBox onDestroyItemInBox;
    public delegate void on_DestroyItemInBox(uint slot);
    public event on_CloseTreasureBoxResult onCloseTreasureBoxResult;
    public delegate void on_CloseTreasureBoxResult(EServerErrorType result);
    
    public event on_ChatResponse onChatResponse;
    public delegate void on_ChatResponse(EChatType chatType, string senderName, string chatMsg);
    public event on_ChatFailed onChatFailed;
    public delegate void on_ChatFailed(EServerErrorType reason);

    public event voidDelegate onUpdateMoneyInfo;
    public event voidDelegate onUpdateCharSpirit;
    public event on_BuyItemFailed onBuyItemFailed;
    public delegate void on_BuyItemFailed(EServerErrorType reason);
    /// <summary>
    /// Reuses the on_BuyItemFailed signature, so gift results arrive as a single EServerErrorType,
    /// whether or not it signals success.
    /// </summary>
    public event on_BuyItemFailed onGiftItemResult;
    
    
    public event voidDelegate onCraftingItemOK;
    /// <summary>
    /// Shared signature for results that carry only an error code. Crafting failure and gem
    /// decomposition both use it.
    /// </summary>
    public delegate void errDelegate(EServerErrorType reason);
    public event errDelegate     onCraftingItemFailed;
    public event errDelegate onDecomposeGemResult;
    public event on_CraftingWingOK onCraftingWingOK;
    public delegate void on_CraftingWingOK(byte bagID, SItemInfo iteminfo);
    public event on_CraftingEpicOK onCraftingEpicOK;
    public delegate void on_CraftingEpicOK(byte bagID, SItemInfo iteminfo);

    public event voidDelegate onSendMailOK;
    public event voidDelegate onMailStateChange;
	
    public event on_AckLeaderboard onAckLeaderboard;
    public delegate void on_AckLeaderboard(LeaderboardEnum type, SLeaderboardTable leaderboardtable);
    public event voidDelegate onGetCharDetailsInfoResult;

    public event  on_VisitHomeOK onVisitHomeOK;
    public delegate void on_VisitHomeOK(SPlayerHomeInfo info);

    /// <summary>
    /// The market callbacks here are public delegate fields, not events. Assigning one with =
    /// replaces any earlier subscriber.
    /// </summary>
    public on_SearchMarketItemsResult onSearchMarketItemsResult;
    public delegate void on_SearchMarketItemsResult (vectorMarketItemInfo itemInfoVec, int curPageIdx);
    public on_SendMarketItems onSendMarketItems;
    public delegate void on_SendMarketItems (vectorMarketItemInfo itemVec);
    public on_SellToMarketSucceed onSellToMarketSucceed;
    public delegate void on_SellToMarketSucceed (short srcBagID, uint srcSlot, SMarketItemInfo marketItemInfo);
    public on_CancelMarketSell onCancelMarketSell;
    public delegate void on_CancelMarketSell (int slotID);
    public on_MoveToBagResult onMoveToBagResult;
    public delegate void on_MoveToBagResult (int slot);
    public on_ItemSelledNotify onItemSelledNotify;
    public delegate void on_ItemSelledNotify (int slotID, int price, int buyerID, string buyerName);
    public on_ItemTimeoutNotify onItemTimeoutNotify;
    public delegate void on_ItemTimeoutNotify (int slot);

    public on_SearchMarketMoneyItemsResult onSearchMarketMoneyItemsResult;
    public delegate void on_SearchMarketMoneyItemsResult (vectorMarketMoneyInfo itemInfoVec, int curPageIdx);
    public voidDelegate onMarketMoneyItemUpdate;

    public event on_AckCurrentActivity onAckCurrentActivity;
    public delegate void on_AckCurrentActivity (mapActivityInfos mapActivityInfos);

    public event on_SendDayMissionTrackInfos onSendDayMissionTrackInfos;
    public delegate void on_SendDayMissionTrackInfos (vectorMissionTrackInfos trackinfo);

    public event on_UpdateDayMissionTrackInfo onUpdateDayMissionTrackInfo;
    public delegate void on_UpdateDayMissionTrackInfo (SMissionTrackInfo trackinfo);

    public event on_AckDayMissionReward onAckDayMissionReward;
    public delegate void on_AckDayMissionReward (EServerErrorType result, int ID);

    public event on_ChangeDayMissionOK onChangeDayMissionOK;
    public delegate void on_ChangeDayMissionOK (int ID, SMissionTrackInfo trackinfo);
    
    public event voidDelegate onJoinTournamentOK;
    public event on_TeamListResult onTeamListResult;
    public delegate void on_TeamListResult (vectorTeamInfos teamrInfoVec) ;
    public event on_CreateTeamOK onCreateTeamOK;
    public delegate void on_CreateTeamOK (STeamSettingInfo teamSetting, SRoomPlayerInfo teamplayerinfo);
    public event voidDelegate onLeaveTeamResult;
    public event on_JoinTeamOK onJoinTeamOK;
    public delegate void on_JoinTeamOK(vectorRoomPlayerInfo teamPlayerInfoVec, STeamInfo teamInfo);
    public event on_UpdateTeamPlayerInfo onUpdateTeamPlayerInfo;
    public delegate void on_UpdateTeamPlayerInfo(SRoomPlayerInfo teamPlayerInfo);
    public event on_TournamentRoundPrepare onTournamentRoundPrepare;
    public delegate void on_TournamentRoundPrepare(int roundNum, int time);
    /// <summary>
    /// Reuses the round-prepare signature. On_UpdateTournamentInfo passes the team count and room
    /// count in the roundNum and time positions.
    /// </summary>
    public event on_TournamentRoundPrepare onUpdateTournamentInfo;
    
    public event on_GetAllGuildInfoResult onGetAllGuildInfoResult;
    public delegate void on_GetAllGuildInfoResult (int allcount, int startpos, vectorGuildInfos guildinfos);
    public event on_GetGuildInfo onGetGuildInfo;
    public delegate void on_GetGuildInfo(SGuildInfo info);
    public event voidDelegate onGetGuildDetailInfoResult;
    public event on_GetGuildMemberInfoResult onGetGuildMemberInfoResult;
    public delegate void on_GetGuildMemberInfoResult (mapGuildPlayerInfos guildmembers);
    public event on_GetGuildApplyInfoResult onGetGuildApplyInfoResult;
    public delegate void on_GetGuildApplyInfoResult (mapGuildApplyPlayerInfos applymembers);
    public event on_ApproveGuildResult onApproveGuildResult;
    public delegate void on_ApproveGuildResult (int charID, bool agree);
    public event on_KickGuildResult onKickGuildResult;
    public delegate void on_KickGuildResult (int charID);
    public event on_ApplyGuildResult onApplyGuildResult;
    public delegate void on_ApplyGuildResult (EServerErrorType result);
    public event on_GetGuildLeaderboardInfosResult onGetGuildLeaderboardInfosResult;
    public delegate void on_GetGuildLeaderboardInfosResult(vectorGuildLeaderboardInfos guildleaderboardinfos);

    public event voidDelegate onExtendBagResult;
    public event voidDelegate onUpdateFirstBuy;

    /// <summary>
    /// Keeps the Exit coroutine waiting on the match-end dialog while true. It is set by SetEndWait
    /// or by Exit itself, and is cleared after a timeout inside Exit.
    /// </summary>
    protected bool m_MatchEndIsWaiting = false;
	
	/// <summary>
	/// Set by SetupQuickMatch. It is cleared, and the QuickGameSearch_Dlg dialog destroyed, by
	/// whichever comes first of On_JoinRoomOK and On_OnCombatStart.
	/// </summary>
	private bool m_InQuickGame = false;
	
	private bool m_FurnanceUnlock = false;
	
	/// <summary>
	/// Singleton reference assigned in Awake. If several instances wake, the last one to run Awake
	/// wins.
	/// </summary>
	public static MenuObject Instance = null;

    /// <summary>
    /// Decides whether Exit navigates back through the panel stack after the match-end sequence. It
    /// is written by SetEndWait and set to true at the start of Exit.
    /// </summary>
    private bool m_GoBackFlag = false;

    void Awake()
    {
        Instance = this;
    }

    /////////////////////
    public ushort GetSkinID(SItemInfo _item)
    {
        foreach (SItemAttributeInfo info in _item.property)
        {
            if(info.attrID == SItemAttribTypeEnum.SITEMATTR_SKIN)
            {
                return info.attrVal;
            }
        }

        return 0;
    }

    public void LoadIcon(SItemInfo itemInfo, ItemData itemData, GameObject o)
    {
        // The item's static data decides the type. Only weapons are checked for a skin. Belts,
        // necklaces and rings fall through to the plain bundle, the same way other item types do.
        ItemType type = (ItemType)itemData.Type;

        if (type == ItemType.WEAPON || type == ItemType.BELT || type == ItemType.NECKLACE || type == ItemType.RING )
        {
            int skinID = 0;
            if (type == ItemType.WEAPON)
            {
                skinID = GetSkinID(itemInfo);
            }
            // A skinned weapon loads from the skin bundle table. The key rounds the id down to its
            // hundred and adds 1: id 1234 gives 1234 - 34 + 1 = 1201. Skin ids are 1-based, so
            // skin 2 picks BundleNames[1].
            if (type == ItemType.WEAPON && skinID > 0)
            {
                StartCoroutine(IconManager.LoadIcon(DataManager.Instance.WpSpecBundleData[itemData.Id - (itemData.Id % 100) + 1].BundleNames[skinID - 1], o));
            }
            else
            {
                StartCoroutine(IconManager.LoadIcon(itemData.BundleName, o));
            }
        }
        else
        {
            StartCoroutine(IconManager.LoadIcon(itemData.BundleName, o));
        }
    }

    //Login Functions
    public void On_LoginOk()
    {
        PanelManagerCtrl.BringIn("ChooseCharacter_Panel");
    }

    /// <summary>
    /// Runs after the server accepts the chosen character. It asks for relation info first, then
    /// settles the control type and tutorial prompt, and finally opens the arena panel.
    /// </summary>
    public void On_UserSelectCharacterOK(Boolean firstlogin)
    {
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestRelationInfo());

        // On a first login the ControlType preference is forced to 1 with mobile controls, and the
        // tutorial confirmation is offered. Its callback is MainTutorial.BeginTutorialSession.
        if (firstlogin)
        {
            PlayerPrefs.SetInt("ControlType", 1);
            PlayerPrefs.Save();
            InputController.SetControlType(InputController.ControllerType.Mobile);
            GUI_PopUpManager.Instance.HideWaitPopup();
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_Tutorial"), MainTutorial.BeginTutorialSession);
        }
        else
        {
            // For returning players the new-control prompt appears only when the PanelTutorial
            // step STEP_CONTROL2 is incomplete and no ControlType preference was ever saved. The
            // preference is written afterwards, so the prompt is shown at most once per device.
            if (!PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL2) && PlayerPrefs.HasKey("ControlType") == false)
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_NewControl"), MainTutorial.BeginTutorialSession);
            }
            PlayerPrefs.SetInt("ControlType", 1);
            PlayerPrefs.Save();
            InputController.SetControlType(InputController.ControllerType.Mobile);
        }

        // Coming straight from character creation, the arena panel is opened with Replace. From
        // any other panel it is opened with BringIn.
        if (PanelManagerCtrl.CurrentPanel.name == "CreateCharacter_Panel")
        {
            PanelManagerCtrl.Replace("Arena_Panel");
        }
        else
        {
            PanelManagerCtrl.BringIn("Arena_Panel");
        }

        PanelTutorial.Instance.SetBagNotify(false);
    }

    public void onChooseControls()
    {
        StartCoroutine(ShowTutorialConfirm());
    }

    /// <summary>
    /// Waits one frame before hiding the wait popup and showing the tutorial confirmation, so both
    /// happen after the frame in which onChooseControls was called.
    /// </summary>
    IEnumerator ShowTutorialConfirm()
    {
        yield return null;
        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_Tutorial"), MainTutorial.BeginTutorialSession);
    }

    /// <summary>
    /// The para argument is ignored. The quit question is always the same fixed English text, and
    /// DoQuitConfirm receives the answer.
    /// </summary>
    public void onExitApp(string para)
    {
        GUI_PopUpManager.Instance.ShowSimplePopup(null, "Are you sure to quit the game?", DoQuitConfirm);
    }

    void DoQuitConfirm(PopupEndResult ret)
    {
        if (ret == PopupEndResult.YES)
        {
            StartCoroutine(stopAndQuit());
        }
    }

    /// <summary>
    /// Shuts the connection down first, then waits 0.2 seconds of scaled game time before quitting
    /// the application.
    /// </summary>
    IEnumerator stopAndQuit()
    {
        CS_Main.Instance.g_commModule.Shutdown();
        yield return new WaitForSeconds(0.2f);
        Application.Quit();
    }

    //Character
    public void On_UserCreateCharacterOK(int charaID)
    {
        GUI_CharacterChoose panelComp = PanelManagerCtrl.GetPanelComponent<GUI_CharacterChoose>("ChooseCharacter_Panel");
        panelComp.On_UserCreateCharacterOK(charaID);
    }

    /// <summary>
    /// Only forwards the map id to onChangeRoomMap subscribers. Nothing here stores the map.
    /// </summary>
    public void ChangeRoomMap(int mapID)
    {
        if (onChangeRoomMap != null)
        {
            onChangeRoomMap(mapID, false);
        }
    }

    //Room Functions
    public void On_JoinRoomOK()
    {
        if (onJoinRoomOK != null)
        {
            onJoinRoomOK();
        }

        if (m_InQuickGame)
        {
            PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");

            m_InQuickGame = false;
        }
        // Training rooms get no panel change or popup here at all.
        if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train)
        {
            // Inside a tournament the wait popup is shown instead of the room panel. When the
            // player was flagged busy, one panel is popped first and the flag is cleared.
            if (PlayerInfomation.Instance.InTournament)
            {
                if (PlayerInfomation.Instance.IsBusy)
                {
                    PanelManagerCtrl.MoveBack();
                    PlayerInfomation.Instance.IsBusy = false;
                }
                GUI_PopUpManager.Instance.ShowWaitPopup();
            }
            else
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                PanelManagerCtrl.BringIn("Room_Panel");
                int mapID = (int)PlayerInfomation.Instance.RoomSetting.mapIDs[0];
                // A bet room warns the player with the stake. Money type 1 gets a plain gold
                // prefix, and any other type gets a coloured one: a stake of 200 with type 1
                // becomes "#$Gold#200" inside the Warn_BetRoom text.
                if (PlayerInfomation.Instance.RoomSetting.moneyVal > 0)
                {
                    string betting = PlayerInfomation.Instance.RoomSetting.moneyVal.ToString();
                    if (PlayerInfomation.Instance.RoomSetting.moneyType.Get() == 1)
                    {
                        betting = "#$Gold#" + betting;
                    }
                    else
                    {
                        betting = "[ffdd00]#$Gold#[-]" + betting;
                    }
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Warn_BetRoom"), betting), null);
                }
            }
        }
    }

    void PVEUnlockPopupDelegate(PopupEndResult res)
    {
        // Unity's overloaded == reports a destroyed MonoBehaviour as null. This guard stops a late
        // popup callback from running on a destroyed menu object, and the other popup delegates
        // below use the same guard.
        if (this == null) return;

        if (res == PopupEndResult.YES)
        {
            // Requests the cooldown unlock for the first map listed in the current room settings.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockMapCDTime((int)PlayerInfomation.Instance.RoomSetting.mapIDs[0]));
        }
    }

    /// <summary>
    /// The room id and settings arguments are not read. The decision rests only on the stored room
    /// settings and the tournament flag.
    /// </summary>
    public void On_CreateRoomOK(int roomID, SRoomSettingInfo roomSettingInfo)
    {
        if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train && !PlayerInfomation.Instance.InTournament)
        {
            PanelManagerCtrl.BringIn("Room_Panel");
            PanelManagerCtrl.DestroyDialog("CreateRoom_Dlg");
        }
    }

    /// <summary>
    /// Hands the team id to the password dialog, passing true as Show's second argument.
    /// </summary>
    public void ProcessJoinTeam(int teamID)
    {
        GUI_RoomPassword comp = PanelManagerCtrl.GetDialogComponent<GUI_RoomPassword>("RoomPassword_Dlg");
        comp.Show(teamID, true);
    }

    public void On_QuickJoinRoomOK(SRoomSettingInfo roomSettingInfo, SRoomPlayerInfo roomPlayerInfo)
    {
        // A null player info returns before any state change, so onQuickJoinRoomOK subscribers are
        // not told either.
        if (roomPlayerInfo == null)
        {
            return;
        }

        // The equipment cache is cleared and refilled with only this player's entry, keyed by
        // nickname.
        PlayerInfomation.Instance.AllPlayerEquipment.Clear();
        PlayerInfomation.Instance.AllPlayerEquipment.Add(roomPlayerInfo.nickname, roomPlayerInfo.simpleEquipmentlist);

        PlayerInfomation.Instance.RoomStatus.GameType = roomSettingInfo.gameType;

        // When bit value 4 of playerBool is clear, a 5-second timer is started by name. Starting
        // it by its string name lets code call StopCoroutine("startQuickMatchTimer") to cancel it.
        if ((roomPlayerInfo.playerBool & 4) == 0)
        {
            StartCoroutine("startQuickMatchTimer");
        }

        if (onQuickJoinRoomOK != null)
        {
            onQuickJoinRoomOK(roomSettingInfo, roomPlayerInfo);
        }
    }

    /// <summary>
    /// After 5 seconds of scaled game time it sends StartCombat unconditionally. Nothing in this
    /// method checks whether combat has already begun.
    /// </summary>
    IEnumerator startQuickMatchTimer()
    {
        yield return new WaitForSeconds(5.0f);

        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.StartCombat());
    }

    public void SetupQuickMatch()
    {
        m_InQuickGame = true;
    }

    /// <summary>
    /// Subscribers run first. Then quick-game mode closes its search dialog, while a normal room
    /// cancels the room panel's countdown, but only when that panel is the current one.
    /// </summary>
    public void On_OnCombatStart()
    {
        if (onCombatStart != null)
        {
            onCombatStart();
        }
        LogManager.Log_Debug("On_OnCombatStart");
        if (m_InQuickGame)
        {
            m_InQuickGame = false;
            PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
        }
        else
        {
            if (PanelManagerCtrl.CurrentPanel.name == "Room_Panel")
            {
                GUI_InRoomPanel temp = PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel");
                temp.CancelCountDown();
            }
        }

        // The return value of GetPanel is not used here.
        PanelManagerCtrl.GetPanel("InGameMenu_Panel");

        GUI_ToolTipManager.Instance.HideAll();
        GUI_PopUpManager.Instance.HideWaitPopup();
    }

    public void ReadyReset()
    {
        if (onReadyReset != null)
        {
            onReadyReset();
        }
    }

    //Inventory Functions    
    public void On_SendBagInfo(SBagGroup baggroupinfo)
    {
        // Stays -1 when the equipment bag has no item in slot 0, and that value is what reaches
        // MainWeaponId.
        int nWeaponID = -1;

        LogManager.Log_Info("--- Equipped Items --- ");
        // Slots 0 and 1 are mirrored into the character's simple equipment list, but only when no
        // entry for that part exists yet. An existing entry is left as it is, even if it differs
        // from the bag.
        foreach (SItemInfo info in baggroupinfo.equipbag.iteminfos)
        {
            ItemData data = ItemManager.Instance.Items[info.ID];
            if (info.slot == 0)
            {
                nWeaponID = info.ID;
                bool found = false;
                vectorPlayerSimpleEquipment simpleequips = PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist;
                for (int i = 0; i < simpleequips.Count; i++)
                {
                    if (((SPlayerSimpleEquipment)simpleequips[i]).part == 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    SPlayerSimpleEquipment equip = new SPlayerSimpleEquipment();
                    equip.itemflag = info.flag;
                    equip.itemID = info.ID;
                    equip.itemSkin = GetSkinID(info);
					equip.part = 0;
                    simpleequips.Add(equip);
                }
            }
            else if (info.slot == 1)
            {
                bool found = false;
                vectorPlayerSimpleEquipment simpleequips = PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist;
                for (int i = 0; i < simpleequips.Count; i++)
                {
                    if (((SPlayerSimpleEquipment)simpleequips[i]).part == 1)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    SPlayerSimpleEquipment equip = new SPlayerSimpleEquipment();
                    equip.itemflag = info.flag;
                    equip.itemID = info.ID;
                    equip.itemSkin = GetSkinID(info);
                    equip.part = 1;
                    simpleequips.Add(equip);
                }
            }
            // Every equipped item is added by slot without clearing EquipmentDict first. Of the
            // four dictionaries filled here, only PlayerBagItemDict is cleared.
            PlayerInfomation.Instance.EquipmentDict.Add(info.slot, info);
        }

        PlayerInfomation.Instance.MainWeaponId = nWeaponID;
        PlayerInfomation.Instance.PlayerBagItemDict.Clear();
        // Bag capacity is taken from the first base bag only.
        PlayerInfomation.Instance.BagCapacity = (int)baggroupinfo.basebag1.capacity;
        LogManager.Log_Info("--- Bag 1 Items --- ");
        foreach (SItemInfo info in baggroupinfo.basebag1.iteminfos)
        {
            LogManager.Log_Debug(ItemManager.Instance.Items[info.ID].ToString() + " slot=" + info.slot);
            PlayerInfomation.Instance.PlayerBagItemDict.Add(info.slot, info);
        }

        // The second base bag fills DecoBagItemDict and the home bag fills DecoHomeItemDict. These
        // are the same dictionaries On_NotifyItemUpdate maps to HomeBag and HomeEquipBag.
        LogManager.Log_Info("--- Bag 2 Items --- " + baggroupinfo.basebag2.bagID);
        foreach (SItemInfo info in baggroupinfo.basebag2.iteminfos)
        {
            LogManager.Log_Debug(ItemManager.Instance.Items[info.ID].ToString());
            PlayerInfomation.Instance.DecoBagItemDict.Add(info.slot, info);
        }

        LogManager.Log_Info("--- Home Deco Items --- " + baggroupinfo.homebag.bagID);
        foreach (SItemInfo info in baggroupinfo.homebag.iteminfos)
        {
            LogManager.Log_Debug(ItemManager.Instance.Items[info.ID].ToString());
            PlayerInfomation.Instance.DecoHomeItemDict.Add(info.slot, info);
        }
    }
    //Equip&Attribute
    public void On_UpdateCharacterAttribute(vectorSCharacterAttributeInfos attrData)
    {
        // Only the final attribute value is stored, cast to int. The base value is only logged.
        foreach (SCharacterAttributeInfo info in attrData)
        {
            AttribTypeEnum type = new AttribTypeEnum(info.attrID);
            LogManager.Log_Info("Attrib : " + type.GetString() + " baseValue: " + info.baseattrVal + " finalValue: " + info.finalattrVal);

            PlayerInfomation.Instance.PlayerAttributes.SetValue(type, (int)info.finalattrVal);
        }

        if (onUpdateCharacterAttribute != null)
        {
            onUpdateCharacterAttribute();
        }
    }

    /// <summary>
    /// Overwrites level and experience, then asks UnlockManager to re-check unlocks before
    /// listeners run, so they see the new state.
    /// </summary>
    public void On_UpdateCharacterExp(int level, int exp, int nextexp)
    {
        LogManager.Log_Debug("On_UpdateCharacterExp --- Level: " + level + " Exp: " + exp + " Needed Exp: " + nextexp);
        LogManager.Log_Debug("Current Info --- Level: " + PlayerInfomation.Instance.Level + " Exp: " 
            + PlayerInfomation.Instance.CurrentExp + " Needed Exp: " + PlayerInfomation.Instance.NeededExp);

        PlayerInfomation.Instance.Level = level;
        PlayerInfomation.Instance.CurrentExp = exp;
        PlayerInfomation.Instance.NeededExp = nextexp;

        UnlockManager.Instance.CheckUnlock();

        if (onUpdateCharacterExp != null)
        {
            onUpdateCharacterExp();
        }
    }

    public void On_UpdatePvPExp(ulong pvpExp)
    {
        // The ulong difference is cast to long. With the default unchecked arithmetic a drop from
        // 500 to 400 wraps and then casts to -100, and a rise from 500 to 650 adds 150 to
        // GainPvpExp.
        long gained = (long)(pvpExp - PlayerInfomation.Instance.TotalPvpExp);
        PlayerInfomation.Instance.GainPvpExp += gained;
        PlayerInfomation.Instance.TotalPvpExp = pvpExp;
    }

    public void On_UpdateCharEnergy()
    {
        if (onUpdateCharEnergy != null)
        {
            onUpdateCharEnergy();
        }
    }

    public void On_NotifyItemSwap(byte srcbagID, uint srcslot, byte dstbagID, uint dstslot)
    {
        // Listeners are notified before the simple equipment list is rebuilt, so during the
        // callback they still see the old list.
        if (onNotifyItemSwap != null)
        {
            onNotifyItemSwap(srcbagID, srcslot, dstbagID, dstslot);
        }

        // A swap involving the home bag on either side leaves the character's equipment untouched.
        if (dstbagID == GUI_Inventory.HomeBag || srcbagID == GUI_Inventory.HomeBag) // Home Bag
        {
            return;
        }
        else
        {
            //CHARACTER EQUIPSLOT
            vectorPlayerSimpleEquipment simpleequips = PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist;
            // The simple equipment list is rebuilt from scratch out of EquipmentDict. Each slot
            // number becomes the part, and the skin comes from GetSkinID.
            simpleequips.Clear();
            List<SItemInfo> equipList = GetCurrentEquipmentList();
            foreach (SItemInfo info in equipList)
            {
                SPlayerSimpleEquipment equip = new SPlayerSimpleEquipment();
                equip.part = (byte)info.slot;
                equip.itemID = (ushort)info.ID;
                equip.itemflag = info.flag;
                equip.itemSkin = GetSkinID(info);
                simpleequips.Add(equip);
            }
        }
    }

    public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
    {
        // For the main bag an existing slot is replaced in place. A new slot is added and counted
        // as a new item, and the bag notification flag is set in both cases.
        if (bagID == GUI_Inventory.MainItemBag)
        {
            if (PlayerInfomation.Instance.PlayerBagItemDict.ContainsKey(iteminfo.slot))
            {
                PlayerInfomation.Instance.PlayerBagItemDict[iteminfo.slot] = iteminfo;
            }
            else
            {
                PlayerInfomation.Instance.PlayerBagItemDict.Add(iteminfo.slot, iteminfo);
                // New-item counters are grouped by type: weapons go to index 0; belts, rings,
                // necklaces, wings and avatars to 1; cards to 2; gems, boosters, item skins,
                // treasures and materials to 3. Other types are not counted.
                switch ((ItemType)ItemManager.Instance.Items[iteminfo.ID].Type)
                {
                    case ItemType.WEAPON:
                        PlayerInfomation.Instance.NewItemCount[0]++; break;
                    case ItemType.BELT:
                        PlayerInfomation.Instance.NewItemCount[1]++; break;
                    case ItemType.RING:
                        PlayerInfomation.Instance.NewItemCount[1]++; break;
                    case ItemType.NECKLACE:
                        PlayerInfomation.Instance.NewItemCount[1]++; break;
                    case ItemType.WING:
                        PlayerInfomation.Instance.NewItemCount[1]++; break;
                    case ItemType.CARD:
                        PlayerInfomation.Instance.NewItemCount[2]++; break;
                    case ItemType.GEM:
                        PlayerInfomation.Instance.NewItemCount[3]++; break;
                    case ItemType.BOOSTER:
                        PlayerInfomation.Instance.NewItemCount[3]++; break;
                    case ItemType.ITEMSKIN:
                        PlayerInfomation.Instance.NewItemCount[3]++; break;
                    case ItemType.TREASURE:
                        PlayerInfomation.Instance.NewItemCount[3]++; break;
                    case ItemType.MATERIAL:
                        PlayerInfomation.Instance.NewItemCount[3]++; break;
                    case ItemType.AVATAR:
                        PlayerInfomation.Instance.NewItemCount[1]++; break;
                }
            }
            PanelTutorial.Instance.SetBagNotify(true);
        }

        // This chain is separate from the main-bag check above. Remove then Add replaces whatever
        // sat in the slot in each of the home dictionaries.
        if (bagID == GUI_Inventory.HomeBag) //HOME BAG
        {
            if (PlayerInfomation.Instance.DecoBagItemDict.ContainsKey(iteminfo.slot))
            {
                PlayerInfomation.Instance.DecoBagItemDict.Remove(iteminfo.slot);
            }
            PlayerInfomation.Instance.DecoBagItemDict.Add(iteminfo.slot, iteminfo);
        }
        else if (bagID == GUI_Inventory.HomeEquipBag) //HOME DECO
        {
            if (PlayerInfomation.Instance.DecoHomeItemDict.ContainsKey(iteminfo.slot))
            {
                PlayerInfomation.Instance.DecoHomeItemDict.Remove(iteminfo.slot);
            }
            PlayerInfomation.Instance.DecoHomeItemDict.Add(iteminfo.slot, iteminfo);
        }
        else if (bagID == GUI_Inventory.EquipmentBag)    // Equipment Bag, needs to update main character equip list
        {
            // The equipment bag also updates the character's simple equipment entry whose part
            // equals the slot, changing it in place, or appends a new entry when no part matches.
            vectorPlayerSimpleEquipment simpleequips = PlayerInfomation.Instance.m_myCharacterData[PlayerInfomation.Instance.CharacterID].simpleEquipmentlist;

            bool found = false;
            foreach (SPlayerSimpleEquipment equip in simpleequips)
            {
                if (equip.part == iteminfo.slot)
                {
                    equip.itemflag = iteminfo.flag;
                    equip.itemID = iteminfo.ID;
                    equip.itemSkin = GetSkinID(iteminfo);
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                SPlayerSimpleEquipment equip = new SPlayerSimpleEquipment();
                equip.itemflag = iteminfo.flag;
                equip.itemID = iteminfo.ID;
                equip.itemSkin = GetSkinID(iteminfo);
                equip.part = (byte)iteminfo.slot;
                simpleequips.Add(equip);
            }
            if (PlayerInfomation.Instance.EquipmentDict.ContainsKey(iteminfo.slot))
            {
                PlayerInfomation.Instance.EquipmentDict.Remove(iteminfo.slot);
            }
            PlayerInfomation.Instance.EquipmentDict.Add(iteminfo.slot, iteminfo);
        }

        // Listeners run for every bag id, including ones none of the branches above recognised.
        if (onNotifyItemUpdate != null)
        {
            onNotifyItemUpdate(bagID, iteminfo);
        }
    }

    public void On_NotifyItemDestroy(byte bagID, uint slot)
    {
        // Stays ANY unless the item came from the main bag. There the type must be read from the
        // dictionary before the entry is removed.
        ItemType type = ItemType.ANY;
        if (bagID == GUI_Inventory.HomeBag)     // Home Deco Bag
        {
            PlayerInfomation.Instance.DecoBagItemDict.Remove((int)slot);
        }
        else if (bagID == GUI_Inventory.HomeEquipBag)     // Home Deco Equip
        {
            PlayerInfomation.Instance.DecoHomeItemDict.Remove((int)slot);
        }
        else if (bagID == GUI_Inventory.EquipmentBag) // Equipment
        {
            PlayerInfomation.Instance.EquipmentDict.Remove((int)slot);
            // Equipment slots 11 to 16 inclusive also notify GameUI through CardItemDestroyed.
            if (slot >= 11 && slot <= 16)
            {
                GameUI.Instance.CardItemDestroyed((int)slot);
            }
        }
        else if (bagID == GUI_Inventory.MainItemBag) // Personal Bag
        {
            if (PlayerInfomation.Instance.PlayerBagItemDict.ContainsKey((int)slot) == false)
            {
                LogManager.Log_Error("not contain slot:" + slot);
            }
            type = (ItemType)ItemManager.Instance.Items[PlayerInfomation.Instance.PlayerBagItemDict[(int)slot].ID].Type;
            PlayerInfomation.Instance.PlayerBagItemDict.Remove((int)slot);
        }

        if (onNotifyItemDestroy != null)
        {
            onNotifyItemDestroy(bagID, slot, type);
        }
    }

    public void On_EquipErrorFailed()
    {
        if (onEquipErrorFailed != null)
        {
            onEquipErrorFailed();
        }
    }

    public void On_SwapItemFailed(EServerErrorType reason)
    {
        LogManager.Log_Error("On_SwapItemFailed Error: " + reason.GetString());
    }

    public void On_UserSelectItem(ItemType type)
    {
        if (onUserSelectItem != null)
        {
            onUserSelectItem(type);
        }
    }

    public void On_UserClickItem(SItemInfo info, int bagID)
    {
        if (onUserClickItem != null)
        {
            onUserClickItem(info, bagID);
        }
    }

    public void On_RepairOver()
    {
        if (onRepairOver != null)
        {
            onRepairOver();
        }
    }

    public void On_GameEnd(List<Player> winners, List<Player> losers, Player me, int rewardItemID)
    {
    }

    public void StopMatchEndCoroutine()
    {
        GUI_MatchEnd matchEnd = PanelManagerCtrl.GetDialogComponent<GUI_MatchEnd>("MatchEnd_Dlg");
        matchEnd.StopMenuCoroutine();
    }

    /// <summary>
    /// Passes the tutorial result to the match-end dialog, then saves TutorialFinished as "yes" in
    /// PlayerPrefs and flushes it to disk.
    /// </summary>
    public void On_TutorialEnd(Player me)
    {
        GUI_MatchEnd matchEnd = PanelManagerCtrl.GetDialogComponent<GUI_MatchEnd>("MatchEnd_Dlg");

        matchEnd.On_TutorialEnd(me);

        PlayerPrefs.SetString("TutorialFinished", "yes");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The items are only logged here. The chest dialog receives the coin amount and the full item
    /// list, and then the ChestOpen sound plays on this object.
    /// </summary>
    public void On_OpenTreasureBoxOK(int coin, vectorItemInfos iteminfos)
    {
        foreach (SItemInfo info in iteminfos)
        {
            LogManager.Log_Info(ItemManager.Instance.Items[info.ID].ToString());
        }

        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_TreasureChest chestPopup = PanelManagerCtrl.GetDialogComponent<GUI_TreasureChest>("TreasureBox_Dlg");

        chestPopup.Show(coin, iteminfos);

        SoundManager.Instance.UISounds.Play("ChestOpen", this.gameObject);
    }

    public void On_DestroyItemInBox(uint slot)
    {
        if (onDestroyItemInBox != null)
        {
            onDestroyItemInBox(slot);
        }
    }

    public void On_CloseTreasureBoxResult(EServerErrorType result)
    {
        // A non-zero code is logged as an error, but listeners are told either way and must check
        // the result themselves.
        if (result.Get() != 0)
        {
            LogManager.Log_Error("On_CloseTreasureBoxResult Error: " + result.GetString());
        }

        if (onCloseTreasureBoxResult != null)
        {
            onCloseTreasureBoxResult(result);
        }
    }

    public void On_MoveItemFromBoxFailed(EServerErrorType reason)
    {
        LogManager.Log_Error(" On_MoveItemFromBoxFailed Error: " + reason.GetString());
    }

    public void On_MoveAllItemFromBoxOK()
    {
        PanelManagerCtrl.DestroyDialog("TreasureBox_Dlg");
    }

    //Chat Message
    public void On_ChatRefreshChannels()
    {
        if (onChatResetChannel != null)
        {
            onChatResetChannel();
        }
    }

    public void On_ChatResponse(EChatType chatType, string senderName, string chatMsg)
    {
        // An empty or null sender on chat types 5 and 6 is shown as "System". On_UpdateMapCDTime
        // relies on this by sending type 6 with an empty sender.
        if (string.IsNullOrEmpty(senderName))
        {
            if (chatType.Get() == 5 || chatType.Get() == 6)
            {
                senderName = "System";
            }
        }

        if (onChatResponse != null)
        {
            onChatResponse(chatType, senderName, chatMsg);
        }
    }

    public void On_ChatFailed(EServerErrorType reason)
    {
        if (onChatFailed != null)
        {
            onChatFailed(reason);
        }
    }

    /// <summary>
    /// An active game scene is replaced by EmptyScene and its UI hidden before the player state is
    /// reset, and the panel stack is then cleared back to the login panel.
    /// </summary>
    public void On_LogOut()
    {
        if (MainGame.Instance != null)
        {
            Application.LoadLevel("EmptyScene");
            GameUI.Instance.SetUIVisable(false);
        }

        PlayerInfomation.Instance.Reset();
        PlayerInfomation.Instance.m_myCharacterData.Clear();
        PlayerInfomation.Instance.hasLogin = false;
        // A logout the user asked for leaves DisConnected false, while any other logout sets it
        // true. The by-user flag is then reset so the next logout starts from false.
        PlayerInfomation.Instance.DisConnected = !PlayerInfomation.Instance.DisConnectedByUser;
        PlayerInfomation.Instance.DisConnectedByUser = false;
        PlayerInfomation.Instance.InRoom = false;
        PlayerInfomation.Instance.InTournament = false;
        PlayerInfomation.Instance.IsBusy = false;
        PlayerInfomation.Instance.InTeam = false;

        LogManager.Log_Warn("InRoom false");

        PanelManagerCtrl.ClearAll();
        PanelManagerCtrl.BringIn("Login_Panel");
    }

    public void On_UserLeaveWorldResult(EServerErrorType result)
    {
        PlayerInfomation.Instance.Reset();
    }

    public void On_ConfirmDialogue(PopupEndResult result)
    {
        if (this == null) return;

        if (result == PopupEndResult.YES)
        {
            GameUI.FullScree = true;
        }
    }

    public void CheckFullScreen()
    {
    }

    public void RefreshCharacterManagementInfo()
    {
        GUI_CharacterChoose panel = PanelManagerCtrl.GetPanelComponent<GUI_CharacterChoose>("ChooseCharacter_Panel");
        panel.Refresh(0);
    }

    public void On_UpdateMoneyInfo(SMoneyInfo money)
    {
        LogManager.Log_Info("On_UpdateMoneyInfo");

        // The float text appears only during a game and only when coins grow: from 100 to 150 it
        // shows "Coin +50". The difference is computed before MoneyInfo is overwritten, so this
        // order is required.
        if (MainGame.Instance != null && money.coin > PlayerInfomation.Instance.MoneyInfo.coin)
        {
            GameUI.Instance.ShowPlayerFloatText("Coin +" + (money.coin - PlayerInfomation.Instance.MoneyInfo.coin));
        }


        PlayerInfomation.Instance.MoneyInfo = money;
        if (onUpdateMoneyInfo != null)
        {
            onUpdateMoneyInfo();
        }
    }
    public void On_UpdateCharSpirit()
    {
        if (onUpdateCharSpirit != null)
        {
            onUpdateCharSpirit();
        }
    }
    public void On_BuyItemFailed(EServerErrorType reason)
    {
        if (onBuyItemFailed != null)
        {
            onBuyItemFailed(reason);
        }
    }

    public void On_GiftItemResult(EServerErrorType reason)
    {
        if (onGiftItemResult != null)
        {
            onGiftItemResult(reason);
        }
    }

    /// <summary>
    /// Returns a new list copied from EquipmentDict's values, so adding to or removing from the
    /// list leaves the dictionary unchanged.
    /// </summary>
    public List<SItemInfo> GetCurrentEquipmentList()
    {
        return new List<SItemInfo>(PlayerInfomation.Instance.EquipmentDict.Values);
    }

    public List<SItemInfo> GetCurrentBagItemList()
    {
        List<SItemInfo> infos = new List<SItemInfo>();
        foreach (KeyValuePair<int, SItemInfo> kvp in PlayerInfomation.Instance.PlayerBagItemDict)
        {
            infos.Add(kvp.Value);
        }
        return infos;
    }

    //Crafting

    public void On_CraftingItemOK(byte bagID, SItemInfo iteminfo)
    {
        // A crafted item is first stored through the normal item-update path, which also raises
        // onNotifyItemUpdate, and only then is onCraftingItemOK raised.
        On_NotifyItemUpdate(bagID, iteminfo);
        if (onCraftingItemOK != null)
        {
            onCraftingItemOK();
        }
    }
    public void On_CraftingItemFailed(EServerErrorType reason)
    {
        if (onCraftingItemFailed != null)
        {
            onCraftingItemFailed(reason);
        }
    }
    public void On_DecomposeGemResult(EServerErrorType result)
    {
        if (onDecomposeGemResult != null)
        {
            onDecomposeGemResult(result);
        }
    }

    public void On_CraftingWingOK(byte bagID, SItemInfo iteminfo)
    {
        if (onCraftingWingOK != null)
        {
            onCraftingWingOK(bagID,iteminfo);
        }
    }
    public void On_CraftingEpicOK(byte bagID, SItemInfo iteminfo)
    {
        if (onCraftingEpicOK != null)
        {
            onCraftingEpicOK(bagID, iteminfo);
        }
    }
    public void On_SaleItemFailed(EServerErrorType reason)
    {
        LogManager.Log_Error("Could not sell the item. " + reason.GetString());
    }
    /// <summary>
    /// Both arguments are ignored, and onSendMailOK is raised whatever the result code says.
    /// </summary>
    public void On_SendMailResult(SMailInfo mailInfo, EServerErrorType result)
    {
        if (onSendMailOK != null)
        {
            onSendMailOK();
        }
    }
    public void On_MailStateChange()
    {
        if (onMailStateChange != null)
        {
            onMailStateChange();
        }
    }
    
    public void On_RequestDayWardOK(int day)
    {
        GUI_DailyGift giftpage = PanelManagerCtrl.GetDialogComponent<GUI_DailyGift>("DailyGift_Dlg");
        giftpage.Show(day);
    }

    /// <summary>
    /// The success text goes through the chat path as type 6 with no sender, so it appears from
    /// "System".
    /// </summary>
    public void On_UpdateMapCDTime()
    {
        On_ChatResponse(new EChatType(6), string.Empty, Localization.instance.Get("Success_MapUnlock"));
    }

    public void On_AckLeaderboard(LeaderboardEnum type, SLeaderboardTable leaderboardtable)
    {
        if (onAckLeaderboard != null)
        {
            onAckLeaderboard(type, leaderboardtable);
        }
    }
    

    public void On_GetCharDetailsInfoResult(SPlayerDetailsInfo charDetailsInfo)
    {
        m_CharDetailsInfo = charDetailsInfo;
        // Details for the player's own character are copied into PlayerInfomation as well. Details
        // for other characters stay only in m_CharDetailsInfo.
        if (charDetailsInfo.ID == PlayerInfomation.Instance.CharacterID)   // own details
        {
            PlayerInfomation.Instance.CharDetailsInfo = charDetailsInfo;
        }
        if (onGetCharDetailsInfoResult != null)
        {
            onGetCharDetailsInfoResult();
        }
    }

    public void On_VisitHomeOK(SPlayerHomeInfo info)
    {
        if (onVisitHomeOK != null)
        {
            onVisitHomeOK(info);
        }
    }

    public void RefreshHomeDecoPanel()
    {
        GUI_HomeDecoration.Instance.UpdateItem();
    }

    public void On_SearchMarketItemsResult(vectorMarketItemInfo itemInfoVec, int curPageIdx)
    {
        if (onSearchMarketItemsResult != null)
        {
            onSearchMarketItemsResult(itemInfoVec, curPageIdx);
        }
    }
    /// <summary>
    /// Only the localized text for the result code is shown. Seller, slot and price are not used.
    /// </summary>
    public void On_BuyMarketItemResult(EServerErrorType result, int sellerID, int slotID, int price)
    {
        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
    }
    public void On_SendMarketItems(vectorMarketItemInfo itemVec)
    {
        // PlayerInfomation receives the item list before the onSendMarketItems subscribers do.
        PlayerInfomation.Instance.On_SendMarketItems(itemVec);

        if (onSendMarketItems != null)
        {
            onSendMarketItems(itemVec);
        }
    }
    public void On_SellToMarketSucceed(short srcBagID, uint srcSlot, SMarketItemInfo marketItemInfo)
    {
        PlayerInfomation.Instance.MarketItemBag.Add(marketItemInfo);

        if (onSellToMarketSucceed != null)
        {
            onSellToMarketSucceed(srcBagID, srcSlot, marketItemInfo);
        }
    }
    public void On_CancelMarketSell(int slotID)
    {
        if (onCancelMarketSell != null)
        {
            onCancelMarketSell(slotID);
        }
    }

    //move Epic item from bag to market bag 
    public void On_MoveToBagResult(int slot)
    {
        int index = PlayerInfomation.Instance.MarketItemBag.FindIndex(x => x.slotID == slot);
        if (index > -1)
        {
            PlayerInfomation.Instance.MarketItemBag.RemoveAt(index);
        }
        else
        {
            LogManager.Log_Error("Item not found !");
        }

        if (onMoveToBagResult != null)
        {
            onMoveToBagResult(slot);
        }

    }

    /// <summary>
    /// Uses the same lookup as On_MoveToBagResult. A sold item leaves MarketItemBag before
    /// subscribers receive the buyer's details.
    /// </summary>
    public void On_ItemSelledNotify(int slotID, int price, int buyerID, string buyerName)
    {
        int index = PlayerInfomation.Instance.MarketItemBag.FindIndex(x => x.slotID == slotID);
        if (index > -1)
        {
            PlayerInfomation.Instance.MarketItemBag.RemoveAt(index);
        }
        else
        {
            LogManager.Log_Error("Item not found !");
        }

        if (onItemSelledNotify != null)
        {
            onItemSelledNotify(slotID, price, buyerID, buyerName);
        }
    }

    public void On_ItemTimeoutNotify(int slotID)
    {
        if (onItemTimeoutNotify != null)
        {
            onItemTimeoutNotify(slotID);
        }
    }

    public void On_SearchMarketMoneyItemsResult(vectorMarketMoneyInfo itemInfoVec, int curPageIdx)
    {
        if (onSearchMarketMoneyItemsResult != null)
        {
            onSearchMarketMoneyItemsResult(itemInfoVec, curPageIdx);
        }
    }
    public void On_MarketMoneyItemUpdate()
    {
        if (onMarketMoneyItemUpdate != null)
        {
            onMarketMoneyItemUpdate();
        }
    }

    public void On_QuickJoinRoomFailed(EServerErrorType errType)
    {
        // Code 33 offers a match against an AI player, and FindRobotDelegate handles the answer.
        // Any other code cancels the search through the quick-game dialog.
        if (errType.Get() == 33)
        {
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, "Cannot find suitable players, do you wish to play with an AI player? [ffff00]You will not get pvp exp but you can still get exp and treasure box[ffff00]", FindRobotDelegate);
        }
        else
        {
            GUI_QuickGame comp = PanelManagerCtrl.GetDialogComponent<GUI_QuickGame>("QuickGameSearch_Dlg");
            comp.CancelQuickGame();
        }
    }
    void PopupQuickJoinRoomFailed(PopupEndResult res)
    {
        if (this == null) return;
        PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
    }

    /// <summary>
    /// Starts as an empty map, so CurrentActivityInfos returns an empty collection before the first
    /// server reply. Each reply replaces the reference instead of merging into it.
    /// </summary>
    private mapActivityInfos m_CurrentActivityInfos = new mapActivityInfos();
    public mapActivityInfos CurrentActivityInfos
    {
        get
        {
            return m_CurrentActivityInfos;
        }
    }
    public void On_AckCurrentActivity(mapActivityInfos mapActivityInfos)
    {
        m_CurrentActivityInfos = mapActivityInfos;
        if (onAckCurrentActivity != null)
        {
            onAckCurrentActivity(mapActivityInfos);
        }
    }

    /// <summary>
    /// Opens the tournament dialog first, then requests the current activity list, which arrives
    /// later through On_AckCurrentActivity.
    /// </summary>
    public void ShowTournament()
    {
        PanelManagerCtrl.ShowDialog("Tournament_Dlg");
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestCurrentActivity());
    }
    public void Charge()
    {
        PanelManagerCtrl.ShowDialog("Charge_Dlg");
    }

    public void On_RechargeGold(int gold)
    {
        
    }   

    void FurnanceUnlockPopupDelegate(PopupEndResult res)
    {
        if (this == null) return;
        PanelManagerCtrl.BringIn("Crafting_Panel",UIPanelManager.MENU_DIRECTION.MENU_DIRECTION_RIGHT);
    }

    /// <summary>
    /// Starts empty and is replaced wholesale by On_SendDayMissionTrackInfos.
    /// On_UpdateDayMissionTrackInfo and On_ChangeDayMissionOK only notify listeners and leave this
    /// collection as it is.
    /// </summary>
    private vectorMissionTrackInfos m_CurrentDayMissionInfos = new vectorMissionTrackInfos();
    public vectorMissionTrackInfos CurrentDayMissionInfos
    {
        get
        {
            return m_CurrentDayMissionInfos;
        }
    }

    public void On_SendDayMissionTrackInfos(vectorMissionTrackInfos trackinfos)
    {
        m_CurrentDayMissionInfos = trackinfos;
        if (onSendDayMissionTrackInfos != null)
        {
            onSendDayMissionTrackInfos(m_CurrentDayMissionInfos);
        }
    }

    public void On_UpdateDayMissionTrackInfo(SMissionTrackInfo trackinfo)
    {
        if (onUpdateDayMissionTrackInfo != null)
        {
            onUpdateDayMissionTrackInfo(trackinfo);
        }
    }

    public void On_AckDayMissionReward(EServerErrorType result, int ID)
    {
        if (onAckDayMissionReward != null)
        {
            onAckDayMissionReward(result, ID);
        }
    }

    public void On_ChangeDayMissionOK(int ID, SMissionTrackInfo trackinfo)
    {
        if (onChangeDayMissionOK != null)
        {
            onChangeDayMissionOK(ID, trackinfo);
        }
    }

    public void On_CreateRoomFailed(EServerErrorType reason)
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        // Code 166 offers to unlock the map for the gold price of the map picked in
        // GUI_CreateRoom, and UnlockVerifyDelegate handles the answer. Code 165 formats the
        // message with that map's level, and any other code shows the plain localized text.
        if (reason.Get() == 166)
        {
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty,
                    Localization.instance.Get(reason.GetString()) +
                    string.Format("\nDo you want spend [ffdd00]#$Gold#[-]{0} to unlock this map? ", DataManager.Instance.LevelData[GUI_CreateRoom.GetMapID()].Gold), UnlockVerifyDelegate);
        }
        else if (reason.Get() == 165)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", string.Format(Localization.instance.Get(reason.GetString()), DataManager.Instance.LevelData[GUI_CreateRoom.GetMapID()].Level), null);
        }
        else
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
        }
    }
    public void On_JoinRoomFailed(EServerErrorType reason)
    {
        // Codes 23, 27 and 165 and any unlisted code all show the same plain localized error.
        if (reason.Get() == 23) // Room Is Full
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
        }
        else if (reason.Get() == 27) // Pass word error
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
        }
        else if (reason.Get() == 166)
        {
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, 
                    Localization.instance.Get(reason.GetString()) + 
                    string.Format("\nDo you want spend [ffdd00]#$Gold#[-]{0} to unlock this map? ", DataManager.Instance.LevelData[PlayerInfomation.Instance.MapID].Gold), JoinRoomUnlockVerifyDelegate);
        }
        else if (reason.Get() == 165)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
        }
        else if (reason.Get() == 169)
        {
            GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get(reason.GetString()), "NO", "YES", PVEUnlockDelegate);
        }
        else
        {
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
        }
    }
    void PVEUnlockDelegate(PopupEndResult res)
    {
        if (this == null) return;
        if(res == PopupEndResult.YES)
        {
            GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
            // On YES the buy dialog is filled with shop entry 830001 before it is shown, passing
            // false as the second argument of Set.
            buy.Set(new ShopItem(ItemManager.Instance.ShopItems[830001]), false);
            PanelManagerCtrl.ShowDialog("Buy_Dlg");
        }
    }
    void UnlockVerifyDelegate(PopupEndResult res)
    {
        if (this == null) return;

        if (res == PopupEndResult.YES)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockMapCDTime(GUI_CreateRoom.GetMapID()));
        }
    }
    void JoinRoomUnlockVerifyDelegate(PopupEndResult res)
    {
        if (this == null) return;

        if (res == PopupEndResult.YES)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockMapCDTime(PlayerInfomation.Instance.MapID));
        }
    }

    /// <summary>
    /// YES asks the server for a bot match. Any other answer closes the search dialog.
    /// </summary>
    void FindRobotDelegate(PopupEndResult res)
    {
        if (this == null) return;

        if (res == PopupEndResult.YES)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.QuickBot());
        }
        else
        {
            PanelManagerCtrl.DestroyDialog("QuickGameSearch_Dlg");
        }
    }

    /// <summary>
    /// Listeners are told before the lobby panel opens. The panel component is fetched only after
    /// BringIn, then told the join succeeded.
    /// </summary>
    public void On_JoinTournamentOK(int tournamentID)
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        if (onJoinTournamentOK != null)
        {
            onJoinTournamentOK();
        }
        PanelManagerCtrl.BringIn("TornamentLobby_Panel");
        GUI_TournamentLobby panelInfo = PanelManagerCtrl.GetPanelComponent<GUI_TournamentLobby>("TornamentLobby_Panel");
        panelInfo.On_JoinTournamentOK();
    }

    public void On_LeaveTournamentResult(ETournamentResultType resultType, int score)
    {
        PlayerInfomation.Instance.InTeam = false;
        // While still in a room only the room flag is cleared. Otherwise the player is sent back
        // to the arena panel and shown a scored popup when score is above 0.
        if (PlayerInfomation.Instance.InRoom)
        {
            PlayerInfomation.Instance.InRoom = false;
        }
        else
        {
            GUI_PopUpManager.Instance.HideWaitPopup();
            PanelManagerCtrl.MoveBackTo("Arena_Panel");
            PlayerInfomation.Instance.IsBusy = false;
            if (score > 0)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get(resultType.GetString()), score), null);
            }
        }

        // The leave reason and round score are always stored, and the score is added to the
        // running TournamentScore.
        PlayerInfomation.Instance.TournamentLeaveReason = resultType;
        PlayerInfomation.Instance.TournamentScoreGet = score;
        PlayerInfomation.Instance.TournamentScore += score;
        PlayerInfomation.Instance.InTournament = false;
    }

    public void On_TeamListResult(vectorTeamInfos teamrInfoVec) 
    {
        if (onTeamListResult != null)
        {
            onTeamListResult(teamrInfoVec);
        }
    }
    
    public void On_CreateTeamOK(STeamSettingInfo teamSetting, SRoomPlayerInfo teamplayerinfo)
    {
        // Team info is reset with no players, then this player is added as the only member.
        PlayerInfomation.Instance.InitRoomTeamInfo(null);
        PlayerInfomation.Instance.On_UpdataTeamPlayerInfo(teamplayerinfo);
        PlayerInfomation.Instance.RoomTeamName = teamSetting.TeamName;
        if (onCreateTeamOK != null)
        {
            onCreateTeamOK(teamSetting, teamplayerinfo);
        }
    }

    public void On_LeaveTeamResult()
    {
        PlayerInfomation.Instance.InitRoomTeamInfo(null);
        PlayerInfomation.Instance.RoomTeamName = string.Empty;
        if (onLeaveTeamResult != null)
        {
            onLeaveTeamResult();
        }
        
        // Leaving while flagged busy is reported to the player with the Warn_BeKicked message.
        if (PlayerInfomation.Instance.IsBusy)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_BeKicked"), null);
        }
    }

    public void On_JoinTeamOK(vectorRoomPlayerInfo teamPlayerInfoVec, STeamInfo teamInfo)
    {
        PlayerInfomation.Instance.InitRoomTeamInfo(teamPlayerInfoVec);
        PlayerInfomation.Instance.RoomTeamName = teamInfo.TeamName;
        if (onJoinTeamOK != null)
        {
            onJoinTeamOK(teamPlayerInfoVec, teamInfo);
        }
    }

    public void On_UpdateTeamPlayerInfo(SRoomPlayerInfo teamPlayerInfo)
    {
        PlayerInfomation.Instance.On_UpdataTeamPlayerInfo(teamPlayerInfo);
        if (onUpdateTeamPlayerInfo != null)
        {
            onUpdateTeamPlayerInfo(teamPlayerInfo);
        }
    }

    public void On_TournamentRoundPrepare(int roundNum, int time)
	{
        PlayerInfomation.Instance.TournamentRound = roundNum;
        PlayerInfomation.Instance.TourmentStart = true;
        // The start is stored as whole Unix-epoch seconds of SyncTime.UtcNow plus time
        // milliseconds: with time 30000 it is thirty seconds after the current synced time.
        PlayerInfomation.Instance.TournamentInfo.startTime = Convert.ToInt64((SyncTime.UtcNow.AddMilliseconds(time) - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        if (onTournamentRoundPrepare != null)
        {
            onTournamentRoundPrepare(roundNum,time);
        }
    }

    public void On_UpdateTournamentInfo(int teamNum, int roomNum)
    {
        PlayerInfomation.Instance.TournamentTeamNum = teamNum;
        PlayerInfomation.Instance.TournamentRoomNum = roomNum;
        if (onUpdateTournamentInfo != null)
        {
            onUpdateTournamentInfo(teamNum, roomNum);
        }
    }

    public void On_GetAllGuildInfoResult(int allcount, int startpos, vectorGuildInfos guildinfos)
    {
        if (onGetAllGuildInfoResult != null)
        {
            onGetAllGuildInfoResult(allcount, startpos, guildinfos);
        }
    }

    public void On_GetGuildInfo(SGuildInfo info)
    {
        if (onGetGuildInfo != null)
        {
            onGetGuildInfo(info);
        }
    }

    public void On_GetGuildDetailInfoResult()
    {
        if (onGetGuildDetailInfoResult != null)
        {
            onGetGuildDetailInfoResult();
        }
    }

    public void On_GetGuildMemberInfoResult(mapGuildPlayerInfos guildmembers)
    {
        if (onGetGuildMemberInfoResult != null)
        {
            onGetGuildMemberInfoResult(guildmembers);
        }
    }

    public void On_GetGuildApplyInfoResult(mapGuildApplyPlayerInfos applymembers)
    {
        if (onGetGuildApplyInfoResult != null)
        {
            onGetGuildApplyInfoResult(applymembers);
        }
    }

    public void On_ApproveGuildResult(int charID, bool agree)
    {
        if (onApproveGuildResult != null)
        {
            onApproveGuildResult(charID, agree);
        }
    }

    public void On_KickGuildResult(int charID)
    {
        if (onKickGuildResult != null)
        {
            onKickGuildResult(charID);
        }
    }

    public void On_ApplyGuildResult(EServerErrorType result)
    {
        if (onApplyGuildResult != null)
        {
            onApplyGuildResult(result);
        }
    }

    public void On_GetGuildLeaderboardInfosResult(vectorGuildLeaderboardInfos guildleaderboardinfos)
    {
        if (onGetGuildLeaderboardInfosResult != null)
        {
            onGetGuildLeaderboardInfosResult(guildleaderboardinfos);
        }
    }
    public void On_ExtendBagResult()
    {
        if (onExtendBagResult != null)
        {
            onExtendBagResult();
        }
    }
    public void On_UpdateFirstBuy()
    {
        if (onUpdateFirstBuy != null)
        {
            onUpdateFirstBuy();
        }
    }

    /// <summary>
    /// Only CANCEL sends LeaveRoom. YES or any other answer keeps the player in the room.
    /// </summary>
    public void BetRoomJoinDelegate(PopupEndResult res)
    {
        if (this == null) return;
        if (res == PopupEndResult.CANCEL)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.LeaveRoom());
        }
    }

    /// <summary>
    /// A zero result closes the weapon skin dialog. Non-zero results are not reported here.
    /// </summary>
    public void On_ChangeItemSkinResult(EServerErrorType reason)
    {
        if (reason.Get() == 0)
        {
            PanelManagerCtrl.DestroyDialog("WeaponSkin_Dlg");
        }
    }

    public void OnVFXTerrain(float size, float x, float y, float z)
    {
        if (MainGame.Instance != null)
        {
            Vector3 pos = MainGame.Instance.GetNewVec(x, y, z);
        }
    }

    public void ExitGame(bool escape)
    {
        StartCoroutine(Exit(escape));
    }

    /// <summary>
    /// Lets other code end the match-end wait early by passing false, and choose whether Exit
    /// navigates back afterwards.
    /// </summary>
    public void SetEndWait(bool flag, bool goBack)
    {
        m_MatchEndIsWaiting = flag;
        m_GoBackFlag = goBack;
    }

    /// <summary>
    /// Runs the end-of-match sequence: it shows the match-end dialog and waits for it, reports bet
    /// results, loads EmptyScene and restores the menu panels. Several steps are spread over
    /// separate frames by the yield return null statements.
    /// </summary>
    IEnumerator Exit(bool escape)
    {
        if (GUI_IngameChatInputPanel.instance.IsActive)
        {
                GUI_IngameChatInputPanel.instance.IsActive = false;
        }

        // Both flags are set here, so a SetEndWait call made earlier is overwritten. Only a call
        // made during the wait can end the loop early or cancel the navigation.
        m_MatchEndIsWaiting = true;
        m_GoBackFlag = true;

        GUI_MatchEnd matchEnd = PanelManagerCtrl.GetDialogComponent<GUI_MatchEnd>("MatchEnd_Dlg");

        matchEnd.On_GameEnd();

        PanelManagerCtrl.ShowDialog("MatchEnd_Dlg");
        GameUI.Instance.SetPlayerUIVisable(false);
        float curTime = Time.time;
        // Outside the tutorial the wait ends on its own after 9 seconds of scaled game time.
        // During MainTutorial it lasts until SetEndWait clears the flag.
        float endTime = Time.time + 9;
        while (m_MatchEndIsWaiting)
        {
            // curTime is refreshed after the check, so the timeout is noticed one frame after it
            // passes.
            if (curTime >= endTime && MainGame.Instance is MainTutorial == false)
            {
                m_MatchEndIsWaiting = false;
            }

            curTime = Time.time;
            yield return null;
        }
        MenuObject.Instance.StopMatchEndCoroutine();
        PanelManagerCtrl.DestroyDialog("MatchEnd_Dlg");

        yield return null;

        SoundManager.Instance.BattleEnd();

        Screen.showCursor = true;

        // The room player list is requested only when still in a room and bit value 2 of EndFlag
        // is clear.
        if (PlayerInfomation.Instance.InRoom && (MainGame.Instance.EndFlag & 2) == 0)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetRoomPlayerList(PlayerInfomation.Instance.RoomID));
        }

        yield return null;

        // In a bet room, bit value 1 of EndFlag selects the text: when set it shows Warn_BetWin,
        // and when clear Warn_BetLose. Both are formatted with the stake.
        if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.moneyVal > 0)
        {
            if ((MainGame.Instance.EndFlag & 1) == 0)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Warn_BetLose"), PlayerInfomation.Instance.RoomSetting.moneyVal), null);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Warn_BetWin"), PlayerInfomation.Instance.RoomSetting.moneyVal), null);
            }
        }

        Application.LoadLevel("EmptyScene");

        yield return null;

        if (m_GoBackFlag)
        {
            // Returns to the arena panel and leaves the room when any of these holds: there are no
            // room settings, bit 2 of EndFlag is set, the player escaped while in a room, or the
            // room is a training or quick game. Any other case steps back one panel.
            if (PlayerInfomation.Instance.RoomSetting == null || (MainGame.Instance.EndFlag & 2) != 0 || (
                (PlayerInfomation.Instance.InRoom && escape) || (PlayerInfomation.Instance.RoomSetting != null && (PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_Train || PlayerInfomation.Instance.RoomSetting.gameType.Get() == EGameType.eGameType_Quick))
                ))
            {
                PanelManagerCtrl.MoveBackTo("Arena_Panel");
                PlayerInfomation.Instance.InRoom = false;
            }
            else
            {
                PanelManagerCtrl.MoveBack();
            }
        }
        
        // A tournament player is always taken out of the room flag here, whatever the navigation
        // above did.
        if (PlayerInfomation.Instance.InTournament && PlayerInfomation.Instance.InRoom)
        {
            PlayerInfomation.Instance.InRoom = false;
        }
        yield return null;
    }
    
}
