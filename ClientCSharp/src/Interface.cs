/*
 * Declares two callback contracts for server traffic. The first covers login, characters, rooms,
 * items, social, mail, guild, market and tournament events. The second covers in-match agents,
 * bullets, ground objects and weather. An implementing class must supply every member, and each
 * method receives the typed values of one event. Many features come as OK/Failed pairs, where the
 * failure carries an EServerErrorType; others use a single Result method that carries the error
 * type next to its payload.
 */
using System;
using UnityEngine;

/// <summary>
/// Lobby-side receiver; the methods are grouped by feature, so new protocol events belong beside
/// their related pair or Result method.
/// </summary>
public interface ProtocolGame_ICallbackReceiver
{
    void On_UserLoginOK        (bool reconnected, SAccountInfo accountInfo, vectorCharSimpleData charVec);  //注意： 如果是重连逻辑，player的叶子节点的数据不要设置 （例如playinfo节点）
    /// <summary>
    /// Besides the error type, the failure passes a long bantime, so a handler can show it together
    /// with the reason.
    /// </summary>
    void On_UserLoginFailed    (EServerErrorType error, long bantime);
    void On_NotifyGoldCharNum  (int goldcharNum);

    void On_UserLeaveChannelResult(EServerErrorType result);
    void On_UserLeaveWorldResult(EServerErrorType result);
    void On_UserCreateCharacterOK (SCharacterSimpleData characterInfo);
    void On_UserCreateCharacterFailed(EServerErrorType error);
    void On_UpdateCharacterSimpleData(SCharacterSimpleData characterInfo);
    void On_UserSelectCharacterOK(SCharacterInfoBasic characterData);    
    void On_UserSelectCharacterFailed(EServerErrorType error);
    /// <summary>
    /// Success returns the character ID and a long protecttime, while the later real-delete and
    /// recover callbacks are keyed by the same character ID.
    /// </summary>
    void On_UserDelCharacterOK    (int characterID, long protecttime);
    void On_UserDelCharacterFailed(EServerErrorType error);
    void On_UserRealDelCharacterResult(int characterID, EServerErrorType result); 
    void On_SyncServerTime(long serverTime);
    void On_UserRecoverCharacter(int characterID);
    void On_KickPlayerOffline  (EKickType kickType);  
    
    void On_UserCharacterInfo  (SCharacterInfoBasic characterData);
    /// <summary>
    /// Fight power and the attribute vector arrive together, so both can be refreshed from one
    /// event.
    /// </summary>
    void On_UpdateCharacterAttribute(int fightpower, vectorSCharacterAttributeInfos attrData);
    void On_UpdateCharacterCombatstatistics(int win, int lose, int runaway);
    /// <summary>
    /// The level, the current and next experience, and the delta come in one call, so progress can
    /// be shown without extra requests.
    /// </summary>
    void On_UpdateCharacterExp (int level, int exp, int nextexp, int ExpDelta);
    /// <summary>
    /// PvP experience is a ulong, unlike the int fields used for normal experience.
    /// </summary>
    void On_UpdatePvPExp       (ulong pvpExp);
    void On_UpdateCharWing     (int wingID);
    void On_UpdateCharSpirit   (uint spirit);
    /// <summary>
    /// Energy comes with its maximum and a long last-update value, which gives enough to display
    /// the current amount against its cap.
    /// </summary>
    void On_UpdateCharEnergy   (uint energy, uint maxenergy, long lastupdateenergy);
    void On_UpdateCharVIP      (SCharacterVIPData vipdata);

    void On_UpdateCharacterLeaderboardInfo(SCharacterLeaderboardInfo leaderboardInfo);
    void On_AckLeaderboard(LeaderboardEnum type, SLeaderboardTable leaderboardtable);

    void On_SetPlayerTutorialResult(int tutorial);

    void On_VisitHomeOK(SPlayerHomeInfo homeinfo);
    void On_VisitHomeFailed(EServerErrorType reason);

    void On_RechargeGold(int gold, int wholegold);
    void On_UpdateFirstBuy(uint firstbuy);

    /// <summary>
    /// A successful join delivers the room ID, the player's seat, the full player list and the room
    /// settings at once.
    /// </summary>
    void On_JoinRoomOK     (int roomID, int seat, vectorRoomPlayerInfo playerList, SRoomSettingInfo roomSetting);
    void On_JoinRoomFailed (EServerErrorType reason);

