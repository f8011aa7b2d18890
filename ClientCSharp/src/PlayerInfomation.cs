/*
 * Holds the logged-in player's client-side state in one lazily created shared object. This covers
 * login data, character stats, inventories, guild, mail, quests, chat targets, the room list, room
 * and team seating, tournament and match-end data. Incoming handlers (the On_ methods and
 * UpdateRoomList) replace or patch collections and then raise events such as onUpdateRoomList and
 * on_UpdataRoomPlayerInfo so listeners can refresh. Level and experience setters keep the previous
 * value so it can be compared with the new one. Reset returns session data to defaults.
 */
using System;
using System.Collections.Generic;

public class PlayerInfomation
{
	/// <summary>
	/// It is created on first read of Instance, and every caller afterwards shares that one object.
	/// </summary>
	private static PlayerInfomation m_Instance = null;

	public static PlayerInfomation Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PlayerInfomation();
			}
			return m_Instance;
		}
	}

	public event MainWeaponchangedHandler MainWeaponChanged;

	/// <summary>
	/// Clears only session-level data. Credentials, Level and experience, MainWeaponId,
	/// PVEMapStatus, AllPlayerEquipment, m_myCharacterData and the team seating keep their values.
	/// Assigning InRoom false goes through its setter, so the room player list is emptied and
	/// on_UpdataRoomPlayerInfo is raised here too.
	/// </summary>
	public void Reset()
	{
		this.DisConnected = false;
		this.InRoom = false;
		this.IsBusy = false;
		this.InTournament = false;
		this.InTeam = false;
		this.RoomID = -1;
		this.MapID = -1;
		this.GuildID = -1;
		this.GuildPrivilege = -1;
		this.GuildName = string.Empty;
		this.GuildInfo = null;
		this.GuildDetailInfo = null;
		this.EquipmentDict.Clear();
		this.PlayerBagItemDict.Clear();
		this.BagCapacity = 0;
		this.DecoBagItemDict.Clear();
		this.DecoHomeItemDict.Clear();
		this.MarketItemBag.Clear();
		this.MarketMoneyItems.Clear();
		// NewItemCount has four slots, and each one is zeroed.
		this.NewItemCount[0] = 0;
		this.NewItemCount[1] = 0;
		this.NewItemCount[2] = 0;
		this.NewItemCount[3] = 0;
		this.m_myRoomInfo.Clear();
		this.m_RoomPlayerList.Clear();
		this.m_PlayerPositionInfoList.Clear();
		this.InboxMailList.Clear();
		this.OutboxMailList.Clear();
		this.QuestList.Clear();
		this.RoomSetting = null;
		if (this.ChatTargets != null)
		{
			this.ChatTargets.Clear();
		}
		this.ChatTargetLast = string.Empty;
		this.MatchEndWinners.Clear();
		this.MatchEndLosers.Clear();
		this.MatchEndMe = null;
		this.MatchEndRewardID = 0;
	}

	public string userName = string.Empty;

	public string userPass = string.Empty;

	public string Token = string.Empty;

	public string TokenPayment = string.Empty;

	public string TokenPaymentKey = string.Empty;

	public string LoginServerName = string.Empty;

	public string LoginServerIp = string.Empty;

	public string LoginServerPort = string.Empty;

	public bool needLogin;

	public int LoginType;

	public string UserID;

	public int AccountID;

	public string AccountName;

	public List<string> ChatTargets = new List<string>();

	public string ChatTargetLast = string.Empty;

	public int buyItemID = -1;

	public int RechargeGold;

	public uint FirstBuy;

	public int CharacterID;

	public SPlayerDetailsInfo CharDetailsInfo;

	public string NickName;

	public int CharacterType;

	public int TutorialState;

	public int FightPower;

	public bool hasLogin;

	public bool DisConnected;

	public bool DisConnectedByUser;

	private bool m_InRoom;

	public bool IsBusy;

	public bool InTournament;

	public bool InTeam;

	public int RoomID;

	public int MapID;

	public int GuildID;

	public int GuildPrivilege;

	public string GuildName;

	public SGuildInfo GuildInfo;

	public SGuildDetailsInfo GuildDetailInfo;

	public SRoomSettingInfo RoomSetting;

	public int wingID;

	public uint Energy;

	public uint MaxEnergy;

	public long EnergyUpdateTime;

	public SCharacterVIPData VipData;

	public bool ShowSystemMsg;

	/// <summary>
	/// True for Angel-type rooms or when the DeadEye flag is set in the room settings. With no
	/// RoomSetting it is false.
	/// </summary>
	public bool RoomIsDeadEye
	{
		get
		{
			if (this.RoomSetting != null)
			{
				if (this.RoomSetting.gameType.Get() == EGameType.eGameType_Angel)
				{
					return true;
				}
				if ((this.RoomSetting.setting & EGameSetting.eGameSetting_DeadEye) > 0)
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
	}

	public bool InRoom
	{
		get
		{
			return this.m_InRoom;
		}
		// Chat channels refresh only on an actual change, and the call runs before the stored
		// value is updated. Any assignment of false, even a repeated one, clears the room players
		// and raises on_UpdataRoomPlayerInfo.
		set
		{
			if (this.m_InRoom != value)
			{
				MenuObject.Instance.On_ChatRefreshChannels();
				this.m_InRoom = value;
			}
			if (!this.m_InRoom)
			{
				this.InitRoomInfo(null);
			}
		}
	}

	private ulong m_TotalPvpExp;

	private bool m_IsRoomMaster;

	private bool m_IsReadyInRoom;

	public Dictionary<int, SMapCDTimeInfo> PVEMapStatus = new Dictionary<int, SMapCDTimeInfo>();

	public Dictionary<string, vectorPlayerSimpleEquipment> AllPlayerEquipment = new Dictionary<string, vectorPlayerSimpleEquipment>();

	public Dictionary<int, SItemInfo> EquipmentDict = new Dictionary<int, SItemInfo>();

	public Dictionary<int, SItemInfo> PlayerBagItemDict = new Dictionary<int, SItemInfo>();

	public Dictionary<int, SItemInfo> DecoBagItemDict = new Dictionary<int, SItemInfo>();

	public Dictionary<int, SItemInfo> DecoHomeItemDict = new Dictionary<int, SItemInfo>();

	private SMoneyInfo m_MoneyInfo;

	public int[] NewItemCount = new int[4];

	private AvatarType m_AvatarType;

	private SAccountInfo m_AccountInfo;

	public List<SMailInfo> InboxMailList = new List<SMailInfo>();

	public List<SMailInfo> OutboxMailList = new List<SMailInfo>();

	public List<SMissionTrackInfo> QuestList = new List<SMissionTrackInfo>();

	public event PlayerInfomation.voidDeleGate onUpdateRoomList;

	public EClientType GetClientType()
	{
		EClientType result = new EClientType();
		result.Set(0);
		result.Set(1);
		return result;
	}

	/// <summary>
	/// Keeps at most 10 chat targets, with the most recent last, matched without regard to case. A
	/// known name moves to the end with the new spelling and returns true. A new name is appended.
	/// If 10 are already held, the oldest at index 0 is dropped and true is returned. Otherwise the
	/// result is false.
	/// </summary>
	public bool addChatTarget(string newTarget)
	{
		bool result = false;
		int index = this.ChatTargets.FindIndex((string x) => x.Equals(newTarget, StringComparison.OrdinalIgnoreCase));
		if (index >= 0)
		{
			this.ChatTargets.RemoveAt(index);
			this.ChatTargets.Add(newTarget);
			result = true;
		}
		else
		{
			if (this.ChatTargets.Count >= 10)
			{
				this.ChatTargets.RemoveAt(0);
				result = true;
			}
			this.ChatTargets.Add(newTarget);
		}
		return result;
	}

	public PlayerAttributes PlayerAttributes
	{
		get
		{
			return this.m_PlayerAttributes;
		}
		private set
		{
			this.m_PlayerAttributes = value;
		}
	}

	public bool IsRoomMaster
	{
		get
		{
			return this.m_IsRoomMaster;
		}
		set
		{
			this.m_IsRoomMaster = value;
		}
	}

	public bool IsReadyInRoom
	{
		get
		{
			return this.m_IsReadyInRoom;
		}
		set
		{
			this.m_IsReadyInRoom = value;
		}
	}

	public bool CanVoteKick { get; set; }

	public int MainWeaponId
	{
		get
		{
			return this.m_MainWeaponId;
		}
		// Listeners run only when the id really changes. The default -1 means nothing is equipped,
		// as HasWeaponsEquipped shows.
		set
		{
			if (value != this.m_MainWeaponId)
			{
				this.m_MainWeaponId = value;
				if (this.MainWeaponChanged != null)
				{
					this.MainWeaponChanged();
				}
			}
		}
	}

	public bool HasWeaponsEquipped()
	{
		return this.MainWeaponId > -1;
	}

	private PlayerAttributes m_PlayerAttributes = new PlayerAttributes();

	private int m_MainWeaponId = -1;

	private int m_PreviousLevel = -1;

	private int m_PreviousExp = -1;

	private int m_PreviousNeededExp = -1;

	public int PreviousExp
	{
		get
		{
			return this.m_PreviousExp;
		}
		private set
		{
			this.m_PreviousExp = value;
		}
	}

	public int PreviousNeededExp
	{
		get
		{
			return this.m_PreviousNeededExp;
		}
		private set
		{
			this.m_PreviousNeededExp = value;
		}
	}

	public int PreviousLevel
	{
		get
		{
			return this.m_PreviousLevel;
		}
		private set
		{
			this.m_PreviousLevel = value;
		}
	}

	public SMoneyInfo MoneyInfo
	{
		get
		{
			return this.m_MoneyInfo;
		}
		set
		{
			this.m_MoneyInfo = value;
		}
	}

	public uint Spirit { get; set; }

	/// <summary>
	/// Returns false only when the map has a cooldown entry whose lefttime is 0. Maps with no entry
	/// count as unlockable.
	/// </summary>
	public bool CanUnlock(int mapID)
	{
		if (this.PVEMapStatus.ContainsKey(mapID))
		{
			SMapCDTimeInfo smapCDTimeInfo = this.PVEMapStatus[mapID];
			if (smapCDTimeInfo.lefttime == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// lastplaytime is read as seconds since the Unix epoch. A map is locked when it was last
	/// played on the current UTC calendar day without gold. A play at 10:00 UTC today gives true,
	/// and the same play seen tomorrow gives false.
	/// </summary>
	public bool InLock(int mapID)
	{
		if (this.PVEMapStatus.ContainsKey(mapID))
		{
			SMapCDTimeInfo smapCDTimeInfo = this.PVEMapStatus[mapID];
			DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(smapCDTimeInfo.lastplaytime);
			if (d.Date == SyncTime.UtcNow.Date && !smapCDTimeInfo.usegold)
			{
				return true;
			}
		}
		return false;
	}

	public int BagCapacity { get; set; }

	/// <summary>
	/// These values stay -1 until first assigned.
	/// </summary>
	private int m_Level = -1;

	private int m_CurrentExp = -1;

	private int m_NeededExp = -1;

	private int m_PvpRank = -1;

	public int Level
	{
		get
		{
			return this.m_Level;
		}
		// Every assignment moves the old value into PreviousLevel, even an equal one. Setting the
		// same level twice therefore makes both values equal. The CurrentExp and NeededExp setters
		// behave the same way.
		set
		{
			this.m_PreviousLevel = this.m_Level;
			this.m_Level = value;
		}
	}

	public int CurrentExp
	{
		get
		{
			return this.m_CurrentExp;
		}
		set
		{
			this.m_PreviousExp = this.m_CurrentExp;
			this.m_CurrentExp = value;
		}
	}

	public int NeededExp
	{
		get
		{
			return this.m_NeededExp;
		}
		set
		{
			this.m_PreviousNeededExp = this.m_NeededExp;
			this.m_NeededExp = value;
		}
	}

	public int PvpRank
	{
		get
		{
			return this.m_PvpRank;
		}
		set
		{
			this.m_PvpRank = value;
		}
	}

	public ulong TotalPvpExp
	{
		get
		{
			return this.m_TotalPvpExp;
		}
		set
		{
			this.m_TotalPvpExp = value;
		}
	}

	public int GainExp { get; set; }

	public long GainPvpExp { get; set; }

	public SAccountInfo AccountInfo
	{
		get
		{
			return this.m_AccountInfo;
		}
		set
		{
			this.m_AccountInfo = value;
		}
	}

	public Dictionary<int, SCharacterSimpleData> m_myCharacterData = new Dictionary<int, SCharacterSimpleData>();

	public List<SRoomInfo> m_myRoomInfo = new List<SRoomInfo>();

	public int RoomCount
	{
		get
		{
			return this.m_myRoomInfo.Count;
		}
	}

	private int m_CharacterCount;

	public int CharacterCount
	{
		get
		{
			return this.m_CharacterCount;
		}
		set
		{
			this.m_CharacterCount = value;
		}
	}

	/// <summary>
	/// The list is always cleared and the event always raised. While ROOM_LIST is locked the list
	/// stays empty. Players below level 9 see non-PvE rooms only with a master below 9, and PvE
	/// rooms only if the map level is within their own. Players at 9 or above see non-PvE rooms
	/// only with a master at 9 or above. Robot rooms are dropped above level 10, so a robot room is
	/// kept at level 10 and hidden at 11.
	/// </summary>
	public void UpdateRoomList(short maxNum, short curNum, vectorRoomInfos roomList)
	{
		this.m_myRoomInfo.Clear();
		if (!UnlockManager.Instance.IsLocked(UnlockManager.UnlockContent.ROOM_LIST))
		{
			foreach (SRoomInfo sroomInfo in roomList)
			{
				if (PlayerInfomation.Instance.Level < 9)
				{
					if (sroomInfo.gameMode.Get() != EGameMode.eGameMode_PvE && sroomInfo.roomChangeInfo.masterLevel >= 9)
					{
						continue;
					}
					// Only the first map id of a PvE room is checked against the player's level.
					if (sroomInfo.gameMode.Get() == EGameMode.eGameMode_PvE && DataManager.Instance.LevelData[(int)sroomInfo.mapIDs[0]].Level > PlayerInfomation.Instance.Level)
					{
						continue;
					}
				}
				else if (sroomInfo.gameMode.Get() != EGameMode.eGameMode_PvE && sroomInfo.roomChangeInfo.masterLevel < 9)
				{
					continue;
				}
				if (PlayerInfomation.Instance.Level <= 10 || (sroomInfo.setting & EGameSetting.eGameSetting_Robot) <= 0)
				{
					PlayerInfomation.Instance.m_myRoomInfo.Add(sroomInfo);
				}
			}
			// Rooms are ordered by ascending roomState. List.Sort is not stable, so rooms with
			// equal state may change order.
			PlayerInfomation.Instance.m_myRoomInfo.Sort((SRoomInfo a, SRoomInfo b) => a.roomChangeInfo.roomState.Get().CompareTo(b.roomChangeInfo.roomState.Get()));
		}
		if (this.onUpdateRoomList != null)
		{
			this.onUpdateRoomList();
		}
	}

	public vectorChannelPlayerInfo m_RoomPlayerList = new vectorChannelPlayerInfo();

	public event PlayerInfomation.on_GetChannelPlayerInfoListResult onGetChannelPlayerInfoListResult;

	public void On_GetChannelPlayerInfoListResult(vectorChannelPlayerInfo playerList)
	{
		// The received vector itself is stored, not a copy.
		this.m_RoomPlayerList = playerList;
		if (this.onGetChannelPlayerInfoListResult != null)
		{
			this.onGetChannelPlayerInfoListResult();
		}
	}

	public List<SMarketItemInfo> MarketItemBag = new List<SMarketItemInfo>();

	public List<SMarketMoneyInfo> MarketMoneyItems = new List<SMarketMoneyInfo>();

	/// <summary>
	/// Replaces the market contents in the order the server sent them.
	/// </summary>
	public void On_SendMarketItems(vectorMarketItemInfo itemVec)
	{
		PlayerInfomation.Instance.MarketItemBag.Clear();
		foreach (SMarketItemInfo smarketItemInfo in itemVec)
		{
			this.MarketItemBag.Add(smarketItemInfo);
		}
	}

	public void On_SendMarketMoneys(vectorMarketMoneyInfo itemVec)
	{
		PlayerInfomation.Instance.MarketMoneyItems.Clear();
		foreach (SMarketMoneyInfo smarketMoneyInfo in itemVec)
		{
			this.MarketMoneyItems.Add(smarketMoneyInfo);
		}
	}

	/// <summary>
	/// Seated room players, keyed by nickname. Dictionary.Add throws on a duplicate name, so
	/// InitRoomInfo and AddRoomPlayerInfo need nicknames that are not already present.
	/// </summary>
	private Dictionary<string, SRoomPlayerInfo> m_PlayerPositionInfoList = new Dictionary<string, SRoomPlayerInfo>();

	public int RoomPlayerCount
	{
		get
		{
			return this.m_PlayerPositionInfoList.Count;
		}
	}

	public int TournamentTeamNum
	{
		get
		{
			return this.m_TournamentTeamNum;
		}
		set
		{
			this.m_TournamentTeamNum = value;
			// While a tournament runs, TournamentTeamNumMax keeps the highest value. When
			// TourmentStart is false, every assignment resets it. For example, set 8 before start
			// gives max 8; after start, set 6 keeps 8 and set 9 raises it to 9.
			if (value > this.TournamentTeamNumMax || !this.TourmentStart)
			{
				this.TournamentTeamNumMax = value;
			}
		}
	}

	public Dictionary<string, SRoomPlayerInfo> PlayerPositionInfoList
	{
		get
		{
			return this.m_PlayerPositionInfoList;
		}
	}

	private Dictionary<string, SRoomPlayerInfo> m_PlayerTeamPositionInfoList = new Dictionary<string, SRoomPlayerInfo>();

	public Dictionary<string, SRoomPlayerInfo> PlayerTeamPositionInfoList
	{
		get
		{
			return this.m_PlayerTeamPositionInfoList;
		}
	}

	private GUI_RoomStatus m_RoomStatus = new GUI_RoomStatus();

	public GUI_RoomStatus RoomStatus
	{
		get
		{
			return this.m_RoomStatus;
		}
	}

	public string RoomTeamName = string.Empty;

	public int TeamDivisor
	{
		get
		{
			// Integer division: MaxPlayers 8 gives 4, and 7 gives 3.
			return this.m_RoomStatus.MaxPlayers / 2;
		}
	}

	public SBagInfo GetRoomPlayerDecoInfo(string _name)
	{
		// Unknown names give null.
		if (this.m_PlayerPositionInfoList.ContainsKey(_name))
		{
			return this.m_PlayerPositionInfoList[_name].homeBag;
		}
		return null;
	}

	public SRoomPlayerInfo GetRoomPlayerInfo(string _name)
	{
		if (this.m_PlayerPositionInfoList.ContainsKey(_name))
		{
			return this.m_PlayerPositionInfoList[_name];
		}
		return null;
	}

	/// <summary>
	/// A null list leaves the room empty. Listeners are told in every case.
	/// </summary>
	public void InitRoomInfo(vectorRoomPlayerInfo playerList)
	{
		this.m_PlayerPositionInfoList.Clear();
		if (playerList != null)
		{
			foreach (SRoomPlayerInfo sroomPlayerInfo in playerList)
			{
				LogManager.Log_Debug(sroomPlayerInfo.nickname);
				this.m_PlayerPositionInfoList.Add(sroomPlayerInfo.nickname, sroomPlayerInfo);
			}
		}
		if (this.on_UpdataRoomPlayerInfo != null)
		{
			this.on_UpdataRoomPlayerInfo();
		}
	}

	public void AddRoomPlayerInfo(SRoomPlayerInfo playerInfo)
	{
		this.m_PlayerPositionInfoList.Add(playerInfo.nickname, playerInfo);
		if (this.on_UpdataRoomPlayerInfo != null)
		{
			this.on_UpdataRoomPlayerInfo();
		}
	}

	public void InitRoomTeamInfo(vectorRoomPlayerInfo playerList)
	{
		this.m_PlayerTeamPositionInfoList.Clear();
		if (playerList != null)
		{
			foreach (SRoomPlayerInfo sroomPlayerInfo in playerList)
			{
				this.m_PlayerTeamPositionInfoList.Add(sroomPlayerInfo.nickname, sroomPlayerInfo);
			}
		}
	}

	public event PlayerInfomation.voidDeleGate on_UpdataRoomPlayerInfo;

	/// <summary>
	/// A negative roomSeat means the player left and is removed, and a missing entry is only
	/// logged. Any other seat inserts or replaces the entry. The event is raised in all cases.
	/// </summary>
	public void On_UpdataRoomPlayerInfo(SRoomPlayerInfo roomPlayerInfo)
	{
		string text = roomPlayerInfo.nickname;
		if (roomPlayerInfo.roomSeat < 0)
		{
			if (this.m_PlayerPositionInfoList.ContainsKey(text))
			{
				this.m_PlayerPositionInfoList.Remove(text);
			}
			else
			{
				LogManager.Log_Error("Player not found.");
			}
		}
		else if (this.m_PlayerPositionInfoList.ContainsKey(text))
		{
			this.m_PlayerPositionInfoList[text] = roomPlayerInfo;
		}
		else
		{
			this.m_PlayerPositionInfoList.Add(text, roomPlayerInfo);
		}
		if (this.on_UpdataRoomPlayerInfo != null)
		{
			this.on_UpdataRoomPlayerInfo();
		}
	}

	/// <summary>
	/// Raises the refresh event without changing any data.
	/// </summary>
	public void On_UpdataRoomPlayerInfo()
	{
		if (this.on_UpdataRoomPlayerInfo != null)
		{
			this.on_UpdataRoomPlayerInfo();
		}
	}

	/// <summary>
	/// Uses the same seat rule as the room version, applied to teamSeat and the team list, but
	/// raises no event.
	/// </summary>
	public void On_UpdataTeamPlayerInfo(SRoomPlayerInfo roomPlayerInfo)
	{
		string text = roomPlayerInfo.nickname;
		if (roomPlayerInfo.teamSeat < 0)
		{
			if (this.m_PlayerTeamPositionInfoList.ContainsKey(text))
			{
				this.m_PlayerTeamPositionInfoList.Remove(text);
			}
			else
			{
				LogManager.Log_Error("Player not found. " + text);
			}
		}
		else if (this.m_PlayerTeamPositionInfoList.ContainsKey(text))
		{
			this.m_PlayerTeamPositionInfoList[text] = roomPlayerInfo;
		}
		else
		{
			this.m_PlayerTeamPositionInfoList.Add(text, roomPlayerInfo);
		}
	}

	public List<Player> MatchEndWinners = new List<Player>();

	public List<Player> MatchEndLosers = new List<Player>();

	public Player MatchEndMe;

	public int MatchEndRewardID;

	public SActivityInfo TournamentInfo;

	public bool TourmentStart;

	public ETournamentResultType TournamentLeaveReason;

	private int m_TournamentTeamNum;

	public int TournamentTeamNumMax;

	public int TournamentRoomNum;

	/// <summary>
	/// The round stays -1 until assigned.
	/// </summary>
	public int TournamentRound = -1;

	public int TournamentScore;

	public int TournamentScoreGet;

	public delegate void voidDeleGate();

	public delegate void on_GetChannelPlayerInfoListResult();
}
