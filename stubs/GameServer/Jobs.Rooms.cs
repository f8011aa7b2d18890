// Stand-in game server: rooms and matchmaking (create, join, quick game, inside a room, leave, combat start).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using M = ProtocolGame_METHOD;
using E = EServerErrorType;

namespace GameServer
{
	/// <summary>One player seated in a room; Team is 0 for the first half of the seats, 1 for the second.</summary>
	public class RoomMember
	{
		public Room Room;
		public Connection Client;
		public int Seat;
		public bool Ready;
		public bool Busy;
		public int Team { get { return Seat < Room.Settings.maxNum / 2 ? 0 : 1; } }
	}

	/// <summary>A room kept in memory: the settings as the creator sent them (map, mode, password ...), its master
	/// and its members. State is an ERoomState value; Robots counts AI opponents of a quick bot match or a training room.</summary>
	public class Room
	{
		public int Id;
		public SRoomSettingInfo Settings;
		public Connection Master;
		public readonly List<RoomMember> Players = new List<RoomMember>();
		public int State = ERoomState.eRoomState_Idle;
		public bool Quick;
		public int Robots;
		/// <summary>The map the running match is played on (a random PvP map when the room's map is -1).</summary>
		public int CombatMap = -1;
		public readonly HashSet<Connection> KickVotes = new HashSet<Connection>();

		public string Name { get { return Settings.roomName; } }
		public string Password { get { return Settings.password; } }
		public int GameMode { get { return Settings.gameMode.Get(); } }
		public int MapId { get { return (int)Settings.mapIDs[0]; } }
		public bool IsTeam { get { return Settings.gameType.Get() == EGameType.eGameType_Team && GameMode == EGameMode.eGameMode_PvP; } }

		public RoomMember Member(Connection c)
		{
			return Players.Find(m => m.Client == c);
		}

		/// <summary>The room as the lobby's room list shows it.</summary>
		public SRoomInfo Info()
		{
			SRoomInfo info = new SRoomInfo();
			info.roomChangeInfo = ChangeInfo();
			info.mapIDs = Settings.mapIDs;
			info.roomName = Settings.roomName;
			info.moneyType = Settings.moneyType;
			info.moneyVal = Settings.moneyVal;
			info.maxNum = (sbyte)Settings.maxNum;
			info.password = Settings.password.Length > 0 ? "*" : string.Empty;	// a mark; the join checks the real one
			info.minLevel = Settings.level;
			info.gameMode = Settings.gameMode;
			info.setting = Settings.setting;
			return info;
		}

		public SRoomChangeInfo ChangeInfo()
		{
			SRoomChangeInfo info = new SRoomChangeInfo();
			info.roomIndex = Id;
			info.roomState = new ERoomState(State);
			info.curNum = (sbyte)Players.Count;
			if (Master != null && Master.Character != null)
			{
				info.masterLevel = Master.Character.Level;
				Master.Character.Attributes(out info.masterPower);
			}
			return info;
		}
	}

	public class QuickWait
	{
		public Connection Client;
	}

	public partial class ServerState
	{
		/// <summary>Open rooms by id.</summary>
		public readonly SortedDictionary<int, Room> Rooms = new SortedDictionary<int, Room>();
		public int NextRoomId = 1;
		/// <summary>Players waiting for a quick single match (one entry per search); each waits QuickWaitSeconds before code 33.</summary>
		public readonly List<QuickWait> QuickWaiting = new List<QuickWait>();
		public double QuickWaitSeconds = 10;
	}

	public partial class Character
	{
		/// <summary>The room this character sits in, or null.</summary>
		public Room Room;
	}

	public partial class StandInServer
	{
		/// <summary>Called when a room's match starts (OnCombatStart sent to every member); the battle area builds on it.</summary>
		partial void CombatStarting(Room room);