    void On_CreateRoomOK   (int roomID, SRoomSettingInfo roomSettingInfo);
    void On_CreateRoomFailed(EServerErrorType reason);
    void On_SelectPositionOK   (int pos);
    void On_SelectPositionFailed(EServerErrorType reason);
    void On_kickPlayerOK(int pos);
    void On_KickPlayerFailed(EServerErrorType reason);
    /// <summary>
    /// Both this and the room update notify carry vectorRoomChangeInfos, so the same
    /// change-applying code can serve both.
    /// </summary>
    void On_LeaveRoomResult(vectorRoomChangeInfos roomChangeInfoList);
    void On_PlayerBeKicked();
    void On_updateRoomNotify(vectorRoomChangeInfos roomChangeInfoList);
    void On_createRoomNotify(SRoomInfo roomInfo);
    void On_deleteRoomNotify(int roomID);

    /// <summary>
    /// Room list paging uses short values for the page count and the current page index, along with
    /// that page's rooms.
    /// </summary>
    void On_GetRoomListResult(short maxPageNum, short curPageIdx, vectorRoomInfos roomList);
    void On_GetRoomIDListResult(vectorInt roomIDList);
    void On_GetRoomInfoListResult(vectorRoomInfos roomList);
    /// <summary>
    /// A quick join reports the settings and a single other player's info rather than a full player
    /// list.
    /// </summary>
    void On_QuickJoinRoomOK(SRoomSettingInfo roomSettingInfo, SRoomPlayerInfo otherPlayerInfo);
    void On_QuickJoinRoomFailed(EServerErrorType errType);
    void On_GetRoomPlayerListResult(int roomID, vectorRoomPlayerInfo playerList);
    void On_GetChannelPlayerInfoListResult(vectorChannelPlayerInfo playerList);
    void On_UpdateChannelPlayerInfo(SChannelPlayerInfo channelPlayerInfo);
    void On_UpdateRoomPlayerInfo(SRoomPlayerInfo roomPlayerInfo);
    void On_UpdateRoomInfo(SRoomInfo roomInfo);
    void On_RoomReadyFailed    (EServerErrorType reason);

    void On_StartCombatFailed  (EServerErrorType reason);
    /// <summary>
    /// Vote callbacks pass the character name and the current vote count, not a total threshold.
    /// </summary>
    void On_VotekickMasterResult(string charName, int curNum);
    void On_CancelVotePlayerResult(string charName, int curNum);
    void On_OnCombatStart(int mapID);
    void On_OnCombatOver(SCombatResult combatResults);
    void On_ChangeMapNotify(vectorInt  mapIDs);
    /// <summary>
    /// A map-change failure still sends the mapIDs along with the reason.
    /// </summary>
    void On_ChangeMapFailed(EServerErrorType reason, vectorInt  mapIDs);
    void On_GetCharDetailsInfoResult(SPlayerDetailsInfo charDetailsInfo);
    void On_GetCharDetailsInfoFailed(EServerErrorType reason);

    void On_BroadcastGameResult(SCombatResult gameResult);

    void On_SendBagInfo        (SBagGroup baggroupinfo);
    void On_BuyItemFailed      (EServerErrorType reason);
    void On_SaleItemFailed     (EServerErrorType reason);
    void On_SplitItemFailed    (EServerErrorType reason);
    void On_SwapItemFailed      (EServerErrorType reason);
    void On_DelItemFailed      (EServerErrorType reason);
    /// <summary>
    /// A swap is described by its source and destination, each as a byte bag ID plus a uint slot.
    /// </summary>
    void On_NotifyItemSwap     (byte srcbagID, uint srcslot, byte dstbagID, uint dstslot);
    void On_NotifyItemUpdate   (byte bagID, SItemInfo iteminfo);
    /// <summary>
    /// Only an int slot is passed here, with no bag ID.
    /// </summary>
    void On_NotifyItemTrialEnded(int slot);
    void On_NotifyItemDestroy  (byte bagID, uint slot);

    void On_EquipErrorFailed         (EServerErrorType reason);
    void On_UnEquipErrorFailed         (EServerErrorType reason);
    void On_UpdateMoneyInfo    (SMoneyInfo money);    

