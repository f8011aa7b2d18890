/// <summary>
/// Carries a server result code as an int. Write sends it on a Packet as one int and Read turns one
/// int back into a new instance without checking the range. The constants run contiguously from 0
/// to 211, and each one's value is its index in enumstrings. GetString uses this to map a code back
/// to its constant's name. A new constant therefore needs the next number and a matching string
/// appended at the end of the array. Otherwise every later name shifts by one.
/// </summary>
public class EServerErrorType
{
	public EServerErrorType()
	{
		this._value = 0;
	}

	public EServerErrorType(int v)
	{
		this._value = v;
	}

	/// <summary>
	/// Zero is also the value a parameterless constructor gives, so a fresh instance reads as
	/// success until Set or Read changes it.
	/// </summary>
	public const int eSuccess = 0;
	/// <summary>
	/// Both aliases equal 0 and share the single "eSuccess" name, so GetString never returns the
	/// alias names.
	/// </summary>
	public const int ESET_NOERR = eSuccess, eServerResult_Success = eSuccess;

	/// <summary>
	/// Code 1 differs from the text "Unknown Error" that GetString returns for out-of-range values,
	/// so the two can be told apart in logs.
	/// </summary>
	public const int eUnknownError = 1;

	/// <summary>
	/// Codes 2 through 9 sit before the eGS_ block. Their names carry no common prefix.
	/// </summary>
	public const int eWrongAccountOrPwd = 2;

	public const int eUserAlreadyOnline = 3;

	public const int eAccountFreezed = 4;

	public const int eAccountBan = 5;

	public const int eLoginProgress = 6;

	public const int eInvalidTicket = 7;

	public const int eSystemError = 8;

	public const int eWebLoginTimeOut = 9;

	/// <summary>
	/// eGS_NoError is 10, not 0, so a caller that compares a result against eSuccess or its aliases
	/// treats 10 as a non-success code.
	/// </summary>
	public const int eGS_NoError = 10;

	/// <summary>
	/// The eGS_ prefixed codes run from 11 to 90 with no gaps. For example, GetString on 57 returns
	/// "eGS_ChatNoItem".
	/// </summary>
	public const int eGS_InvalidPlayer = 11;

	public const int eGS_NoCharacter = 12;

	public const int eGS_AlreadyInSameGame = 13;

	public const int eGS_NoSuchGameServer = 14;

	public const int eGS_GameServerFull = 15;

	public const int eGS_NotInGameServer = 16;

	public const int eGS_AlreadyInSameChannel = 17;

	public const int eGS_AlreadyInChannel = 18;

	public const int eGS_NoSuchChannel = 19;

	public const int eGS_ChannelFull = 20;

	public const int eGS_AlreadyInSameRoom = 21;

	public const int eGS_NoSuchRoom = 22;

	public const int eGS_RoomFull = 23;

	public const int eGS_MapError = 24;

	public const int eGS_RoomNumError = 25;

	public const int eGS_NoJoinableRoom = 26;

	public const int eGS_RoomStarted = 27;

	public const int eGS_RoomNameError = 28;

	public const int eGS_SeatPlayerExist = 29;

	public const int eGS_SeatIdxInvalid = 30;

	public const int eGS_NotRoomMaster = 31;

	public const int eGS_CannotKickSelf = 32;

	public const int eGS_NotHaveSuitPlayer = 33;

	public const int eGS_RoomNotPvP = 34;

	public const int eGS_WeaponPowerNotMatch = 35;

	public const int eGS_LowLevel = 36;

	public const int eGS_PasswordError = 37;

	public const int eGS_UserStateError = 38;

	public const int eGS_UserNotInChannel = 39;

	public const int eGS_UserNotInRoom = 40;

	public const int eGS_UserIsOffline = 41;

	/// <summary>
	/// Codes 42 to 45 carry an eGS_P2P_ prefix inside the eGS_ range.
	/// </summary>
	public const int eGS_P2P_NoMasterServer = 42;

	public const int eGS_P2P_NoHost = 43;

	public const int eGS_P2P_HostFull = 44;

	public const int eGS_P2P_TimeOut = 45;

	public const int eGS_RoomPlayer_NotReady = 46;

	public const int eGS_RoomPlayer_HaveReady = 47;

	public const int eGS_PlayerNum_NotEqual = 48;

	public const int eGS_QuickJoin_Timeout = 49;

