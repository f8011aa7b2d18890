public sealed class ProtocolGame_ReceiveCallback
{
	public ProtocolGame_ReceiveCallback()
    { }
	
	private static void __parse__On_UserLoginOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		bool VIP;
		VIP = ins.ReadBool(); 
		SAccountInfo accountInfo;
		SAccountInfo.Read(ins, out accountInfo); 
		vectorCharSimpleData charsData;
		vectorCharSimpleData.Read(ins, out charsData); 
		receiver.On_UserLoginOK(VIP, accountInfo, charsData);
	}
	
	private static void __parse__On_UserLoginFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		long param;
		param = ins.ReadLong(); 
		receiver.On_UserLoginFailed(error, param);
	}
	
	private static void __parse__On_NotifyGoldCharNum(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int num;
		num = ins.ReadInt(); 
		receiver.On_NotifyGoldCharNum(num);
	}
	
	private static void __parse__On_UserLeaveChannelResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserLeaveChannelResult(error);
	}
	
	private static void __parse__On_UserLeaveWorldResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserLeaveWorldResult(error);
	}
	
	private static void __parse__On_UserCreateCharacterOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterSimpleData charSimple;
		SCharacterSimpleData.Read(ins, out charSimple); 
		receiver.On_UserCreateCharacterOK(charSimple);
	}
	
	private static void __parse__On_UserCreateCharacterFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserCreateCharacterFailed(error);
	}
	
	private static void __parse__On_UpdateCharacterSimpleData(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterSimpleData charSimple;
		SCharacterSimpleData.Read(ins, out charSimple); 
		receiver.On_UpdateCharacterSimpleData(charSimple);
	}
	
	private static void __parse__On_UserSelectCharacterOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterInfoBasic character;
		SCharacterInfoBasic.Read(ins, out character); 
		receiver.On_UserSelectCharacterOK(character);
	}
	
	private static void __parse__On_UserSelectCharacterFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserSelectCharacterFailed(error);
	}
	
	private static void __parse__On_UserDelCharacterOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int pos;
		pos = ins.ReadInt(); 
		long tick;
		tick = ins.ReadLong(); 
		receiver.On_UserDelCharacterOK(pos, tick);
	}
	
	private static void __parse__On_UserDelCharacterFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserDelCharacterFailed(error);
	}
	
	private static void __parse__On_UserRealDelCharacterResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int pos;
		pos = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UserRealDelCharacterResult(pos, error);
	}
	
	private static void __parse__On_SyncServerTime(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		long tick;
		tick = ins.ReadLong(); 
		receiver.On_SyncServerTime(tick);
	}
	
	private static void __parse__On_UserRecoverCharacter(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int pos;
		pos = ins.ReadInt(); 
		receiver.On_UserRecoverCharacter(pos);
	}
	
	private static void __parse__On_KickPlayerOffline(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EKickType type;
		EKickType.Read(ins, out type); 
		receiver.On_KickPlayerOffline(type);
	}
	
	private static void __parse__On_UserCharacterInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterInfoBasic character;
		SCharacterInfoBasic.Read(ins, out character); 
		receiver.On_UserCharacterInfo(character);
	}
	
	private static void __parse__On_UpdateCharacterAttribute(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int id;
		id = ins.ReadInt(); 
		vectorSCharacterAttributeInfos characterAttributes;
		vectorSCharacterAttributeInfos.Read(ins, out characterAttributes); 
		receiver.On_UpdateCharacterAttribute(id, characterAttributes);
	}
	
	private static void __parse__On_UpdateCharacterCombatstatistics(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int roomType;
		roomType = ins.ReadInt(); 
		int winNum;
		winNum = ins.ReadInt(); 
		int totalNum;
		totalNum = ins.ReadInt(); 
		receiver.On_UpdateCharacterCombatstatistics(roomType, winNum, totalNum);
	}
	
	private static void __parse__On_UpdateCharacterExp(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int id;
		id = ins.ReadInt(); 
		int currLvl;
		currLvl = ins.ReadInt(); 
		int currExp;
		currExp = ins.ReadInt(); 
		int nextExp;
		nextExp = ins.ReadInt(); 
		receiver.On_UpdateCharacterExp(id, currLvl, currExp, nextExp);
	}
	
	private static void __parse__On_UpdatePvPExp(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		ulong pvpexp;
		pvpexp = ins.ReadUint64(); 
		receiver.On_UpdatePvPExp(pvpexp);
	}
	
	private static void __parse__On_UpdateCharWing(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int wing;
		wing = ins.ReadInt(); 
		receiver.On_UpdateCharWing(wing);
	}
	
	private static void __parse__On_UpdateCharSpirit(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		uint spirit;
		spirit = ins.ReadUint(); 
		receiver.On_UpdateCharSpirit(spirit);
	}
	
	private static void __parse__On_UpdateCharEnergy(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		uint freeEnergy;
		freeEnergy = ins.ReadUint(); 
		uint energy;
		energy = ins.ReadUint(); 
		long energyTime;
		energyTime = ins.ReadLong(); 
		receiver.On_UpdateCharEnergy(freeEnergy, energy, energyTime);
	}
	
	private static void __parse__On_UpdateCharVIP(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterVIPData vip;
		SCharacterVIPData.Read(ins, out vip); 
		receiver.On_UpdateCharVIP(vip);
	}
	
	private static void __parse__On_UpdateCharacterLeaderboardInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCharacterLeaderboardInfo leaderboardInfo;
		SCharacterLeaderboardInfo.Read(ins, out leaderboardInfo); 
		receiver.On_UpdateCharacterLeaderboardInfo(leaderboardInfo);
	}
	
	private static void __parse__On_AckLeaderboard(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		LeaderboardEnum type;
		LeaderboardEnum.Read(ins, out type); 
		SLeaderboardTable table;
		SLeaderboardTable.Read(ins, out table); 
		receiver.On_AckLeaderboard(type, table);
	}
	
	private static void __parse__On_SetPlayerTutorialResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int tutorial;
		tutorial = ins.ReadInt(); 
		receiver.On_SetPlayerTutorialResult(tutorial);
	}
	
	private static void __parse__On_VisitHomeOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SPlayerHomeInfo info;
		SPlayerHomeInfo.Read(ins, out info); 
		receiver.On_VisitHomeOK(info);
	}
	
	private static void __parse__On_VisitHomeFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_VisitHomeFailed(error);
	}
	
	private static void __parse__On_RechargeGold(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int gold;
		gold = ins.ReadInt(); 
		int addgem;
		addgem = ins.ReadInt(); 
		receiver.On_RechargeGold(gold, addgem);
	}
	
	private static void __parse__On_UpdateFirstBuy(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		uint gold;
		gold = ins.ReadUint(); 
		receiver.On_UpdateFirstBuy(gold);
	}
	
	private static void __parse__On_JoinRoomOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int roomID;
		roomID = ins.ReadInt(); 
		int pos;
		pos = ins.ReadInt(); 
		vectorRoomPlayerInfo otherPlayerInfos;
		vectorRoomPlayerInfo.Read(ins, out otherPlayerInfos); 
		SRoomSettingInfo roomSetting;
		SRoomSettingInfo.Read(ins, out roomSetting); 
		receiver.On_JoinRoomOK(roomID, pos, otherPlayerInfos, roomSetting);
	}
	
	private static void __parse__On_JoinRoomFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_JoinRoomFailed(error);
	}
	
	private static void __parse__On_CreateRoomOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int roomID;
		roomID = ins.ReadInt(); 
		SRoomSettingInfo roomSetting;
		SRoomSettingInfo.Read(ins, out roomSetting); 
		receiver.On_CreateRoomOK(roomID, roomSetting);
	}
	
	private static void __parse__On_CreateRoomFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CreateRoomFailed(error);
	}
	
	private static void __parse__On_SelectPositionOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int pos;
		pos = ins.ReadInt(); 
		receiver.On_SelectPositionOK(pos);
	}
	
	private static void __parse__On_SelectPositionFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SelectPositionFailed(error);
	}
	
	private static void __parse__On_kickPlayerOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int status;
		status = ins.ReadInt(); 
		receiver.On_kickPlayerOK(status);
	}
	
	private static void __parse__On_KickPlayerFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_KickPlayerFailed(error);
	}
	
	private static void __parse__On_LeaveRoomResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorRoomChangeInfos infos;
		vectorRoomChangeInfos.Read(ins, out infos); 
		receiver.On_LeaveRoomResult(infos);
	}
	
	private static void __parse__On_PlayerBeKicked(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		receiver.On_PlayerBeKicked();
	}
	
	private static void __parse__On_updateRoomNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorRoomChangeInfos infos;
		vectorRoomChangeInfos.Read(ins, out infos); 
		receiver.On_updateRoomNotify(infos);
	}
	
	private static void __parse__On_createRoomNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SRoomInfo info;
		SRoomInfo.Read(ins, out info); 
		receiver.On_createRoomNotify(info);
	}
	
	private static void __parse__On_deleteRoomNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int roomID;
		roomID = ins.ReadInt(); 
		receiver.On_deleteRoomNotify(roomID);
	}
	
	private static void __parse__On_GetRoomListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		short page;
		page = ins.ReadShort(); 
		short maxpage;
		maxpage = ins.ReadShort(); 
		vectorRoomInfos rooms;
		vectorRoomInfos.Read(ins, out rooms); 
		receiver.On_GetRoomListResult(page, maxpage, rooms);
	}
	
	private static void __parse__On_GetRoomIDListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorInt roomIDs;
		vectorInt.Read(ins, out roomIDs); 
		receiver.On_GetRoomIDListResult(roomIDs);
	}
	
	private static void __parse__On_GetRoomInfoListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorRoomInfos roomInfos;
		vectorRoomInfos.Read(ins, out roomInfos); 
		receiver.On_GetRoomInfoListResult(roomInfos);
	}
	
	private static void __parse__On_QuickJoinRoomOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SRoomSettingInfo roomInfo;
		SRoomSettingInfo.Read(ins, out roomInfo); 
		SRoomPlayerInfo playerInfo;
		SRoomPlayerInfo.Read(ins, out playerInfo); 
		receiver.On_QuickJoinRoomOK(roomInfo, playerInfo);
	}
	
	private static void __parse__On_QuickJoinRoomFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_QuickJoinRoomFailed(error);
	}
	
	private static void __parse__On_GetRoomPlayerListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int roomID;
		roomID = ins.ReadInt(); 
		vectorRoomPlayerInfo roomPlayerInfos;
		vectorRoomPlayerInfo.Read(ins, out roomPlayerInfos); 
		receiver.On_GetRoomPlayerListResult(roomID, roomPlayerInfos);
	}
	
	private static void __parse__On_GetChannelPlayerInfoListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorChannelPlayerInfo channelPlayerInfos;
		vectorChannelPlayerInfo.Read(ins, out channelPlayerInfos); 
		receiver.On_GetChannelPlayerInfoListResult(channelPlayerInfos);
	}
	
	private static void __parse__On_UpdateChannelPlayerInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SChannelPlayerInfo channelPlayerInfo;
		SChannelPlayerInfo.Read(ins, out channelPlayerInfo); 
		receiver.On_UpdateChannelPlayerInfo(channelPlayerInfo);
	}
	
	private static void __parse__On_UpdateRoomPlayerInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SRoomPlayerInfo roomPlayerInfo;
		SRoomPlayerInfo.Read(ins, out roomPlayerInfo); 
		receiver.On_UpdateRoomPlayerInfo(roomPlayerInfo);
	}
	
	private static void __parse__On_UpdateRoomInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SRoomInfo roomInfo;
		SRoomInfo.Read(ins, out roomInfo); 
		receiver.On_UpdateRoomInfo(roomInfo);
	}
	
	private static void __parse__On_RoomReadyFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_RoomReadyFailed(error);
	}
	
	private static void __parse__On_StartCombatFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_StartCombatFailed(error);
	}
	
	private static void __parse__On_VotekickMasterResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		string remote;
		remote = ins.ReadString(); 
		int status;
		status = ins.ReadInt(); 
		receiver.On_VotekickMasterResult(remote, status);
	}
	
	private static void __parse__On_CancelVotePlayerResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		string remote;
		remote = ins.ReadString(); 
		int status;
		status = ins.ReadInt(); 
		receiver.On_CancelVotePlayerResult(remote, status);
	}
	
	private static void __parse__On_OnCombatStart(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int index;
		index = ins.ReadInt(); 
		receiver.On_OnCombatStart(index);
	}
	
	private static void __parse__On_OnCombatOver(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCombatResult combatSettelInfo;
		SCombatResult.Read(ins, out combatSettelInfo); 
		receiver.On_OnCombatOver(combatSettelInfo);
	}
	
	private static void __parse__On_ChangeMapNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorInt mapIDs;
		vectorInt.Read(ins, out mapIDs); 
		receiver.On_ChangeMapNotify(mapIDs);
	}
	
	private static void __parse__On_ChangeMapFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		vectorInt mapIDs;
		vectorInt.Read(ins, out mapIDs); 
		receiver.On_ChangeMapFailed(error, mapIDs);
	}
	
	private static void __parse__On_GetCharDetailsInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SPlayerDetailsInfo playerInfo;
		SPlayerDetailsInfo.Read(ins, out playerInfo); 
		receiver.On_GetCharDetailsInfoResult(playerInfo);
	}
	
	private static void __parse__On_GetCharDetailsInfoFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_GetCharDetailsInfoFailed(error);
	}
	
	private static void __parse__On_BroadcastGameResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SCombatResult combatSettelInfo;
		SCombatResult.Read(ins, out combatSettelInfo); 
		receiver.On_BroadcastGameResult(combatSettelInfo);
	}
	
	private static void __parse__On_SendBagInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SBagGroup bagInfo;
		SBagGroup.Read(ins, out bagInfo); 
		receiver.On_SendBagInfo(bagInfo);
	}
	
	private static void __parse__On_BuyItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_BuyItemFailed(error);
	}
	
	private static void __parse__On_SaleItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SaleItemFailed(error);
	}
	
	private static void __parse__On_SplitItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SplitItemFailed(error);
	}
	
	private static void __parse__On_SwapItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SwapItemFailed(error);
	}
	
	private static void __parse__On_DelItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DelItemFailed(error);
	}
	
	private static void __parse__On_NotifyItemSwap(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte srcType;
		srcType = ins.ReadByte(); 
		uint srcId;
		srcId = ins.ReadUint(); 
		byte dstType;
		dstType = ins.ReadByte(); 
		uint dstId;
		dstId = ins.ReadUint(); 
		receiver.On_NotifyItemSwap(srcType, srcId, dstType, dstId);
	}
	
	private static void __parse__On_NotifyItemUpdate(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		SItemInfo item;
		SItemInfo.Read(ins, out item); 
		receiver.On_NotifyItemUpdate(type, item);
	}
	
	private static void __parse__On_NotifyItemTrialEnded(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		receiver.On_NotifyItemTrialEnded(refID);
	}
	
	private static void __parse__On_NotifyItemDestroy(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		uint idx;
		idx = ins.ReadUint(); 
		receiver.On_NotifyItemDestroy(type, idx);
	}
	
	private static void __parse__On_EquipErrorFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_EquipErrorFailed(error);
	}
	
	private static void __parse__On_UnEquipErrorFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnEquipErrorFailed(error);
	}
	
	private static void __parse__On_UpdateMoneyInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMoneyInfo moneyInfo;
		SMoneyInfo.Read(ins, out moneyInfo); 
		receiver.On_UpdateMoneyInfo(moneyInfo);
	}
	
	private static void __parse__On_OpenTreasureBoxFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_OpenTreasureBoxFailed(error);
	}
	
	private static void __parse__On_OpenTreasureBoxOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int type;
		type = ins.ReadInt(); 
		vectorItemInfos items;
		vectorItemInfos.Read(ins, out items); 
		receiver.On_OpenTreasureBoxOK(type, items);
	}
	
	private static void __parse__On_MoveItemFromBoxFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_MoveItemFromBoxFailed(error);
	}
	
	private static void __parse__On_RentItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_RentItemFailed(error);
	}
	
	private static void __parse__On_MoveAllItemFromBoxOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		receiver.On_MoveAllItemFromBoxOK();
	}
	
	private static void __parse__On_MoveAllItemFromBoxFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_MoveAllItemFromBoxFailed(error);
	}
	
	private static void __parse__On_DestroyItemInBox(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		uint refID;
		refID = ins.ReadUint(); 
		receiver.On_DestroyItemInBox(refID);
	}
	
	private static void __parse__On_CloseTreasureBoxResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CloseTreasureBoxResult(error);
	}
	
	private static void __parse__On_UpdateDaliyGotFreeItemList(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorInt mapIds;
		vectorInt.Read(ins, out mapIds); 
		receiver.On_UpdateDaliyGotFreeItemList(mapIds);
	}
	
	private static void __parse__On_ClearDaliyGotFreeItem(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		receiver.On_ClearDaliyGotFreeItem();
	}
	
	private static void __parse__On_UpdateDaliyGotFreeItem(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int mapId;
		mapId = ins.ReadInt(); 
		receiver.On_UpdateDaliyGotFreeItem(mapId);
	}
	
	private static void __parse__On_CraftingItemOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		SItemInfo item;
		SItemInfo.Read(ins, out item); 
		receiver.On_CraftingItemOK(type, item);
	}
	
	private static void __parse__On_CraftingItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CraftingItemFailed(error);
	}
	
	private static void __parse__On_CraftingWingOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		SItemInfo item;
		SItemInfo.Read(ins, out item); 
		receiver.On_CraftingWingOK(type, item);
	}
	
	private static void __parse__On_CraftingWingFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CraftingWingFailed(error);
	}
	
	private static void __parse__On_CraftingEpicOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		SItemInfo item;
		SItemInfo.Read(ins, out item); 
		receiver.On_CraftingEpicOK(type, item);
	}
	
	private static void __parse__On_CraftingEpicFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CraftingEpicFailed(error);
	}
	
	private static void __parse__On_EnchantingItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_EnchantingItemResult(error);
	}
	
	private static void __parse__On_UnbindItemOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		byte type;
		type = ins.ReadByte(); 
		SItemInfo item;
		SItemInfo.Read(ins, out item); 
		receiver.On_UnbindItemOK(type, item);
	}
	
	private static void __parse__On_UnbindItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnbindItemFailed(error);
	}
	
	private static void __parse__On_DecomposeGemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DecomposeGemResult(error);
	}
	
	private static void __parse__On_DecomposeArmorResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DecomposeArmorResult(error);
	}
	
	private static void __parse__On_BroadCastCraftingItemOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charIndex;
		charIndex = ins.ReadInt(); 
		string charName;
		charName = ins.ReadString(); 
		SItemShowInfo info;
		SItemShowInfo.Read(ins, out info); 
		receiver.On_BroadCastCraftingItemOK(charIndex, charName, info);
	}
	
	private static void __parse__On_RequestDailyLoginRewardResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int accountDays;
		accountDays = ins.ReadInt(); 
		receiver.On_RequestDailyLoginRewardResult(error, accountDays);
	}
	
	private static void __parse__On_UpdateMapCDTimeList(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapMapCDTimeInfo cdTimes;
		mapMapCDTimeInfo.Read(ins, out cdTimes); 
		receiver.On_UpdateMapCDTimeList(cdTimes);
	}
	
	private static void __parse__On_UpdateMapCDTime(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMapCDTimeInfo cdTime;
		SMapCDTimeInfo.Read(ins, out cdTime); 
		receiver.On_UpdateMapCDTime(cdTime);
	}
	
	private static void __parse__On_UnlockMapCDTimeOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMapCDTimeInfo cdTime;
		SMapCDTimeInfo.Read(ins, out cdTime); 
		receiver.On_UnlockMapCDTimeOK(cdTime);
	}
	
	private static void __parse__On_UnlockMapCDTimeFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnlockMapCDTimeFailed(error);
	}
	
	private static void __parse__On_UseItemFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UseItemFailed(error);
	}
	
	private static void __parse__On_GiftBuyItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int charIndex;
		charIndex = ins.ReadInt(); 
		SBuyitemInfo info;
		SBuyitemInfo.Read(ins, out info); 
		receiver.On_GiftBuyItemResult(error, charIndex, info);
	}
	
	private static void __parse__On_GiftRentItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int charIndex;
		charIndex = ins.ReadInt(); 
		int refID;
		refID = ins.ReadInt(); 
		receiver.On_GiftRentItemResult(error, charIndex, refID);
	}
	
	private static void __parse__On_RenewItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int id;
		id = ins.ReadInt(); 
		int renewTime;
		renewTime = ins.ReadInt(); 
		byte type;
		type = ins.ReadByte(); 
		receiver.On_RenewItemResult(error, id, renewTime, type);
	}
	
	private static void __parse__On_ExtendBagResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		byte type;
		type = ins.ReadByte(); 
		uint num;
		num = ins.ReadUint(); 
		receiver.On_ExtendBagResult(error, type, num);
	}
	
	private static void __parse__On_ChangeItemSkinResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ChangeItemSkinResult(error);
	}
	
	private static void __parse__On_BuyGuildItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		uint refID;
		refID = ins.ReadUint(); 
		uint totalTimes;
		totalTimes = ins.ReadUint(); 
		receiver.On_BuyGuildItemResult(error, refID, totalTimes);
	}
	
	private static void __parse__On_RepairItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_RepairItemResult(error);
	}
	
	private static void __parse__On_RepairEquipBagResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_RepairEquipBagResult(error);
	}
	
	private static void __parse__On_ChatResponse(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EChatType type;
		EChatType.Read(ins, out type); 
		string sender;
		sender = ins.ReadString(); 
		string msg;
		msg = ins.ReadString(); 
		receiver.On_ChatResponse(type, sender, msg);
	}
	
	private static void __parse__On_ChatFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ChatFailed(error);
	}
	
	private static void __parse__On_AddFriendOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SFriendInfo friendInfo;
		SFriendInfo.Read(ins, out friendInfo); 
		receiver.On_AddFriendOK(friendInfo);
	}
	
	private static void __parse__On_AddFriendFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_AddFriendFailed(error);
	}
	
	private static void __parse__On_DelFriendOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		receiver.On_DelFriendOK(charID);
	}
	
	private static void __parse__On_DelFriendFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DelFriendFailed(charID, error);
	}
	
	private static void __parse__On_OnlineFriend(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		int number;
		number = ins.ReadInt(); 
		receiver.On_OnlineFriend(charID, number);
	}
	
	private static void __parse__On_OfflineFriend(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		receiver.On_OfflineFriend(charID);
	}
	
	private static void __parse__On_SendRelationInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorFriendInfos friends;
		vectorFriendInfos.Read(ins, out friends); 
		vectorFriendInfos strangers;
		vectorFriendInfos.Read(ins, out strangers); 
		receiver.On_SendRelationInfo(friends, strangers);
	}
	
	private static void __parse__On_AddBlackOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SFriendInfo info;
		SFriendInfo.Read(ins, out info); 
		receiver.On_AddBlackOK(info);
	}
	
	private static void __parse__On_AddBlackFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_AddBlackFailed(error);
	}
	
	private static void __parse__On_DelBlackOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		receiver.On_DelBlackOK(charID);
	}
	
	private static void __parse__On_DelBlackFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charID;
		charID = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DelBlackFailed(charID, error);
	}
	
	private static void __parse__On_ChangeRelationOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		bool isFriend;
		isFriend = ins.ReadBool(); 
		int charID;
		charID = ins.ReadInt(); 
		receiver.On_ChangeRelationOK(isFriend, charID);
	}
	
	private static void __parse__On_ChangeRelationFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ChangeRelationFailed(error);
	}
	
	private static void __parse__On_SendMailResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMailInfo info;
		SMailInfo.Read(ins, out info); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SendMailResult(info, error);
	}
	
	private static void __parse__On_GetMailMoneyResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int mailId;
		mailId = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_GetMailMoneyResult(mailId, error);
	}
	
	private static void __parse__On_RecvNewMail(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMailInfo info;
		SMailInfo.Read(ins, out info); 
		receiver.On_RecvNewMail(info);
	}
	
	private static void __parse__On_SendRecvMails(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapMailInfo mails;
		mapMailInfo.Read(ins, out mails); 
		receiver.On_SendRecvMails(mails);
	}
	
	private static void __parse__On_SendSendMails(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapMailInfo mails;
		mapMailInfo.Read(ins, out mails); 
		receiver.On_SendSendMails(mails);
	}
	
	private static void __parse__On_GetMailItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int index;
		index = ins.ReadInt(); 
		int mailId;
		mailId = ins.ReadInt(); 
		receiver.On_GetMailItemResult(error, index, mailId);
	}
	
	private static void __parse__On_AckCurrentActivity(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapActivityInfos infos;
		mapActivityInfos.Read(ins, out infos); 
		receiver.On_AckCurrentActivity(infos);
	}
	
	private static void __parse__On_AckActivityResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int refID;
		refID = ins.ReadInt(); 
		vectorActivityPlayerLeaderboardInfos leaderboard;
		vectorActivityPlayerLeaderboardInfos.Read(ins, out leaderboard); 
		receiver.On_AckActivityResult(error, refID, leaderboard);
	}
	
	private static void __parse__On_SendDayMissionTrackInfos(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorMissionTrackInfos infos;
		vectorMissionTrackInfos.Read(ins, out infos); 
		receiver.On_SendDayMissionTrackInfos(infos);
	}
	
	private static void __parse__On_UpdateDayMissionTrackInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMissionTrackInfo info;
		SMissionTrackInfo.Read(ins, out info); 
		receiver.On_UpdateDayMissionTrackInfo(info);
	}
	
	private static void __parse__On_AckDayMissionReward(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int missionStep;
		missionStep = ins.ReadInt(); 
		receiver.On_AckDayMissionReward(error, missionStep);
	}
	
	private static void __parse__On_ChangeDayMissionOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		SMissionTrackInfo info;
		SMissionTrackInfo.Read(ins, out info); 
		receiver.On_ChangeDayMissionOK(refID, info);
	}
	
	private static void __parse__On_ChangeDayMissionFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ChangeDayMissionFailed(error);
	}
	
	private static void __parse__On_CreateGuildOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SGuildInfo info;
		SGuildInfo.Read(ins, out info); 
		receiver.On_CreateGuildOK(info);
	}
	
	private static void __parse__On_CreateGuildFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CreateGuildFailed(error);
	}
	
	private static void __parse__On_DismissGuildResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DismissGuildResult(error);
	}
	
	private static void __parse__On_UpdatePlayerGuildInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int guildId;
		guildId = ins.ReadInt(); 
		string guildMotto;
		guildMotto = ins.ReadString(); 
		receiver.On_UpdatePlayerGuildInfo(guildId, guildMotto);
	}
	
	private static void __parse__On_ApplyGuildResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int guildId;
		guildId = ins.ReadInt(); 
		string charMotto;
		charMotto = ins.ReadString(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ApplyGuildResult(guildId, charMotto, error);
	}
	
	private static void __parse__On_ApproveGuildResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		bool isApprove;
		isApprove = ins.ReadBool(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_ApproveGuildResult(charId, isApprove, error);
	}
	
	private static void __parse__On_KickGuildResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_KickGuildResult(charId, error);
	}
	
	private static void __parse__On_QuitGuildResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_QuitGuildResult(error);
	}
	
	private static void __parse__On_ChangeGuildBoardResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		string board;
		board = ins.ReadString(); 
		receiver.On_ChangeGuildBoardResult(error, board);
	}
	
	private static void __parse__On_AppointGuildPrivilegeResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		int privilege;
		privilege = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_AppointGuildPrivilegeResult(charId, privilege, error);
	}
	
	private static void __parse__On_DismissGuildPrivilegeResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		int privilege;
		privilege = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_DismissGuildPrivilegeResult(charId, privilege, error);
	}
	
	private static void __parse__On_HandoverGuildLeaderResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_HandoverGuildLeaderResult(charId, error);
	}
	
	private static void __parse__On_GetGuildInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SGuildInfo info;
		SGuildInfo.Read(ins, out info); 
		receiver.On_GetGuildInfoResult(info);
	}
	
	private static void __parse__On_GetGuildMemberInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapGuildPlayerInfos info;
		mapGuildPlayerInfos.Read(ins, out info); 
		receiver.On_GetGuildMemberInfoResult(info);
	}
	
	private static void __parse__On_GetGuildApplyInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		mapGuildApplyPlayerInfos info;
		mapGuildApplyPlayerInfos.Read(ins, out info); 
		receiver.On_GetGuildApplyInfoResult(info);
	}
	
	private static void __parse__On_GetAllGuildInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int page;
		page = ins.ReadInt(); 
		int maxpage;
		maxpage = ins.ReadInt(); 
		vectorGuildInfos infos;
		vectorGuildInfos.Read(ins, out infos); 
		receiver.On_GetAllGuildInfoResult(page, maxpage, infos);
	}
	
	private static void __parse__On_GetGuildLeaderboardInfosResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorGuildLeaderboardInfos infos;
		vectorGuildLeaderboardInfos.Read(ins, out infos); 
		receiver.On_GetGuildLeaderboardInfosResult(infos);
	}
	
	private static void __parse__On_GetGuildDetailInfoResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SGuildDetailsInfo guild;
		SGuildDetailsInfo.Read(ins, out guild); 
		receiver.On_GetGuildDetailInfoResult(guild);
	}
	
	private static void __parse__On_UnlockGuildItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnlockGuildItemResult(refID, error);
	}
	
	private static void __parse__On_UnlockGuildAbilityResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int charId;
		charId = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnlockGuildAbilityResult(charId, error);
	}
	
	private static void __parse__On_UnlockGuildPvEMapResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_UnlockGuildPvEMapResult(refID, error);
	}
	
	private static void __parse__On_UpdateGuildSpiritLimit(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SGuildSpiritLimitInfo info;
		SGuildSpiritLimitInfo.Read(ins, out info); 
		receiver.On_UpdateGuildSpiritLimit(info);
	}
	
	private static void __parse__On_BroadcastGuildUnlock(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		GuildUnlockTypeEnum type;
		GuildUnlockTypeEnum.Read(ins, out type); 
		int refID;
		refID = ins.ReadInt(); 
		receiver.On_BroadcastGuildUnlock(type, refID);
	}
	
	private static void __parse__On_SendMarketItems(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorMarketItemInfo infos;
		vectorMarketItemInfo.Read(ins, out infos); 
		receiver.On_SendMarketItems(infos);
	}
	
	private static void __parse__On_SellToMarketSucceed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		short srcid;
		srcid = ins.ReadShort(); 
		uint srcIdx;
		srcIdx = ins.ReadUint(); 
		SMarketItemInfo minfo;
		SMarketItemInfo.Read(ins, out minfo); 
		receiver.On_SellToMarketSucceed(srcid, srcIdx, minfo);
	}
	
	private static void __parse__On_SellToMarketFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		short srcid;
		srcid = ins.ReadShort(); 
		uint srcIdx;
		srcIdx = ins.ReadUint(); 
		byte dsttype;
		dsttype = ins.ReadByte(); 
		uint dstIdx;
		dstIdx = ins.ReadUint(); 
		uint dstNum;
		dstNum = ins.ReadUint(); 
		receiver.On_SellToMarketFailed(error, srcid, srcIdx, dsttype, dstIdx, dstNum);
	}
	
	private static void __parse__On_MoveToBagResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		byte type;
		type = ins.ReadByte(); 
		receiver.On_MoveToBagResult(error, type);
	}
	
	private static void __parse__On_CancelMarketSellResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		byte type;
		type = ins.ReadByte(); 
		receiver.On_CancelMarketSellResult(error, type);
	}
	
	private static void __parse__On_BuyMarketItemResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int gold;
		gold = ins.ReadInt(); 
		int diamond;
		diamond = ins.ReadInt(); 
		int key;
		key = ins.ReadInt(); 
		receiver.On_BuyMarketItemResult(error, gold, diamond, key);
	}
	
	private static void __parse__On_SearchMarketItemsResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int pagenum;
		pagenum = ins.ReadInt(); 
		vectorMarketItemInfo infos;
		vectorMarketItemInfo.Read(ins, out infos); 
		receiver.On_SearchMarketItemsResult(error, pagenum, infos);
	}
	
	private static void __parse__On_NewBuyerNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int groupid;
		groupid = ins.ReadInt(); 
		int refID;
		refID = ins.ReadInt(); 
		int cost;
		cost = ins.ReadInt(); 
		string buyerName;
		buyerName = ins.ReadString(); 
		receiver.On_NewBuyerNotify(groupid, refID, cost, buyerName);
	}
	
	private static void __parse__On_ItemSelledNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int groupid;
		groupid = ins.ReadInt(); 
		int refID;
		refID = ins.ReadInt(); 
		int cost;
		cost = ins.ReadInt(); 
		string buyerName;
		buyerName = ins.ReadString(); 
		receiver.On_ItemSelledNotify(groupid, refID, cost, buyerName);
	}
	
	private static void __parse__On_ItemTimeoutNotify(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int groupid;
		groupid = ins.ReadInt(); 
		receiver.On_ItemTimeoutNotify(groupid);
	}
	
	private static void __parse__On_SendMarketMoneys(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorMarketMoneyInfo infos;
		vectorMarketMoneyInfo.Read(ins, out infos); 
		receiver.On_SendMarketMoneys(infos);
	}
	
	private static void __parse__On_SellMoneyToMarketSucceed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SMarketMoneyInfo minfo;
		SMarketMoneyInfo.Read(ins, out minfo); 
		receiver.On_SellMoneyToMarketSucceed(minfo);
	}
	
	private static void __parse__On_SellMoneytoMarketFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_SellMoneytoMarketFailed(error);
	}
	
	private static void __parse__On_CancelMarketSellMoneyResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int groupid;
		groupid = ins.ReadInt(); 
		receiver.On_CancelMarketSellMoneyResult(error, groupid);
	}
	
	private static void __parse__On_BuyMarketMoneyResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int gold;
		gold = ins.ReadInt(); 
		int diamond;
		diamond = ins.ReadInt(); 
		receiver.On_BuyMarketMoneyResult(error, gold, diamond);
	}
	
	private static void __parse__On_NotifyMarketMoneySelled(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int key;
		key = ins.ReadInt(); 
		receiver.On_NotifyMarketMoneySelled(key);
	}
	
	private static void __parse__On_NotifyMarketMoneyTimeout(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int key;
		key = ins.ReadInt(); 
		receiver.On_NotifyMarketMoneyTimeout(key);
	}
	
	private static void __parse__On_SearchMarketMoneyItemsResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		int pagenum;
		pagenum = ins.ReadInt(); 
		vectorMarketMoneyInfo infos;
		vectorMarketMoneyInfo.Read(ins, out infos); 
		receiver.On_SearchMarketMoneyItemsResult(error, pagenum, infos);
	}
	
	private static void __parse__On_JoinTournamentResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_JoinTournamentResult(refID, error);
	}
	
	private static void __parse__On_LeaveTournamentResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		ETournamentResultType result;
		ETournamentResultType.Read(ins, out result); 
		int refID;
		refID = ins.ReadInt(); 
		receiver.On_LeaveTournamentResult(result, refID);
	}
	
	private static void __parse__On_CreateTeamOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		STeamSettingInfo team;
		STeamSettingInfo.Read(ins, out team); 
		SRoomPlayerInfo playerInfo;
		SRoomPlayerInfo.Read(ins, out playerInfo); 
		receiver.On_CreateTeamOK(team, playerInfo);
	}
	
	private static void __parse__On_CreateTeamFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		STeamSettingInfo team;
		STeamSettingInfo.Read(ins, out team); 
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_CreateTeamFailed(team, error);
	}
	
	private static void __parse__On_LeaveTeamResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_LeaveTeamResult(error);
	}
	
	private static void __parse__On_JoinTeamOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorRoomPlayerInfo otherPlayerInfos;
		vectorRoomPlayerInfo.Read(ins, out otherPlayerInfos); 
		STeamInfo teamInfo;
		STeamInfo.Read(ins, out teamInfo); 
		receiver.On_JoinTeamOK(otherPlayerInfos, teamInfo);
	}
	
	private static void __parse__On_JoinTeamFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		EServerErrorType error;
		EServerErrorType.Read(ins, out error); 
		receiver.On_JoinTeamFailed(error);
	}
	
	private static void __parse__On_KickTeamMemberOK(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int memberId;
		memberId = ins.ReadInt(); 
		receiver.On_KickTeamMemberOK(memberId);
	}
	
	private static void __parse__On_KickTeamMemberFailed(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int memberId;
		memberId = ins.ReadInt(); 
		int refID;
		refID = ins.ReadInt(); 
		receiver.On_KickTeamMemberFailed(memberId, refID);
	}
	
	private static void __parse__On_TournamentRoundPrepare(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		int round;
		round = ins.ReadInt(); 
		receiver.On_TournamentRoundPrepare(refID, round);
	}
	
	private static void __parse__On_TeamListResult(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		vectorTeamInfos teams;
		vectorTeamInfos.Read(ins, out teams); 
		receiver.On_TeamListResult(teams);
	}
	
	private static void __parse__On_UpdateTeamPlayerInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		SRoomPlayerInfo playerInfo;
		SRoomPlayerInfo.Read(ins, out playerInfo); 
		receiver.On_UpdateTeamPlayerInfo(playerInfo);
	}
	
	private static void __parse__On_UpdateTournamentInfo(Packet ins, ProtocolGame_ICallbackReceiver receiver)
	{
		int refID;
		refID = ins.ReadInt(); 
		int round;
		round = ins.ReadInt(); 
		receiver.On_UpdateTournamentInfo(refID, round);
	}
	
	
	public static bool Parse(ProtocolGame_ICallbackReceiver receiver, Packet pak)
	{
		int pid = 0;
		pid = pak.ReadInt();
		switch (pid)
		{
		case 1470820028:
			__parse__On_UserLoginOK(pak, receiver); 
			break;
		case 1964017113:
			__parse__On_UserLoginFailed(pak, receiver); 
			break;
		case 486567909:
			__parse__On_NotifyGoldCharNum(pak, receiver); 
			break;
		case 125348362:
			__parse__On_UserLeaveChannelResult(pak, receiver); 
			break;
		case 390010497:
			__parse__On_UserLeaveWorldResult(pak, receiver); 
			break;
		case 995955040:
			__parse__On_UserCreateCharacterOK(pak, receiver); 
			break;
		case 492966845:
			__parse__On_UserCreateCharacterFailed(pak, receiver); 
			break;
		case 1257656174:
			__parse__On_UpdateCharacterSimpleData(pak, receiver); 
			break;
		case 636686928:
			__parse__On_UserSelectCharacterOK(pak, receiver); 
			break;
		case 1874001837:
			__parse__On_UserSelectCharacterFailed(pak, receiver); 
			break;
		case 1954565975:
			__parse__On_UserDelCharacterOK(pak, receiver); 
			break;
		case 1201752292:
			__parse__On_UserDelCharacterFailed(pak, receiver); 
			break;
		case 1433269170:
			__parse__On_UserRealDelCharacterResult(pak, receiver); 
			break;
		case 1275868801:
			__parse__On_SyncServerTime(pak, receiver); 
			break;
		case 1086838314:
			__parse__On_UserRecoverCharacter(pak, receiver); 
			break;
		case 921239314:
			__parse__On_KickPlayerOffline(pak, receiver); 
			break;
		case 2119392670:
			__parse__On_UserCharacterInfo(pak, receiver); 
			break;
		case 623723722:
			__parse__On_UpdateCharacterAttribute(pak, receiver); 
			break;
		case 1273387221:
			__parse__On_UpdateCharacterCombatstatistics(pak, receiver); 
			break;
		case 292477483:
			__parse__On_UpdateCharacterExp(pak, receiver); 
			break;
		case 171044638:
			__parse__On_UpdatePvPExp(pak, receiver); 
			break;
		case 1084976376:
			__parse__On_UpdateCharWing(pak, receiver); 
			break;
		case 800202414:
			__parse__On_UpdateCharSpirit(pak, receiver); 
			break;
		case 1255234133:
			__parse__On_UpdateCharEnergy(pak, receiver); 
			break;
		case 2040993492:
			__parse__On_UpdateCharVIP(pak, receiver); 
			break;
		case 823346045:
			__parse__On_UpdateCharacterLeaderboardInfo(pak, receiver); 
			break;
		case 1664358698:
			__parse__On_AckLeaderboard(pak, receiver); 
			break;
		case 2131068396:
			__parse__On_SetPlayerTutorialResult(pak, receiver); 
			break;
		case 472952312:
			__parse__On_VisitHomeOK(pak, receiver); 
			break;
		case 157462485:
			__parse__On_VisitHomeFailed(pak, receiver); 
			break;
		case 1546426989:
			__parse__On_RechargeGold(pak, receiver); 
			break;
		case 616470973:
			__parse__On_UpdateFirstBuy(pak, receiver); 
			break;
		case 161493963:
			__parse__On_JoinRoomOK(pak, receiver); 
			break;
		case 721881496:
			__parse__On_JoinRoomFailed(pak, receiver); 
			break;
		case 32611817:
			__parse__On_CreateRoomOK(pak, receiver); 
			break;
		case 247525654:
			__parse__On_CreateRoomFailed(pak, receiver); 
			break;
		case 2145195251:
			__parse__On_SelectPositionOK(pak, receiver); 
			break;
		case 124041024:
			__parse__On_SelectPositionFailed(pak, receiver); 
			break;
		case 408305437:
			__parse__On_kickPlayerOK(pak, receiver); 
			break;
		case 2103389482:
			__parse__On_KickPlayerFailed(pak, receiver); 
			break;
		case 1743802269:
			__parse__On_LeaveRoomResult(pak, receiver); 
			break;
		case 769737155:
			__parse__On_PlayerBeKicked(pak, receiver); 
			break;
		case 1050506979:
			__parse__On_updateRoomNotify(pak, receiver); 
			break;
		case 1368625058:
			__parse__On_createRoomNotify(pak, receiver); 
			break;
		case 86761329:
			__parse__On_deleteRoomNotify(pak, receiver); 
			break;
		case 1443713734:
			__parse__On_GetRoomListResult(pak, receiver); 
			break;
		case 1731863381:
			__parse__On_GetRoomIDListResult(pak, receiver); 
			break;
		case 432906552:
			__parse__On_GetRoomInfoListResult(pak, receiver); 
			break;
		case 1715806844:
			__parse__On_QuickJoinRoomOK(pak, receiver); 
			break;
		case 1969579417:
			__parse__On_QuickJoinRoomFailed(pak, receiver); 
			break;
		case 1444665711:
			__parse__On_GetRoomPlayerListResult(pak, receiver); 
			break;
		case 1304786873:
			__parse__On_GetChannelPlayerInfoListResult(pak, receiver); 
			break;
		case 1301907435:
			__parse__On_UpdateChannelPlayerInfo(pak, receiver); 
			break;
		case 462462749:
			__parse__On_UpdateRoomPlayerInfo(pak, receiver); 
			break;
		case 404524516:
			__parse__On_UpdateRoomInfo(pak, receiver); 
			break;
		case 327597971:
			__parse__On_RoomReadyFailed(pak, receiver); 
			break;
		case 2050947017:
			__parse__On_StartCombatFailed(pak, receiver); 
			break;
		case 1186104941:
			__parse__On_VotekickMasterResult(pak, receiver); 
			break;
		case 1288481196:
			__parse__On_CancelVotePlayerResult(pak, receiver); 
			break;
		case 2022686573:
			__parse__On_OnCombatStart(pak, receiver); 
			break;
		case 1121207173:
			__parse__On_OnCombatOver(pak, receiver); 
			break;
		case 1340655415:
			__parse__On_ChangeMapNotify(pak, receiver); 
			break;
		case 2089674251:
			__parse__On_ChangeMapFailed(pak, receiver); 
			break;
		case 895460211:
			__parse__On_GetCharDetailsInfoResult(pak, receiver); 
			break;
		case 597416391:
			__parse__On_GetCharDetailsInfoFailed(pak, receiver); 
			break;
		case 545532762:
			__parse__On_BroadcastGameResult(pak, receiver); 
			break;
		case 2043675604:
			__parse__On_SendBagInfo(pak, receiver); 
			break;
		case 389706236:
			__parse__On_BuyItemFailed(pak, receiver); 
			break;
		case 2001328145:
			__parse__On_SaleItemFailed(pak, receiver); 
			break;
		case 359840016:
			__parse__On_SplitItemFailed(pak, receiver); 
			break;
		case 502312129:
			__parse__On_SwapItemFailed(pak, receiver); 
			break;
		case 1932426393:
			__parse__On_DelItemFailed(pak, receiver); 
			break;
		case 1344490237:
			__parse__On_NotifyItemSwap(pak, receiver); 
			break;
		case 174697375:
			__parse__On_NotifyItemUpdate(pak, receiver); 
			break;
		case 894212062:
			__parse__On_NotifyItemTrialEnded(pak, receiver); 
			break;
		case 257960904:
			__parse__On_NotifyItemDestroy(pak, receiver); 
			break;
		case 716504735:
			__parse__On_EquipErrorFailed(pak, receiver); 
			break;
		case 1137189500:
			__parse__On_UnEquipErrorFailed(pak, receiver); 
			break;
		case 235951099:
			__parse__On_UpdateMoneyInfo(pak, receiver); 
			break;
		case 192004659:
			__parse__On_OpenTreasureBoxFailed(pak, receiver); 
			break;
		case 2044117980:
			__parse__On_OpenTreasureBoxOK(pak, receiver); 
			break;
		case 1140818032:
			__parse__On_MoveItemFromBoxFailed(pak, receiver); 
			break;
		case 699747679:
			__parse__On_RentItemFailed(pak, receiver); 
			break;
		case 759581016:
			__parse__On_MoveAllItemFromBoxOK(pak, receiver); 
			break;
		case 1542268527:
			__parse__On_MoveAllItemFromBoxFailed(pak, receiver); 
			break;
		case 1470997061:
			__parse__On_DestroyItemInBox(pak, receiver); 
			break;
		case 1589658733:
			__parse__On_CloseTreasureBoxResult(pak, receiver); 
			break;
		case 1651419373:
			__parse__On_UpdateDaliyGotFreeItemList(pak, receiver); 
			break;
		case 238414171:
			__parse__On_ClearDaliyGotFreeItem(pak, receiver); 
			break;
		case 1485409403:
			__parse__On_UpdateDaliyGotFreeItem(pak, receiver); 
			break;
		case 1360037193:
			__parse__On_CraftingItemOK(pak, receiver); 
			break;
		case 2051306416:
			__parse__On_CraftingItemFailed(pak, receiver); 
			break;
		case 1278824175:
			__parse__On_CraftingWingOK(pak, receiver); 
			break;
		case 350529044:
			__parse__On_CraftingWingFailed(pak, receiver); 
			break;
		case 387935461:
			__parse__On_CraftingEpicOK(pak, receiver); 
			break;
		case 1239625110:
			__parse__On_CraftingEpicFailed(pak, receiver); 
			break;
		case 1448208205:
			__parse__On_EnchantingItemResult(pak, receiver); 
			break;
		case 1534187307:
			__parse__On_UnbindItemOK(pak, receiver); 
			break;
		case 237202696:
			__parse__On_UnbindItemFailed(pak, receiver); 
			break;
		case 378479131:
			__parse__On_DecomposeGemResult(pak, receiver); 
			break;
		case 331954657:
			__parse__On_DecomposeArmorResult(pak, receiver); 
			break;
		case 556702700:
			__parse__On_BroadCastCraftingItemOK(pak, receiver); 
			break;
		case 1216403075:
			__parse__On_RequestDailyLoginRewardResult(pak, receiver); 
			break;
		case 1375607779:
			__parse__On_UpdateMapCDTimeList(pak, receiver); 
			break;
		case 1887795917:
			__parse__On_UpdateMapCDTime(pak, receiver); 
			break;
		case 1248682228:
			__parse__On_UnlockMapCDTimeOK(pak, receiver); 
			break;
		case 1023444683:
			__parse__On_UnlockMapCDTimeFailed(pak, receiver); 
			break;
		case 2034247359:
			__parse__On_UseItemFailed(pak, receiver); 
			break;
		case 687876740:
			__parse__On_GiftBuyItemResult(pak, receiver); 
			break;
		case 1014387103:
			__parse__On_GiftRentItemResult(pak, receiver); 
			break;
		case 825458595:
			__parse__On_RenewItemResult(pak, receiver); 
			break;
		case 1001515801:
			__parse__On_ExtendBagResult(pak, receiver); 
			break;
		case 498518443:
			__parse__On_ChangeItemSkinResult(pak, receiver); 
			break;
		case 780613663:
			__parse__On_BuyGuildItemResult(pak, receiver); 
			break;
		case 838835067:
			__parse__On_RepairItemResult(pak, receiver); 
			break;
		case 845749972:
			__parse__On_RepairEquipBagResult(pak, receiver); 
			break;
		case 749317875:
			__parse__On_ChatResponse(pak, receiver); 
			break;
		case 1334378059:
			__parse__On_ChatFailed(pak, receiver); 
			break;
		case 300177349:
			__parse__On_AddFriendOK(pak, receiver); 
			break;
		case 618407858:
			__parse__On_AddFriendFailed(pak, receiver); 
			break;
		case 1656940331:
			__parse__On_DelFriendOK(pak, receiver); 
			break;
		case 912788216:
			__parse__On_DelFriendFailed(pak, receiver); 
			break;
		case 145891103:
			__parse__On_OnlineFriend(pak, receiver); 
			break;
		case 168638575:
			__parse__On_OfflineFriend(pak, receiver); 
			break;
		case 47185636:
			__parse__On_SendRelationInfo(pak, receiver); 
			break;
		case 867862476:
			__parse__On_AddBlackOK(pak, receiver); 
			break;
		case 178344937:
			__parse__On_AddBlackFailed(pak, receiver); 
			break;
		case 58569198:
			__parse__On_DelBlackOK(pak, receiver); 
			break;
		case 2114966699:
			__parse__On_DelBlackFailed(pak, receiver); 
			break;
		case 546125826:
			__parse__On_ChangeRelationOK(pak, receiver); 
			break;
		case 1716484351:
			__parse__On_ChangeRelationFailed(pak, receiver); 
			break;
		case 2119364026:
			__parse__On_SendMailResult(pak, receiver); 
			break;
		case 1979234570:
			__parse__On_GetMailMoneyResult(pak, receiver); 
			break;
		case 1681302155:
			__parse__On_RecvNewMail(pak, receiver); 
			break;
		case 1199664524:
			__parse__On_SendRecvMails(pak, receiver); 
			break;
		case 1962022762:
			__parse__On_SendSendMails(pak, receiver); 
			break;
		case 1752134567:
			__parse__On_GetMailItemResult(pak, receiver); 
			break;
		case 791460069:
			__parse__On_AckCurrentActivity(pak, receiver); 
			break;
		case 75403939:
			__parse__On_AckActivityResult(pak, receiver); 
			break;
		case 1176183728:
			__parse__On_SendDayMissionTrackInfos(pak, receiver); 
			break;
		case 897213426:
			__parse__On_UpdateDayMissionTrackInfo(pak, receiver); 
			break;
		case 1765242986:
			__parse__On_AckDayMissionReward(pak, receiver); 
			break;
		case 622606002:
			__parse__On_ChangeDayMissionOK(pak, receiver); 
			break;
		case 2005872303:
			__parse__On_ChangeDayMissionFailed(pak, receiver); 
			break;
		case 916573997:
			__parse__On_CreateGuildOK(pak, receiver); 
			break;
		case 603643802:
			__parse__On_CreateGuildFailed(pak, receiver); 
			break;
		case 646918800:
			__parse__On_DismissGuildResult(pak, receiver); 
			break;
		case 1630990621:
			__parse__On_UpdatePlayerGuildInfo(pak, receiver); 
			break;
		case 495167104:
			__parse__On_ApplyGuildResult(pak, receiver); 
			break;
		case 1172911669:
			__parse__On_ApproveGuildResult(pak, receiver); 
			break;
		case 656167484:
			__parse__On_KickGuildResult(pak, receiver); 
			break;
		case 579921391:
			__parse__On_QuitGuildResult(pak, receiver); 
			break;
		case 243481826:
			__parse__On_ChangeGuildBoardResult(pak, receiver); 
			break;
		case 1453488258:
			__parse__On_AppointGuildPrivilegeResult(pak, receiver); 
			break;
		case 1468256963:
			__parse__On_DismissGuildPrivilegeResult(pak, receiver); 
			break;
		case 162459260:
			__parse__On_HandoverGuildLeaderResult(pak, receiver); 
			break;
		case 1285802942:
			__parse__On_GetGuildInfoResult(pak, receiver); 
			break;
		case 1767473492:
			__parse__On_GetGuildMemberInfoResult(pak, receiver); 
			break;
		case 877148418:
			__parse__On_GetGuildApplyInfoResult(pak, receiver); 
			break;
		case 324314281:
			__parse__On_GetAllGuildInfoResult(pak, receiver); 
			break;
		case 1633896260:
			__parse__On_GetGuildLeaderboardInfosResult(pak, receiver); 
			break;
		case 884558427:
			__parse__On_GetGuildDetailInfoResult(pak, receiver); 
			break;
		case 672894817:
			__parse__On_UnlockGuildItemResult(pak, receiver); 
			break;
		case 1403562314:
			__parse__On_UnlockGuildAbilityResult(pak, receiver); 
			break;
		case 1716599979:
			__parse__On_UnlockGuildPvEMapResult(pak, receiver); 
			break;
		case 474569762:
			__parse__On_UpdateGuildSpiritLimit(pak, receiver); 
			break;
		case 859548016:
			__parse__On_BroadcastGuildUnlock(pak, receiver); 
			break;
		case 1396917854:
			__parse__On_SendMarketItems(pak, receiver); 
			break;
		case 1368495959:
			__parse__On_SellToMarketSucceed(pak, receiver); 
			break;
		case 718306968:
			__parse__On_SellToMarketFailed(pak, receiver); 
			break;
		case 1174446575:
			__parse__On_MoveToBagResult(pak, receiver); 
			break;
		case 1210403427:
			__parse__On_CancelMarketSellResult(pak, receiver); 
			break;
		case 1416230044:
			__parse__On_BuyMarketItemResult(pak, receiver); 
			break;
		case 625519535:
			__parse__On_SearchMarketItemsResult(pak, receiver); 
			break;
		case 429756406:
			__parse__On_NewBuyerNotify(pak, receiver); 
			break;
		case 1488027971:
			__parse__On_ItemSelledNotify(pak, receiver); 
			break;
		case 858492017:
			__parse__On_ItemTimeoutNotify(pak, receiver); 
			break;
		case 854345217:
			__parse__On_SendMarketMoneys(pak, receiver); 
			break;
		case 1763210327:
			__parse__On_SellMoneyToMarketSucceed(pak, receiver); 
			break;
		case 1666967544:
			__parse__On_SellMoneytoMarketFailed(pak, receiver); 
			break;
		case 1410398815:
			__parse__On_CancelMarketSellMoneyResult(pak, receiver); 
			break;
		case 925415017:
			__parse__On_BuyMarketMoneyResult(pak, receiver); 
			break;
		case 668868970:
			__parse__On_NotifyMarketMoneySelled(pak, receiver); 
			break;
		case 437199224:
			__parse__On_NotifyMarketMoneyTimeout(pak, receiver); 
			break;
		case 104773115:
			__parse__On_SearchMarketMoneyItemsResult(pak, receiver); 
			break;
		case 745935078:
			__parse__On_JoinTournamentResult(pak, receiver); 
			break;
		case 2070436695:
			__parse__On_LeaveTournamentResult(pak, receiver); 
			break;
		case 1200674603:
			__parse__On_CreateTeamOK(pak, receiver); 
			break;
		case 875625208:
			__parse__On_CreateTeamFailed(pak, receiver); 
			break;
		case 224418175:
			__parse__On_LeaveTeamResult(pak, receiver); 
			break;
		case 1329556749:
			__parse__On_JoinTeamOK(pak, receiver); 
			break;
		case 1349981050:
			__parse__On_JoinTeamFailed(pak, receiver); 
			break;
		case 2138292771:
			__parse__On_KickTeamMemberOK(pak, receiver); 
			break;
		case 413246320:
			__parse__On_KickTeamMemberFailed(pak, receiver); 
			break;
		case 763853732:
			__parse__On_TournamentRoundPrepare(pak, receiver); 
			break;
		case 1678440090:
			__parse__On_TeamListResult(pak, receiver); 
			break;
		case 243559327:
			__parse__On_UpdateTeamPlayerInfo(pak, receiver); 
			break;
		case 868205534:
			__parse__On_UpdateTournamentInfo(pak, receiver); 
			break;
		default:
			return false;
		}
		return true;
	}
}