    void On_OpenTreasureBoxFailed   (EServerErrorType reason);
    /// <summary>
    /// Opening a box yields a coin amount and the vector of received items in one call.
    /// </summary>
    void On_OpenTreasureBoxOK      (int coin, vectorItemInfos iteminfos);
    void On_MoveItemFromBoxFailed  (EServerErrorType reason);
    void On_RentItemFailed         (EServerErrorType reason);
    void On_MoveAllItemFromBoxOK   ();
    void On_MoveAllItemFromBoxFailed(EServerErrorType reason);
    void On_DestroyItemInBox       (uint slot);
    void On_CloseTreasureBoxResult(EServerErrorType result);

    /// <summary>
    /// The daily free-item set arrives as a full list, can be cleared by its own callback, and can
    /// also be extended one item ID at a time.
    /// </summary>
    void On_UpdateDaliyGotFreeItemList(vectorInt itemlist);
    void On_ClearDaliyGotFreeItem();
    void On_UpdateDaliyGotFreeItem(int itemID);

    /// <summary>
    /// Each crafting kind (item, wing, epic) returns the bag ID and the resulting item on success,
    /// or an error type on failure.
    /// </summary>
    void On_CraftingItemOK     (byte bagID, SItemInfo iteminfo);
    void On_CraftingItemFailed (EServerErrorType reason);
    void On_CraftingWingOK     (byte bagID, SItemInfo iteminfo);
    void On_CraftingWingFailed (EServerErrorType reason);
    void On_CraftingEpicOK     (byte bagID, SItemInfo iteminfo);
    void On_CraftingEpicFailed (EServerErrorType reason);
    void On_EnchantingItemResult(EServerErrorType reason);    
    void On_UnbindItemOK       (byte bagID, SItemInfo iteminfo);
    void On_UnbindItemFailed   (EServerErrorType reason);

    void On_DecomposeGemResult (EServerErrorType result);
    void On_DecomposeArmorResult(EServerErrorType result);

    /// <summary>
    /// Broadcast form of crafting success, identifying the crafter by ID and nickname and carrying
    /// SItemShowInfo instead of SItemInfo.
    /// </summary>
    void On_BroadCastCraftingItemOK(int charID, string nickname, SItemShowInfo iteminfo);
    void On_RequestDailyLoginRewardResult(EServerErrorType reason, int continueday);

    /// <summary>
    /// Map cooldowns arrive first as a full map and then as single-entry updates; unlocking returns
    /// the updated entry.
    /// </summary>
    void On_UpdateMapCDTimeList(mapMapCDTimeInfo maplist);
    void On_UpdateMapCDTime    (SMapCDTimeInfo mapCDTimeInfo);
    void On_UnlockMapCDTimeOK(SMapCDTimeInfo mapCDTimeInfo);
    void On_UnlockMapCDTimeFailed(EServerErrorType reason);
    void On_UseItemFailed      (EServerErrorType reason);

    /// <summary>
    /// These Result callbacks repeat the request's identifying values (character, rent ID, bag,
    /// slot, item, count) so a handler can match the reply to its request.
    /// </summary>
    void On_GiftBuyItemResult  (EServerErrorType reason, int charID, SBuyitemInfo info);
    void On_GiftRentItemResult (EServerErrorType reason, int charID, int rentID);
    void On_RenewItemResult    (EServerErrorType reason, int bagID, int slot, byte daysType);
    void On_ExtendBagResult    (EServerErrorType reason, byte bagID, uint count);
    void On_ChangeItemSkinResult(EServerErrorType reason);
    void On_BuyGuildItemResult (EServerErrorType reason, uint itemID, uint count);
    void On_RepairItemResult   (EServerErrorType reason);
    void On_RepairEquipBagResult(EServerErrorType reason);

    /// <summary>
    /// The chat type, the sender's name and the message text come together for display.
    /// </summary>
    void On_ChatResponse       (EChatType chatType, string senderName, string chatMsg);
    void On_ChatFailed         (EServerErrorType reason);