	public const int eGS_UserNotEquipWeapon = 50;

	public const int eGS_LessMoney = 51;

	public const int eGS_LevelNotMatch = 52;

	public const int eGS_GameTypeError = 53;

	public const int eGS_MoneyTypeError = 54;

	public const int eGS_ChatTypeError = 55;

	public const int eGS_ChatInTime = 56;

	public const int eGS_ChatNoItem = 57;

	public const int eGS_ChatShutup = 58;

	public const int eGS_ChatMessageQueueFull = 59;

	/// <summary>
	/// The eGS_Mail codes occupy 60 to 68, directly before the market codes.
	/// </summary>
	public const int eGS_MailSendFull = 60;

	public const int eGS_MailRecvFull = 61;

	public const int eGS_MailPlayerNotExist = 62;

	public const int eGS_MailLessMoney = 63;

	public const int eGS_MailInBlackList = 64;

	public const int eGS_MailStateError = 65;

	public const int eGS_MailItemSlotError = 66;

	public const int eGS_MailTooLong = 67;

	public const int eGS_MailCannotToSelf = 68;

	/// <summary>
	/// The market codes run from 69 to 83. Code 77 is spelled eGS_Marke_LevelError, and the
	/// matching array entry uses the same spelling, so both must change together.
	/// </summary>
	public const int eGS_Market_HaveBid = 69;

	public const int eGS_Market_CannotBuySelfItem = 70;

	public const int eGS_Market_ItemSlotInvalid = 71;

	public const int eGS_Market_ItemSlotHaveUsed = 72;

	public const int eGS_Market_SlotWithoutItem = 73;

	public const int eGS_Market_LessMoney = 74;

	public const int eGS_Market_LessPrice = 75;

	public const int eGS_Market_ItemNotFound = 76;

	public const int eGS_Marke_LevelError = 77;

	public const int eGS_Market_NotSearch = 78;

	public const int eGS_Market_PageIndexError = 79;

	public const int eGS_Market_SortTypeError = 80;

	public const int eGS_Market_StateError = 81;

	public const int eGS_Market_ItemBind = 82;

	public const int eGS_Market_TimeError = 83;

	/// <summary>
	/// Codes 84 to 90 close the eGS_ block. The next value, 91, starts the eCreateCharacter_ codes.
	/// </summary>
	public const int eGS_SkillSing = 84;

	public const int eGS_SkillBeginSing = 85;

	public const int eGS_SkillColding = 86;

	public const int eGS_SkillExist = 87;

	public const int eGS_SkillIDInvalid = 88;

	public const int eGS_StatusIDInvalid = 89;

	public const int eGS_EffectIDInvalid = 90;

	/// <summary>
	/// The eCreateCharacter_ codes span 91 to 97, and the eSelectCharacter_ codes follow at 98 to
	/// 100.
	/// </summary>
	public const int eCreateCharacter_InvalidPlayer = 91;

	public const int eCreateCharacter_AlreadyNickName = 92;

	public const int eCreateCharacter_ParamError = 93;

	public const int eCreateCharacter_CharacterFull = 94;

	public const int eCreateCharacter_InGame = 95;

	public const int eCreateCharacter_InGuild = 96;

	public const int eCreateCharacter_NotEnoughMoneny = 97;

	public const int eSelectCharacter_InvalidPlayer = 98;

	public const int eSelectCharacter_NoCharacter = 99;

	public const int eSelectCharacter_InGame = 100;

	/// <summary>
	/// Codes 101 and 102 use the plain eCharacter_ prefix, between the select and delete groups.
	/// </summary>
	public const int eCharacter_StateError = 101;

	public const int eCharacter_AttrMaxLimit = 102;

	/// <summary>
	/// The eDelCharacter_ codes take 103 to 109.
	/// </summary>
	public const int eDelCharacter_StateError = 103;

	public const int eDelCharacter_NoCharacter = 104;

	public const int eDelCharacter_AlreadyDel = 105;

	public const int eDelCharacter_InRetentiontime = 106;

	public const int eDelCharacter_Limit = 107;

	public const int eDelCharacter_InGuild = 108;

	public const int eDelCharacter_InGame = 109;

	/// <summary>
	/// The eFriendError_ codes take 110 to 119, ten values in all.
	/// </summary>
	public const int eFriendError_NoExist = 110;

	public const int eFriendError_AddSelf = 111;

	public const int eFriendError_Offline = 112;