		partial void RegisterRooms()
		{
			On(M.uMethodID_CreateRoom, CreateRoom);
			On(M.uMethodID_JoinRoom, JoinRoom);
			On(M.uMethodID_GetRoomPlayerList, GetRoomPlayerList);
			On(M.uMethodID_QuickJoinRoom, QuickJoinRoom);
			On(M.uMethodID_CancleQuickWaiting, (c, r) => StopWaiting(c));
			On(M.uMethodID_QuickBot, QuickBot);
			On(M.uMethodID_RoomReady, (c, r) => SetReady(c, true));
			On(M.uMethodID_CancleRoomReady, (c, r) => SetReady(c, false));
			On(M.uMethodID_StartCombat, StartCombat);
			On(M.uMethodID_ChangeMap, ChangeMap);
			On(M.uMethodID_SelectPosition, SelectPosition);
			On(M.uMethodID_KickPlayer, KickPlayer);
			On(M.uMethodID_VotekickMaster, VotekickMaster);
			On(M.uMethodID_LeaveRoom, (c, r) => LeaveRoom(c, false));
			On(M.uMethodID_SetIsBusy, SetIsBusy);
		}

		private void StopWaiting(Connection client)
		{
			State.QuickWaiting.RemoveAll(w => w.Client == client);
		}

		partial void LeaveRooms(Connection client)
		{
			StopWaiting(client);
			if (client.Character != null && client.Character.Room != null)
				LeaveRoom(client, false);
		}

		// ---------------- rules ----------------
		private static LevelData Level(int mapId)
		{
			LevelData data;
			return DataManager.Instance.LevelData.TryGetValue(mapId, out data) ? data : null;
		}

		/// <summary>0 when the character may play the PvE map, else the code: level 165, cool-down 166 (a day after the
		/// last play, Character.MapCDTimes), energy 169.</summary>
		private int PvECheck(Character c, int mapId)
		{
			LevelData map = Level(mapId);
			if (map == null || map.Mode != 1) return E.eGS_MapError;
			if (c.Level < map.Level) return E.eMapError_MapLevelLimit;
			SMapCDTimeInfo cd;
			if (c.MapCDTimes.TryGetValue(mapId, out cd) && cd.lastplaytime + 86400 > State.UnixTime) return E.eMapError_Lock;
			if (c.Energy < map.Gold) return E.ePvEMapCDTimeError_NotEnoughEnergy;
			return 0;
		}

		private int CheckCreate(Character c, SRoomSettingInfo s)
		{
			if (c.Room != null) return E.eGS_UserStateError;
			if (s.mapIDs == null || s.mapIDs.Count == 0) return E.eGS_MapError;
			int mapId = (int)s.mapIDs[0];
			switch (s.gameMode.Get())
			{
			case EGameMode.eGameMode_PvE:
				int pve = PvECheck(c, mapId);
				if (pve != 0) return pve;
				s.maxNum = Level(mapId).PlayerCount;
				s.level = Level(mapId).Level;
				return 0;
			case EGameMode.eGameMode_Train:
				s.maxNum = 2;	// the player and the robot
				return Level(mapId) == null ? E.eMapError_MapNoExist : 0;
			default:
				if (mapId != -1 && (Level(mapId) == null || Level(mapId).Mode != 0)) return E.eGS_MapError;
				if (s.maxNum < 2 || s.maxNum > 8 || s.maxNum % 2 != 0) return E.eGS_RoomNumError;
				return 0;
			}
		}

		/// <summary>Why the character may not join the room (0: it may).</summary>
		private int CheckJoin(Character c, Room room, string password)
		{
			if (room == null) return E.eGS_NoSuchRoom;
			if (c.Room == room) return E.eGS_AlreadyInSameRoom;
			if (c.Room != null) return E.eGS_UserStateError;
			if (room.State != ERoomState.eRoomState_Idle) return E.eGS_RoomStarted;
			if (room.Players.Count + room.Robots >= room.Settings.maxNum) return E.eGS_RoomFull;
			if (room.Password.Length > 0 && room.Password != password) return E.eGS_PasswordError;
			if (room.GameMode == EGameMode.eGameMode_PvE) return PvECheck(c, room.MapId);
			return c.Level < room.Settings.level ? E.eGS_LowLevel : 0;
		}