    void On_AddFriendOK        (SFriendInfo friendinfo);
    void On_AddFriendFailed    (EServerErrorType reason);
    void On_DelFriendOK        (int characterID);
    /// <summary>
    /// Unlike the add failures, the delete failures include the affected character ID.
    /// </summary>
    void On_DelFriendFailed    (int characterID, EServerErrorType reason);
    void On_OnlineFriend       (int characterID, int level);
    void On_OfflineFriend      (int characterID);
    /// <summary>
    /// The friend and black lists are delivered together as two vectors.
    /// </summary>
    void On_SendRelationInfo   (vectorFriendInfos friendlist, vectorFriendInfos blacklist);
    void On_AddBlackOK         (SFriendInfo blackinfo);
    void On_AddBlackFailed     (EServerErrorType reason);
    void On_DelBlackOK         (int characterID);
    void On_DelBlackFailed     (int characterID, EServerErrorType reason);
    /// <summary>
    /// The bool toFriend tells which direction the relation moved for the given character.
    /// </summary>
    void On_ChangeRelationOK   (bool toFriend, int characterID);
    void On_ChangeRelationFailed(EServerErrorType reason);

    /// <summary>
    /// Sending a mail reports the mail info along with its result; the received and sent mailboxes
    /// come as separate maps.
    /// </summary>
    void On_SendMailResult(SMailInfo mailInfo, EServerErrorType result);
    void On_GetMailMoneyResult(int mailID, EServerErrorType result);
    void On_RecvNewMail(SMailInfo mailInfo);
    void On_SendRecvMails(mapMailInfo mailInfo);
    void On_SendSendMails(mapMailInfo mailInfo);
    /// <summary>
    /// Taking an item from a mail is identified by both the mail ID and the item slot ID.
    /// </summary>
    void On_GetMailItemResult(EServerErrorType result, int mailID, int itemSlotID);

    void On_AckCurrentActivity(mapActivityInfos mapActivityInfos);
    /// <summary>
    /// An activity result carries its ID and a leaderboard vector next to the error type.
    /// </summary>
    void On_AckActivityResult(EServerErrorType result, int ID, vectorActivityPlayerLeaderboardInfos info);

    /// <summary>
    /// Day missions arrive as a full track list, then as per-entry updates; a change success
    /// returns the new ID together with its track info.
    /// </summary>
    void On_SendDayMissionTrackInfos(vectorMissionTrackInfos trackinfos);
    void On_UpdateDayMissionTrackInfo(SMissionTrackInfo trackinfo);
    void On_AckDayMissionReward(EServerErrorType result, int ID);
    void On_ChangeDayMissionOK(int ID, SMissionTrackInfo trackinfo);
    void On_ChangeDayMissionFailed(EServerErrorType result);

    void On_CreateGuildOK      (SGuildInfo guildinfo);
    void On_CreateGuildFailed  (EServerErrorType result);
    void On_DismissGuildResult (EServerErrorType result);
    void On_UpdatePlayerGuildInfo(int guildID, string guildName);
    /// <summary>
    /// Apply, approve and kick results pass the guild or character they refer to, so the matching
    /// list entry can be updated.
    /// </summary>
    void On_ApplyGuildResult   (int guildID, string guildname, EServerErrorType result);
    void On_ApproveGuildResult (int charID, bool agree, EServerErrorType result);
    void On_KickGuildResult    (int charID, EServerErrorType result);
    void On_QuitGuildResult    (EServerErrorType result);

    void On_ChangeGuildBoardResult(EServerErrorType result, string content);
    /// <summary>
    /// Privilege changes report the character, the privilege value and the result together.
    /// </summary>
    void On_AppointGuildPrivilegeResult(int charID, int privilege, EServerErrorType result);
    void On_DismissGuildPrivilegeResult(int charID, int privilege, EServerErrorType result);
    void On_HandoverGuildLeaderResult(int charID, EServerErrorType result);

    void On_GetGuildInfoResult(SGuildInfo guidinfo); 
    void On_GetGuildMemberInfoResult(mapGuildPlayerInfos guildmembers);
    void On_GetGuildApplyInfoResult(mapGuildApplyPlayerInfos  applymembers);
    /// <summary>
    /// Paged guild listing: allcount is the total and startpos is the offset of the returned
    /// vector.
    /// </summary>
    void On_GetAllGuildInfoResult(int allcount, int startpos, vectorGuildInfos guildinfos);
    void On_GetGuildLeaderboardInfosResult(vectorGuildLeaderboardInfos guildleaderboardinfos);
    void On_GetGuildDetailInfoResult(SGuildDetailsInfo guilddetailinfo);