	public const int eFriendError_NotCanAddFriend = 113;

	public const int eFriendError_AlreadyFriend = 114;

	public const int eFriendError_FullFriend = 115;

	public const int eFriendError_InBlackList = 116;

	public const int eFriendError_AlreadyBlack = 117;

	public const int eFriendError_InFriendList = 118;

	public const int eFriendError_FullBlack = 119;

	/// <summary>
	/// The eItemError_ codes run from 120 to 146. Later item-related codes, 147 to 163, use other
	/// prefixes but keep counting without gaps.
	/// </summary>
	public const int eItemError_NoExist = 120;

	public const int eItemError_NotEnoughMoneny = 121;

	public const int eItemError_BuyCantFindItem = 122;

	public const int eItemError_BuyCountBeyondLimit = 123;

	public const int eItemError_BuyNotEnoughMoneny = 124;

	public const int eItemError_CantSellItem = 125;

	public const int eItemError_CantCarryMoreofThis = 126;

	public const int eItemError_BagFull = 127;

	public const int eItemError_CantSplitItem = 128;

	public const int eItemError_SplitMoreThanCount = 129;

	public const int eItemError_CantBeSwapped = 130;

	public const int eItemError_CantBeEquiped = 131;

	public const int eItemError_EquipmentSlotAvailable = 132;

	public const int eItemError_RentTimeover = 133;

	public const int eItemError_CampLimit = 134;

	public const int eItemError_InBattle = 135;

	public const int eItemError_AlreadyAdded = 136;

	public const int eItemError_AlreadyEquiped = 137;

	public const int eItemError_CantBeUnEquiped = 138;

	public const int eItemError_SellOut = 139;

	public const int eItemError_LevelLimit = 140;

	public const int eItemError_PvPLevelLimit = 141;

	public const int eItemError_EquipGuildLimit = 142;

	public const int eItemError_NotRent = 143;

	public const int eItemError_NotOpenBox = 144;

	public const int eItemError_NotEnoughSlot = 145;

	public const int eItemError_CantUseItem = 146;

	/// <summary>
	/// The eItemCraftError_ codes use 147 to 151. Codes 152 and 153 return to the
	/// eItemError_Extend_ names.
	/// </summary>
	public const int eItemCraftError_NoExist = 147;

	public const int eItemCraftError_MaxLevel = 148;

	public const int eItemCraftError_NotEnoughMoneny = 149;

	public const int eItemCraftError_GemError = 150;

	public const int eItemCraftError_CraftFailure = 151;

	public const int eItemError_Extend_NotEnoughMoneny = 152;

	public const int eItemError_Extend_Limit = 153;

	/// <summary>
	/// The unbind, decompose and enchanting groups sit back to back from 154 to 161. Several names
	/// end in "Moneny", and the strings repeat that spelling exactly.
	/// </summary>
	public const int eItemUnbindError_GemError = 154;

	public const int eItemUnbindError_CraftFailure = 155;

	public const int eItemUnbindError_NotEnoughMoneny = 156;

	public const int eItemDecomposeError_NoExist = 157;

	public const int eItemDecomposeError_NotEnoughMoneny = 158;

	public const int eItemEnchantingError_GreenFull = 159;

	public const int eItemEnchantingError_GemError = 160;

	public const int eItemEnchantingError_NotEnoughMoneny = 161;

	/// <summary>
	/// Codes 162 and 163 end the item-related range before the map codes at 164.
	/// </summary>
	public const int eItemError_Repair_NoWearOut = 162;

	public const int eItemDayRewardtError_AlreadyGet = 163;

	/// <summary>
	/// The eMapError_ codes use 164 to 166, and the ePvEMapCDTimeError_ codes follow at 167 to 172.
	/// </summary>
	public const int eMapError_MapNoExist = 164;

	public const int eMapError_MapLevelLimit = 165;

	public const int eMapError_Lock = 166;

	public const int ePvEMapCDTimeError_MapNoExist = 167;

	public const int ePvEMapCDTimeError_NotEnoughMoneny = 168;

	public const int ePvEMapCDTimeError_NotEnoughEnergy = 169;

	public const int ePvEMapCDTimeError_Lock = 170;

	public const int ePvEMapCDTimeError_UnLockLimit = 171;

	public const int ePvEMapCDTimeError_NotLock = 172;

	/// <summary>
	/// The mission reward and mission codes take 173 to 176.
	/// </summary>
	public const int eMissionRewardError_NotFinish = 173;