		/// <summary>The first free seat; in a team room the first free seat of the smaller team.</summary>
		private static int FreeSeat(Room room)
		{
			int max = room.Settings.maxNum, half = max / 2;
			int from = 0;
			if (room.IsTeam)
				from = room.Players.FindAll(m => m.Team == 0).Count * 2 <= room.Players.Count ? 0 : half;
			for (int i = 0; i < max; i++)
			{
				int seat = (from + i) % max;
				if (room.Players.Find(m => m.Seat == seat) == null) return seat;
			}
			return -1;
		}

		// ---------------- player info ----------------
		private static SRoomPlayerInfo PlayerInfo(Room room, RoomMember m, bool seated = true)
		{
			Character c = m.Client.Character;
			SRoomPlayerInfo info = PlayerInfo(c);
			info.roomSeat = seated ? m.Seat : -1;
			info.playerBool = (m.Ready ? ERoomPlayerBool.eRoomPlayerBool_isReady : 0) | (m.Busy ? ERoomPlayerBool.eRoomPlayerBool_isBusy : 0)
				| (room.Master == m.Client ? ERoomPlayerBool.eRoomPlayerBool_isMaster : 0);
			return info;
		}

		/// <summary>What other players see of a character: name, look (the equipment bag, slots 0-10), placed decorations.</summary>
		private static SRoomPlayerInfo PlayerInfo(Character c)
		{
			SRoomPlayerInfo info = new SRoomPlayerInfo();
			info.nickname = c.Name;
			info.ID = c.Id;
			info.avatar = c.Avatar;
			info.level = c.Level;
			info.pvpRank = c.PvpRank;
			info.mainweapon = -1;
			info.simpleEquipmentlist = new vectorPlayerSimpleEquipment();
			foreach (SItemInfo item in c.Bag(1).Values)
			{
				if (item.slot > 10) continue;
				if (item.slot == 0) info.mainweapon = item.ID;
				SPlayerSimpleEquipment e = new SPlayerSimpleEquipment();
				e.part = item.slot;
				e.itemID = item.ID;
				e.itemflag = item.flag;
				info.simpleEquipmentlist.Add(e);
			}
			info.homeBag = new SBagInfo();
			info.homeBag.bagID = 4;
			info.homeBag.iteminfos = new vectorItemInfos();
			foreach (SItemInfo item in c.Bag(4).Values)
				info.homeBag.iteminfos.Add(item);
			info.homeBag.capacity = (uint)info.homeBag.iteminfos.Count;
			info.userType = new EUserType(0);
			info.clientType = new EClientType(0);
			return info;
		}

		private static vectorRoomPlayerInfo PlayerList(Room room)
		{
			vectorRoomPlayerInfo list = new vectorRoomPlayerInfo();
			foreach (RoomMember m in room.Players)
				list.Add(PlayerInfo(room, m));
			return list;
		}

		/// <summary>Pushes one member's state to every member of the room.</summary>
		private static void PushPlayer(Room room, RoomMember m, bool seated = true)
		{
			SRoomPlayerInfo info = PlayerInfo(room, m, seated);
			foreach (RoomMember to in room.Players)
				to.Client.Send(M.uMethodID_UpdateRoomPlayerInfo, p => SRoomPlayerInfo.Write(p, info));
		}

		private static void Fail(Connection client, int methodId, int code)
		{
			client.Send(methodId, p => Error(p, code));
		}

		// ---------------- create, join, list ----------------
		private Room NewRoom(Connection master, SRoomSettingInfo s)
		{
			Room room = new Room { Id = State.NextRoomId++, Settings = s, Master = master };
			State.Rooms[room.Id] = room;
			Seat(room, master, 0);
			return room;
		}

		private static RoomMember Seat(Room room, Connection client, int seat)
		{
			RoomMember m = new RoomMember { Room = room, Client = client, Seat = seat };
			room.Players.Add(m);
			client.Character.Room = room;
			return m;
		}