    void On_UnlockGuildItemResult(int itemID, EServerErrorType result);
    void On_UnlockGuildAbilityResult(int abilityID, EServerErrorType result);
    void On_UnlockGuildPvEMapResult(int mapID, EServerErrorType result);
    void On_UpdateGuildSpiritLimit(SGuildSpiritLimitInfo dayguildSpiritlimit);
    /// <summary>
    /// One broadcast covers all unlock kinds, told apart by GuildUnlockTypeEnum, with the unlocked
    /// ID.
    /// </summary>
    void On_BroadcastGuildUnlock(GuildUnlockTypeEnum type, int id);

    void On_SendMarketItems(vectorMarketItemInfo itemVec);
    /// <summary>
    /// A market listing success echoes the source bag and slot next to the new SMarketItemInfo.
    /// </summary>
    void On_SellToMarketSucceed(short srcBagID, uint srcSlot, SMarketItemInfo marketItemInfo);
    /// <summary>
    /// A listing failure carries the source position, the target slot and a uint min and max price
    /// along with the error.
    /// </summary>
    void On_SellToMarketFailed(EServerErrorType err, short srcBagID, uint srcSlot, byte destSlot, uint minPrice, uint maxPrice);
    void On_MoveToBagResult(EServerErrorType result, byte slot);
    void On_CancelMarketSellResult(EServerErrorType result, byte slotID);
    void On_BuyMarketItemResult(EServerErrorType result, int sellerID, int slotID, int price);
    void On_SearchMarketItemsResult(EServerErrorType result, int curPageIdx, vectorMarketItemInfo itemInfoVec);
    /// <summary>
    /// Seller-side notifies for a new buyer and for a completed sale share the same slot, price,
    /// buyer ID and name fields.
    /// </summary>
    void On_NewBuyerNotify(int slotID, int price, int buyerID, string buyerName);
    void On_ItemSelledNotify(int slotID, int price, int buyerID, string buyerName);
    void On_ItemTimeoutNotify(int slotID);

    /// <summary>
    /// The money market mirrors the item market, with its own list, sell, cancel, buy, search and
    /// notify callbacks.
    /// </summary>
    void On_SendMarketMoneys(vectorMarketMoneyInfo itemVec);
    void On_SellMoneyToMarketSucceed(SMarketMoneyInfo marketmoneyIInfo);
    void On_SellMoneytoMarketFailed(EServerErrorType error);
    void On_CancelMarketSellMoneyResult(EServerErrorType result, int slotID);
    void On_BuyMarketMoneyResult(EServerErrorType result, int sellerID, int slotID);
    void On_NotifyMarketMoneySelled(int slotID);
    void On_NotifyMarketMoneyTimeout(int slotID);
    void On_SearchMarketMoneyItemsResult(EServerErrorType result, int curPageIdx, vectorMarketMoneyInfo itemInfoVec);

    void On_JoinTournamentResult(int tournamentID, EServerErrorType result);
    /// <summary>
    /// Leaving a tournament reports an ETournamentResultType and a score rather than an
    /// EServerErrorType.
    /// </summary>
    void On_LeaveTournamentResult(ETournamentResultType resultType, int score);

    void On_CreateTeamOK(STeamSettingInfo teamSetting, SRoomPlayerInfo teamPlayerInfo);
    void On_CreateTeamFailed(STeamSettingInfo teamSetting, EServerErrorType errType);
    void On_LeaveTeamResult(EServerErrorType result);
    /// <summary>
    /// A team join delivers the full player vector and the team info together.
    /// </summary>
    void On_JoinTeamOK(vectorRoomPlayerInfo teamPlayerInfoVec, STeamInfo teamInfo);
    void On_JoinTeamFailed(EServerErrorType result);
    void On_KickTeamMemberOK(int index);
    /// <summary>
    /// This failure carries the index and an int result instead of an EServerErrorType.
    /// </summary>
    void On_KickTeamMemberFailed(int index, int result);
    /// <summary>
    /// A round prepare event passes the round number and a time in an int named msTime.
    /// </summary>
    void On_TournamentRoundPrepare(int roundNum, int msTime);
    void On_TeamListResult(vectorTeamInfos teamrInfoVec);
    void On_UpdateTeamPlayerInfo(SRoomPlayerInfo teamPlayerInfo);
    void On_UpdateTournamentInfo(int teamNum, int roomNum);
};