	public const int eMissionRewardError_AleadyGet = 174;

	public const int eMissionError_NoMissionTask = 175;

	public const int eMissionError_TodayMission = 176;

	/// <summary>
	/// The eTournament_ codes run from 177 to 187.
	/// </summary>
	public const int eTournament_TeamFull = 177;

	public const int eTournament_TeamNotExist = 178;

	public const int eTournament_NotMatch = 179;

	public const int eTournament_NotInTeam = 180;

	public const int eTournament_HaveInTeam = 181;

	public const int eTournament_NoMaster = 182;

	public const int eTournament_NotExist = 183;

	public const int eTournament_HaveOngoing = 184;

	public const int eTournament_HaveFinished = 185;

	public const int eTournament_NotStarted = 186;

	public const int eTournament_ClanNotMatch = 187;

	/// <summary>
	/// The eGuildError_ codes run from 188 to the last value, 211. Its sub-prefixes (Create_,
	/// Apply_, BuyItem_ and others) are grouped in consecutive numbers.
	/// </summary>
	public const int eGuildError_NoGuild = 188;

	public const int eGuildError_NotGuildMember = 189;

	public const int eGuildError_NoPivilege = 190;

	public const int eGuildError_VPFull = 191;

	public const int eGuildError_ParamError = 192;

	public const int eGuildError_Create_LevelLimit = 193;

	public const int eGuildError_Create_NotEnoughMoneny = 194;

	public const int eGuildError_Create_InGuild = 195;

	public const int eGuildError_Create_NameExist = 196;

	public const int eGuildError_Apply_InGuild = 197;

	public const int eGuildError_Apply_InApply = 198;

	public const int eGuildError_Apply_LevelLimit = 199;

	public const int eGuildError_Apply_GuildMemberFull = 200;

	public const int eGuildError_Approve_NotApply = 201;

	public const int eGuildError_Handover_LevelLimit = 202;

	public const int eGuildError_UnlockItem_NotEnoughPoint = 203;

	public const int eGuildError_UnlockItem_NotExist = 204;

	public const int eGuildError_UnlockItem_AleadyUnlock = 205;

	public const int eGuildError_BuyItem_Lock = 206;

	public const int eGuildError_BuyItem_NotEnoughSpirit = 207;

	public const int eGuildError_BuyItem_TodayLimit = 208;

	public const int eGuildError_BuyItem_JoinGuildTimeLimit = 209;

	public const int eGuildError_UnlockAbility_NotExist = 210;

	/// <summary>
	/// Code 211 is the highest value, so enumstrings holds 212 entries. GetString on 212 falls
	/// outside the range and returns "Unknown Error".
	/// </summary>
	public const int eGuildError_UnlockAbility_NotEnoughPoint = 211;

	/// <summary>
	/// A null v throws NullReferenceException when its field is read. Nothing is written for it.
	/// </summary>
	public static void Write(Packet ins, EServerErrorType v)
	{
		ins.WriteInt(v._value);
	}

	/// <summary>
	/// Read keeps any int from the stream, including numbers no constant defines. Such values
	/// survive a round trip unchanged and only show as "Unknown Error" when printed.
	/// </summary>
	public static void Read(Packet os, out EServerErrorType v)
	{
		v = new EServerErrorType();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return this._value;
	}

	public void Set(int v)
	{
		this._value = v;
	}

	/// <summary>
	/// The bounds check keeps negative or too-large codes from throwing IndexOutOfRangeException.
	/// </summary>
	public string GetString()
	{
		if (this._value >= 0 && this._value < EServerErrorType.enumstrings.Length)
		{
			return EServerErrorType.enumstrings[this._value];
		}
		return "Unknown Error";
	}