		/// <summary>SRoomSettingInfo: checked, kept as the room's settings; a training room (the client's tutorial-mode room)
		/// starts its match at once against a robot to practice on.</summary>
		private void CreateRoom(Connection client, Packet request)
		{
			SRoomSettingInfo s;
			SRoomSettingInfo.Read(request, out s);
			if (client.Character == null) { Fail(client, M.uMethodID_CreateRoomFailed, E.eGS_UserStateError); return; }
			StopWaiting(client);
			int code = CheckCreate(client.Character, s);
			if (code != 0) { Fail(client, M.uMethodID_CreateRoomFailed, code); return; }
			Room room = NewRoom(client, s);
			client.Send(M.uMethodID_CreateRoomOK, p => { p.WriteInt(room.Id); SRoomSettingInfo.Write(p, s); });
			if (s.gameMode.Get() == EGameMode.eGameMode_Train)
			{
				room.Robots = 1;
				StartMatch(room);
			}
		}

		/// <summary>roomID, password.</summary>
		private void JoinRoom(Connection client, Packet request)
		{
			int roomId = request.ReadInt();
			string password = request.ReadString();
			if (client.Character == null) { Fail(client, M.uMethodID_JoinRoomFailed, E.eGS_UserStateError); return; }
			Room room;
			State.Rooms.TryGetValue(roomId, out room);
			int code = CheckJoin(client.Character, room, password);
			if (code != 0) { Fail(client, M.uMethodID_JoinRoomFailed, code); return; }
			Enter(room, client);
		}

		private void Enter(Room room, Connection client)
		{
			StopWaiting(client);
			RoomMember m = Seat(room, client, FreeSeat(room));
			vectorRoomPlayerInfo list = PlayerList(room);
			client.Send(M.uMethodID_JoinRoomOK, p => { p.WriteInt(room.Id); p.WriteInt(m.Seat); vectorRoomPlayerInfo.Write(p, list); SRoomSettingInfo.Write(p, room.Settings); });
			SRoomPlayerInfo info = PlayerInfo(room, m);
			foreach (RoomMember to in room.Players)
				if (to != m) to.Client.Send(M.uMethodID_UpdateRoomPlayerInfo, p => SRoomPlayerInfo.Write(p, info));
		}

		/// <summary>roomID: the players of that room (none for a room that is gone).</summary>
		private void GetRoomPlayerList(Connection client, Packet request)
		{
			int roomId = request.ReadInt();
			Room room;
			vectorRoomPlayerInfo list = State.Rooms.TryGetValue(roomId, out room) ? PlayerList(room) : new vectorRoomPlayerInfo();
			client.Send(M.uMethodID_GetRoomPlayerListResult, p => { p.WriteInt(roomId); vectorRoomPlayerInfo.Write(p, list); });
		}