/// <summary>
/// Battle-side receiver; a ushort AgentID names an agent, a BulletID a projectile and an ObjectID a
/// ground object across these callbacks.
/// </summary>
public interface ProtocolBattle_ICallbackReceiver
{
    /// <summary>
    /// The first agent event, carrying the position, the signed type and subtype bytes, the name,
    /// the level and the character ID.
    /// </summary>
    void On_AgentEnterWorld  (ushort AgentID, Vector2 Position, sbyte AgentType, sbyte SubType, string Name, byte Level, Int32 CharacterID);
    /// <summary>
    /// Team, health, AP and both weapon IDs are sent in one event, plus a float FirstDelay.
    /// </summary>
    void On_AgentInfo  (ushort AgentID, byte TeamID, ushort AgentHeath, ushort AgentAP, Int32 FirstWeaponID, Int32 SecondWeaponID, float FirstDelay );
    void On_AgentSelectWeapon(ushort AgentID, sbyte WeaponIndex);
    void On_StartIntroduction();
    /// <summary>
    /// A position update also carries an sbyte state value.
    /// </summary>
    void On_AgentPosition    (ushort AgentID, Vector2 Position, sbyte State);
    void On_NewRound         (ushort CurRound);
    /// <summary>
    /// The turn change passes the previous player's delay as a float, and the new current agent
    /// comes in its own callback.
    /// </summary>
    void On_NextPlayer       (float  PrevPlayerDelay);
    void On_SetCurrentPlayer (ushort AgentID);
    /// <summary>
    /// HPDelta is a signed short, so one callback can carry both losses and gains; SenderID and
    /// ChangeType give its source and kind.
    /// </summary>
    void On_AgentHPChange    (ushort AgentID, short HPDelta, ushort SenderID, sbyte ChangeType);
    /// <summary>
    /// Unlike HP, AP is sent as the current value, not a delta.
    /// </summary>
    void On_AgentAPChange    (ushort AgentID, short currentAP);
    /// <summary>
    /// The BulletID created here is the key that the later bullet position and explode callbacks
    /// use.
    /// </summary>
    void On_AgentShoot       (ushort AgentID, Vector2 Position, Vector2 Vel, byte BufferType, byte Duration, ushort BulletID);
	void On_AgentUseCard     (ushort AgentID, sbyte CardIndex, sbyte CardType);
    void On_BulletPosition   (ushort BulletID, Vector2 Position, float Angle);
    void On_BulletExplode    (ushort BulletID, Vector2 Position);
    /// <summary>
    /// The explosion shape is an sbyte style plus a float vector whose meaning depends on that
    /// style.
    /// </summary>
    void On_ExplodeParams    (Vector2 Position, sbyte ShapeStyle, vectorFloat ShapeParams);
    void On_GameFinish(byte WinTeamID, sbyte Flag, Int32 RewardItemID);   

    void On_TeamGetExperience(byte TeamID, Int32 Experience, byte Level);
    /// <summary>
    /// Ground objects follow an enter, position, destroy sequence keyed by ObjectID; enter gives
    /// their range and velocity.
    /// </summary>
    void On_GroundObjectEnter(ushort ObjectID, sbyte Type, Vector2 Position, float Range, Vector2 Vel);
    void On_GroundObjectPosition(ushort ObjectID, Vector2 Position);
    void On_GroundObjectDestroy(ushort ObjectID, Vector2 Position, byte DestroyStyle);

    /// <summary>
    /// Buffers are added with a float parameter and removed by the same sbyte type alone.
    /// </summary>
    void On_AgentAddBuffer(ushort AgentID, sbyte BufferType, float BufferParam);
    void On_AgentRemoveBuffer(ushort AgentID, sbyte BufferType);
    void On_WeatherChange(sbyte type, sbyte param);

    void On_AgentSetActive(ushort AgentID, bool active);
    void On_AgentStartCharging(ushort AgentID);
    void On_AgentSetShootAngle(ushort AgentID, float angle);
    void On_AgentInGameAchievement(ushort AgentID, byte AchievementID);
    void On_AgentGhostAction(ushort AgentID, Vector2 Position, float angleY, byte ActionID);
    /// <summary>
    /// A generic update that passes both an int and a float, with InfoType choosing which one
    /// applies.
    /// </summary>
    void On_AgentUpdateInfo(ushort AgentID, byte InfoType, Int32 IntValue, float FloatValue);
    void On_AgentSpeak(ushort AgentID, byte InfoType, byte StringID);
};