	/// <summary>
	/// Position in this array is the lookup key. The order must match the constants exactly,
	/// including their spelling, because GetString returns these strings as the names.
	/// </summary>
	public static readonly string[] enumstrings = new string[]
	{
		"eSuccess",
		"eUnknownError",
		"eWrongAccountOrPwd",
		"eUserAlreadyOnline",
		"eAccountFreezed",
		"eAccountBan",
		"eLoginProgress",
		"eInvalidTicket",
		"eSystemError",
		"eWebLoginTimeOut",
		"eGS_NoError",
		"eGS_InvalidPlayer",
		"eGS_NoCharacter",
		"eGS_AlreadyInSameGame",
		"eGS_NoSuchGameServer",
		"eGS_GameServerFull",
		"eGS_NotInGameServer",
		"eGS_AlreadyInSameChannel",
		"eGS_AlreadyInChannel",
		"eGS_NoSuchChannel",
		"eGS_ChannelFull",
		"eGS_AlreadyInSameRoom",
		"eGS_NoSuchRoom",
		"eGS_RoomFull",
		"eGS_MapError",
		"eGS_RoomNumError",
		"eGS_NoJoinableRoom",
		"eGS_RoomStarted",
		"eGS_RoomNameError",
		"eGS_SeatPlayerExist",
		"eGS_SeatIdxInvalid",
		"eGS_NotRoomMaster",
		"eGS_CannotKickSelf",
		"eGS_NotHaveSuitPlayer",
		"eGS_RoomNotPvP",
		"eGS_WeaponPowerNotMatch",
		"eGS_LowLevel",
		"eGS_PasswordError",
		"eGS_UserStateError",
		"eGS_UserNotInChannel",
		"eGS_UserNotInRoom",
		"eGS_UserIsOffline",
		"eGS_P2P_NoMasterServer",
		"eGS_P2P_NoHost",
		"eGS_P2P_HostFull",
		"eGS_P2P_TimeOut",
		"eGS_RoomPlayer_NotReady",
		"eGS_RoomPlayer_HaveReady",
		"eGS_PlayerNum_NotEqual",
		"eGS_QuickJoin_Timeout",
		"eGS_UserNotEquipWeapon",
		"eGS_LessMoney",
		"eGS_LevelNotMatch",
		"eGS_GameTypeError",
		"eGS_MoneyTypeError",
		"eGS_ChatTypeError",
		"eGS_ChatInTime",
		"eGS_ChatNoItem",
		"eGS_ChatShutup",
		"eGS_ChatMessageQueueFull",
		"eGS_MailSendFull",
		"eGS_MailRecvFull",
		"eGS_MailPlayerNotExist",
		"eGS_MailLessMoney",
		"eGS_MailInBlackList",
		"eGS_MailStateError",
		"eGS_MailItemSlotError",
		"eGS_MailTooLong",
		"eGS_MailCannotToSelf",
		"eGS_Market_HaveBid",
		"eGS_Market_CannotBuySelfItem",
		"eGS_Market_ItemSlotInvalid",
		"eGS_Market_ItemSlotHaveUsed",
		"eGS_Market_SlotWithoutItem",
		"eGS_Market_LessMoney",
		"eGS_Market_LessPrice",
		"eGS_Market_ItemNotFound",
		"eGS_Marke_LevelError",
		"eGS_Market_NotSearch",
		"eGS_Market_PageIndexError",
		"eGS_Market_SortTypeError",
		"eGS_Market_StateError",
		"eGS_Market_ItemBind",
		"eGS_Market_TimeError",
		"eGS_SkillSing",
		"eGS_SkillBeginSing",
		"eGS_SkillColding",
		"eGS_SkillExist",
		"eGS_SkillIDInvalid",
		"eGS_StatusIDInvalid",
		"eGS_EffectIDInvalid",
		"eCreateCharacter_InvalidPlayer",
		"eCreateCharacter_AlreadyNickName",
		"eCreateCharacter_ParamError",
		"eCreateCharacter_CharacterFull",
		"eCreateCharacter_InGame",
		"eCreateCharacter_InGuild",
		"eCreateCharacter_NotEnoughMoneny",
		"eSelectCharacter_InvalidPlayer",
		"eSelectCharacter_NoCharacter",
		"eSelectCharacter_InGame",
		"eCharacter_StateError",
		"eCharacter_AttrMaxLimit",
		"eDelCharacter_StateError",
		"eDelCharacter_NoCharacter",
		"eDelCharacter_AlreadyDel",
		"eDelCharacter_InRetentiontime",
		"eDelCharacter_Limit",
		"eDelCharacter_InGuild",
		"eDelCharacter_InGame",
		"eFriendError_NoExist",
		"eFriendError_AddSelf",
		"eFriendError_Offline",
		"eFriendError_NotCanAddFriend",
		"eFriendError_AlreadyFriend",
		"eFriendError_FullFriend",
		"eFriendError_InBlackList",
		"eFriendError_AlreadyBlack",
		"eFriendError_InFriendList",
		"eFriendError_FullBlack",
		"eItemError_NoExist",
		"eItemError_NotEnoughMoneny",
		"eItemError_BuyCantFindItem",
		"eItemError_BuyCountBeyondLimit",
		"eItemError_BuyNotEnoughMoneny",
		"eItemError_CantSellItem",
		"eItemError_CantCarryMoreofThis",
		"eItemError_BagFull",
		"eItemError_CantSplitItem",
		"eItemError_SplitMoreThanCount",
		"eItemError_CantBeSwapped",
		"eItemError_CantBeEquiped",
		"eItemError_EquipmentSlotAvailable",
		"eItemError_RentTimeover",
		"eItemError_CampLimit",
		"eItemError_InBattle",
		"eItemError_AlreadyAdded",
		"eItemError_AlreadyEquiped",
		"eItemError_CantBeUnEquiped",
		"eItemError_SellOut",
		"eItemError_LevelLimit",
		"eItemError_PvPLevelLimit",
		"eItemError_EquipGuildLimit",
		"eItemError_NotRent",
		"eItemError_NotOpenBox",
		"eItemError_NotEnoughSlot",
		"eItemError_CantUseItem",
		"eItemCraftError_NoExist",
		"eItemCraftError_MaxLevel",
		"eItemCraftError_NotEnoughMoneny",
		"eItemCraftError_GemError",
		"eItemCraftError_CraftFailure",
		"eItemError_Extend_NotEnoughMoneny",
		"eItemError_Extend_Limit",
		"eItemUnbindError_GemError",
		"eItemUnbindError_CraftFailure",
		"eItemUnbindError_NotEnoughMoneny",
		"eItemDecomposeError_NoExist",
		"eItemDecomposeError_NotEnoughMoneny",
		"eItemEnchantingError_GreenFull",
		"eItemEnchantingError_GemError",
		"eItemEnchantingError_NotEnoughMoneny",
		"eItemError_Repair_NoWearOut",
		"eItemDayRewardtError_AlreadyGet",
		"eMapError_MapNoExist",
		"eMapError_MapLevelLimit",
		"eMapError_Lock",
		"ePvEMapCDTimeError_MapNoExist",
		"ePvEMapCDTimeError_NotEnoughMoneny",
		"ePvEMapCDTimeError_NotEnoughEnergy",
		"ePvEMapCDTimeError_Lock",
		"ePvEMapCDTimeError_UnLockLimit",
		"ePvEMapCDTimeError_NotLock",
		"eMissionRewardError_NotFinish",
		"eMissionRewardError_AleadyGet",
		"eMissionError_NoMissionTask",
		"eMissionError_TodayMission",
		"eTournament_TeamFull",
		"eTournament_TeamNotExist",
		"eTournament_NotMatch",
		"eTournament_NotInTeam",
		"eTournament_HaveInTeam",
		"eTournament_NoMaster",
		"eTournament_NotExist",
		"eTournament_HaveOngoing",
		"eTournament_HaveFinished",
		"eTournament_NotStarted",
		"eTournament_ClanNotMatch",
		"eGuildError_NoGuild",
		"eGuildError_NotGuildMember",
		"eGuildError_NoPivilege",
		"eGuildError_VPFull",
		"eGuildError_ParamError",
		"eGuildError_Create_LevelLimit",
		"eGuildError_Create_NotEnoughMoneny",
		"eGuildError_Create_InGuild",
		"eGuildError_Create_NameExist",
		"eGuildError_Apply_InGuild",
		"eGuildError_Apply_InApply",
		"eGuildError_Apply_LevelLimit",
		"eGuildError_Apply_GuildMemberFull",
		"eGuildError_Approve_NotApply",
		"eGuildError_Handover_LevelLimit",
		"eGuildError_UnlockItem_NotEnoughPoint",
		"eGuildError_UnlockItem_NotExist",
		"eGuildError_UnlockItem_AleadyUnlock",
		"eGuildError_BuyItem_Lock",
		"eGuildError_BuyItem_NotEnoughSpirit",
		"eGuildError_BuyItem_TodayLimit",
		"eGuildError_BuyItem_JoinGuildTimeLimit",
		"eGuildError_UnlockAbility_NotExist",
		"eGuildError_UnlockAbility_NotEnoughPoint"
	};

	/// <summary>
	/// No constructor or setter restricts the range, so any int can be stored.
	/// </summary>
	private int _value;
}