		// ---------------- quick game ----------------
		/// <summary>quick type, map id. Single: paired with a waiting player (the first waiter is master), else waits and
		/// gets code 33 after QuickWaitSeconds. Team and PvE: the first open room the player may enter, else code 26.</summary>
		private void QuickJoinRoom(Connection client, Packet request)
		{
			EQuickType type;
			EQuickType.Read(request, out type);
			int mapId = request.ReadInt();
			Character c = client.Character;
			if (c == null || c.Room != null) { Fail(client, M.uMethodID_QuickJoinRoomFailed, E.eGS_UserStateError); return; }
			if (type.Get() == EQuickType.eQuickType_Single)
			{
				StopWaiting(client);
				QuickWait first = State.QuickWaiting.Find(w => w.Client.Character != null && w.Client.Character.Room == null);
				if (first == null)
				{
					QuickWait wait = new QuickWait { Client = client };
					State.QuickWaiting.Add(wait);
					Task.Delay(TimeSpan.FromSeconds(State.QuickWaitSeconds)).ContinueWith(t =>
					{
						lock (State)
							if (State.QuickWaiting.Remove(wait)) Fail(client, M.uMethodID_QuickJoinRoomFailed, E.eGS_NotHaveSuitPlayer);
					});
					return;
				}
				State.QuickWaiting.Remove(first);
				Connection other = first.Client;
				Room room = NewRoom(other, QuickSettings(2));
				room.Quick = true;
				RoomMember m = Seat(room, client, 1);
				SRoomPlayerInfo otherInfo = PlayerInfo(room, room.Players[0]), mine = PlayerInfo(room, m);
				client.Send(M.uMethodID_QuickJoinRoomOK, p => { SRoomSettingInfo.Write(p, room.Settings); SRoomPlayerInfo.Write(p, otherInfo); });
				other.Send(M.uMethodID_QuickJoinRoomOK, p => { SRoomSettingInfo.Write(p, room.Settings); SRoomPlayerInfo.Write(p, mine); });
				return;
			}
			int mode = type.Get() == EQuickType.eQuickType_Team ? EGameMode.eGameMode_PvP : EGameMode.eGameMode_PvE;
			foreach (Room room in State.Rooms.Values)
			{
				if (room.Quick || room.GameMode != mode || room.Password.Length > 0) continue;
				if (mode == EGameMode.eGameMode_PvP && !room.IsTeam) continue;
				if (type.Get() == EQuickType.eQuickType_MapPvE && room.MapId != mapId) continue;
				if (CheckJoin(c, room, string.Empty) == 0) { Enter(room, client); return; }
			}
			Fail(client, M.uMethodID_QuickJoinRoomFailed, E.eGS_NoJoinableRoom);
		}

		private static SRoomSettingInfo QuickSettings(int maxNum)
		{
			SRoomSettingInfo s = new SRoomSettingInfo();
			s.gameType = new EGameType(EGameType.eGameType_Quick);
			s.gameMode = new EGameMode(EGameMode.eGameMode_PvP);
			s.maxNum = maxNum;
			s.mapIDs = new vectorInt();
			s.mapIDs.Add(-1);
			s.moneyType = new EMoneyType(1);
			s.gameRules = new SGameRules();
			return s;
		}

		/// <summary>After code 33: a quick match against an AI opponent that mirrors the player.</summary>
		private void QuickBot(Connection client, Packet request)
		{
			Character c = client.Character;
			if (c == null || c.Room != null) { Fail(client, M.uMethodID_QuickJoinRoomFailed, E.eGS_UserStateError); return; }
			StopWaiting(client);
			Room room = NewRoom(client, QuickSettings(2));
			room.Quick = true;
			room.Robots = 1;
			SRoomPlayerInfo bot = PlayerInfo(c);
			bot.nickname = "Robot";
			bot.ID = 0;
			bot.roomSeat = 1;
			client.Send(M.uMethodID_QuickJoinRoomOK, p => { SRoomSettingInfo.Write(p, room.Settings); SRoomPlayerInfo.Write(p, bot); });
		}

		// ---------------- inside a room ----------------
		private void SetReady(Connection client, bool ready)
		{
			Room room = client.Character == null ? null : client.Character.Room;
			RoomMember m = room == null ? null : room.Member(client);
			int code = m == null ? E.eGS_UserNotInRoom : room.Master == client || room.State != ERoomState.eRoomState_Idle ? E.eGS_UserStateError
				: m.Ready == ready ? (ready ? E.eGS_RoomPlayer_HaveReady : E.eGS_RoomPlayer_NotReady)
				: ready && room.GameMode == EGameMode.eGameMode_PvE ? PvECheck(client.Character, room.MapId) : 0;
			if (code != 0) { Fail(client, M.uMethodID_RoomReadyFailed, code); return; }
			m.Ready = ready;
			PushPlayer(room, m);
		}

		/// <summary>The master starts: every other player ready (not in quick rooms), two players in PvP, equal
		/// teams in team rooms, energy for PvE.</summary>
		private void StartCombat(Connection client, Packet request)
		{
			Room room = client.Character == null ? null : client.Character.Room;
			int code = room == null ? E.eGS_UserNotInRoom : room.Master != client ? E.eGS_NotRoomMaster
				: room.State != ERoomState.eRoomState_Idle ? E.eGS_RoomStarted : 0;
			if (code == 0 && !room.Quick && room.Players.Exists(m => m.Client != client && !m.Ready)) code = E.eGS_RoomPlayer_NotReady;
			if (code == 0 && room.GameMode == EGameMode.eGameMode_PvP && room.Players.Count + room.Robots < 2) code = E.eGS_PlayerNum_NotEqual;
			if (code == 0 && room.IsTeam)
			{
				if (room.Players.FindAll(m => m.Team == 0).Count * 2 != room.Players.Count) code = E.eGS_PlayerNum_NotEqual;
			}
			if (code == 0 && room.GameMode == EGameMode.eGameMode_PvE)
				foreach (RoomMember m in room.Players)
					if (code == 0) code = PvECheck(m.Client.Character, room.MapId);
			if (code != 0) { Fail(client, M.uMethodID_StartCombatFailed, code); return; }
			StartMatch(room);
		}

		/// <summary>Marks the room in game and sends every member OnCombatStart(map id); a PvE match spends each
		/// member's energy (the map's Gold) and pushes it.</summary>
		private void StartMatch(Room room)
		{
			room.State = ERoomState.eRoomState_InGame;
			room.KickVotes.Clear();
			room.CombatMap = room.MapId;
			if (room.CombatMap == -1)
			{
				List<int> maps = new List<int>();
				foreach (LevelData l in DataManager.Instance.LevelData.Values)
					if (l.Mode == 0) maps.Add(l.Id);
				room.CombatMap = maps[Random.Shared.Next(maps.Count)];
			}
			foreach (RoomMember m in room.Players)
			{
				m.Ready = false;
				Character c = m.Client.Character;
				if (room.GameMode == EGameMode.eGameMode_PvE)
				{
					c.Energy -= (uint)Level(room.CombatMap).Gold;
					m.Client.Send(M.uMethodID_UpdateCharEnergy, p => { p.WriteUint(c.Energy); p.WriteUint(c.MaxEnergy); p.WriteLong(State.UnixTime); });
				}
				m.Client.Send(M.uMethodID_OnCombatStart, p => p.WriteInt(room.CombatMap));
			}
			CombatStarting(room);
		}

		/// <summary>mapIDs: the master changes the map of an idle PvP room (-1 random or a PvP map); ready marks reset.</summary>
		private void ChangeMap(Connection client, Packet request)
		{
			vectorInt maps;
			vectorInt.Read(request, out maps);
			Room room = client.Character == null ? null : client.Character.Room;
			if (room == null) { client.Send(M.uMethodID_ChangeMapFailed, p => { Error(p, E.eGS_UserNotInRoom); vectorInt.Write(p, maps); }); return; }
			int mapId = maps.Count > 0 ? (int)maps[0] : -2;
			int code = room.Master != client ? E.eGS_NotRoomMaster : room.State != ERoomState.eRoomState_Idle ? E.eGS_RoomStarted
				: room.GameMode != EGameMode.eGameMode_PvP || (mapId != -1 && (Level(mapId) == null || Level(mapId).Mode != 0)) ? E.eGS_MapError : 0;
			if (code != 0) { client.Send(M.uMethodID_ChangeMapFailed, p => { Error(p, code); vectorInt.Write(p, room.Settings.mapIDs); }); return; }
			room.Settings.mapIDs = maps;
			foreach (RoomMember m in room.Players)
			{
				m.Ready = false;
				m.Client.Send(M.uMethodID_ChangeMapNotify, p => vectorInt.Write(p, maps));
			}
		}

		/// <summary>pos: a free seat of the room (switching teams).</summary>
		private void SelectPosition(Connection client, Packet request)
		{
			int pos = request.ReadInt();
			Room room = client.Character == null ? null : client.Character.Room;
			RoomMember m = room == null ? null : room.Member(client);
			int code = m == null ? E.eGS_UserNotInRoom : pos < 0 || pos >= room.Settings.maxNum ? E.eGS_SeatIdxInvalid
				: room.Players.Exists(o => o.Seat == pos) ? E.eGS_SeatPlayerExist : m.Ready ? E.eGS_RoomPlayer_HaveReady : 0;
			if (code != 0) { Fail(client, M.uMethodID_SelectPositionFailed, code); return; }
			m.Seat = pos;
			client.Send(M.uMethodID_SelectPositionOK, p => p.WriteInt(pos));
			PushPlayer(room, m);
		}

		/// <summary>pos: the seat whose player the master removes.</summary>
		private void KickPlayer(Connection client, Packet request)
		{
			int pos = request.ReadInt();
			Room room = client.Character == null ? null : client.Character.Room;
			RoomMember target = room == null ? null : room.Players.Find(o => o.Seat == pos);
			int code = room == null ? E.eGS_UserNotInRoom : room.Master != client ? E.eGS_NotRoomMaster
				: room.State != ERoomState.eRoomState_Idle ? E.eGS_RoomStarted : target == null ? E.eGS_SeatIdxInvalid : target.Client == client ? E.eGS_CannotKickSelf : 0;
			if (code != 0) { Fail(client, M.uMethodID_KickPlayerFailed, code); return; }
			LeaveRoom(target.Client, true);
			client.Send(M.uMethodID_kickPlayerOK, p => p.WriteInt(pos));
		}

		/// <summary>A player votes the master out; more than half of the other players' votes remove the master.</summary>
		private void VotekickMaster(Connection client, Packet request)
		{
			Room room = client.Character == null ? null : client.Character.Room;
			if (room == null || room.Master == client || room.State != ERoomState.eRoomState_Idle || !room.KickVotes.Add(client))
				return;
			string voter = client.Character.Name;
			int votes = room.KickVotes.Count;
			foreach (RoomMember m in room.Players)
				m.Client.Send(M.uMethodID_VotekickMasterResult, p => { p.WriteString(voter); p.WriteInt(votes); });
			if (votes * 2 > room.Players.Count - 1)
				LeaveRoom(room.Master, true);
		}

		/// <summary>Takes the player out of the room: the leaver gets LeaveRoomResult (and PlayerBeKicked when kicked), the
		/// others see the seat emptied; a leaving master hands the room to the next player; an empty room closes.</summary>
		private void LeaveRoom(Connection client, bool kicked)
		{
			Room room = client.Character == null ? null : client.Character.Room;
			RoomMember m = room == null ? null : room.Member(client);
			if (m == null) return;
			PushPlayer(room, m, false);
			room.Players.Remove(m);
			room.KickVotes.Remove(client);
			client.Character.Room = null;
			if (kicked)
				client.Send(M.uMethodID_PlayerBeKicked, null);
			vectorRoomChangeInfos infos = new vectorRoomChangeInfos();
			infos.Add(room.ChangeInfo());
			client.Send(M.uMethodID_LeaveRoomResult, p => vectorRoomChangeInfos.Write(p, infos));
			if (room.Players.Count == 0)
			{
				State.Rooms.Remove(room.Id);
				return;
			}
			if (room.Master == client)
			{
				room.Master = room.Players[0].Client;
				room.Players[0].Ready = false;
				room.KickVotes.Clear();
				PushPlayer(room, room.Players[0]);
				foreach (RoomMember o in room.Players)
					o.Client.Send(M.uMethodID_CancelVotePlayerResult, p => { p.WriteString(string.Empty); p.WriteInt(0); });
			}
		}

		/// <summary>isBusy: the player opened the bag (or came back); the room sees the busy mark.</summary>
		private void SetIsBusy(Connection client, Packet request)
		{
			bool busy = request.ReadBool();
			Room room = client.Character == null ? null : client.Character.Room;
			RoomMember m = room == null ? null : room.Member(client);
			if (m == null || m.Busy == busy) return;
			m.Busy = busy;
			PushPlayer(room, m);
		}
	}
}
