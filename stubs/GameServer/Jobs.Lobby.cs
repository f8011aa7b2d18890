// Stand-in game server: the lobby (room list, channel player list), chat, the daily login gift,
// daily quests, friends and blacklist with their online/offline pushes.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>An entry of a friends list or blacklist: whom, and since when (unix seconds).</summary>
	public class Relation
	{
		public int Id;
		public long Added;
	}

	public partial class Account
	{
		/// <summary>What the login said the player plays on (shown in the lobby's player list).</summary>
		public EUserType UserType = new EUserType();
		public EClientType ClientType = new EClientType();
	}

	public partial class Character
	{
		/// <summary>Whether lobby chat reaches this character (on while the lobby is on screen).</summary>
		public bool LobbyChat;
		public readonly List<Relation> Friends = new List<Relation>();
		public readonly List<Relation> Blacks = new List<Relation>();
		/// <summary>The day (days since 1970, server clock) of the last login gift, and the run of days.</summary>
		public long GiftDay = -1;
		public int GiftDays;
		/// <summary>Today's quests, and the day they were dealt for.</summary>
		public readonly List<SMissionTrackInfo> Missions = new List<SMissionTrackInfo>();
		public long MissionDay = -1;
	}

	public partial class StandInServer
	{
		/// <summary>Rooms a room-list page holds; friends and blacklist entries a character may keep.</summary>
		internal const int RoomPageSize = 50, MaxRelations = 100;
		/// <summary>Quests dealt a day; coin for a quest's reward and for each day of a login run.</summary>
		public const int DayMissionCount = 3, MissionRewardCoin = 100;
		/// <summary>Coins each day of the login run gives (a setting: tests that count coins set 0).</summary>
		public int GiftCoinPerDay = 50;

		partial void RegisterLobby()
		{
			On(ProtocolGame_METHOD.uMethodID_GetRoomList, GetRoomList);
			On(ProtocolGame_METHOD.uMethodID_GetChannelPlayerInfoList, GetChannelPlayerInfoList);
			On(ProtocolGame_METHOD.uMethodID_SetLobbyChat, (c, r) => { if (c.Character != null) c.Character.LobbyChat = r.ReadBool(); });
			On(ProtocolGame_METHOD.uMethodID_ChatRequest, ChatRequest);
			On(ProtocolGame_METHOD.uMethodID_RequestDailyLoginReward, RequestDailyLoginReward);
			On(ProtocolGame_METHOD.uMethodID_GetDayMissionReward, GetDayMissionReward);
			On(ProtocolGame_METHOD.uMethodID_ChangeDayMission, ChangeDayMission);
			On(ProtocolGame_METHOD.uMethodID_ChangeMissionNewState, ChangeMissionNewState);
			On(ProtocolGame_METHOD.uMethodID_RequestRelationInfo, (c, r) => { if (c.Character != null) SendRelationInfo(c); });
			On(ProtocolGame_METHOD.uMethodID_AddFriend, (c, r) => AddRelation(c, r.ReadString(), true));
			On(ProtocolGame_METHOD.uMethodID_AddBlack, (c, r) => AddRelation(c, r.ReadString(), false));
			On(ProtocolGame_METHOD.uMethodID_DelFriend, (c, r) => DelRelation(c, r.ReadInt(), true));
			On(ProtocolGame_METHOD.uMethodID_DelBlack, (c, r) => DelRelation(c, r.ReadInt(), false));
			On(ProtocolGame_METHOD.uMethodID_ChangeRelation, ChangeRelation);
		}

		/// <summary>Today's quests, and "online" to the players who have this one as a friend.</summary>
		partial void EnterWorldLobby(Connection client)
		{
			Character me = client.Character;
			DealMissions(me);
			vectorMissionTrackInfos list = new vectorMissionTrackInfos();
			foreach (SMissionTrackInfo m in me.Missions)
				list.Add(m);
			client.Send(ProtocolGame_METHOD.uMethodID_SendDayMissionTrackInfos, p => vectorMissionTrackInfos.Write(p, list));
			foreach (Connection other in Others(client))
				if (other.Character.Friends.Exists(r => r.Id == me.Id))
					other.Send(ProtocolGame_METHOD.uMethodID_OnlineFriend, p => { p.WriteInt(me.Id); p.WriteInt(me.Level); });
		}

		/// <summary>"Offline" to the players who have the leaving character as a friend.</summary>
		partial void LeaveLobby(Connection client)
		{
			Character me = client.Character;
			if (me == null)
				return;
			me.LobbyChat = false;
			foreach (Connection other in Others(client))
				if (other.Character.Friends.Exists(r => r.Id == me.Id))
					other.Send(ProtocolGame_METHOD.uMethodID_OfflineFriend, p => p.WriteInt(me.Id));
		}

		private Connection OnlineAs(Character c)
		{
			return Others(null).Find(o => o.Character == c);
		}

		private static long Today(long unixTime)
		{
			return unixTime / 86400;
		}

		// ---------------- room list, channel players ----------------

		/// <summary>Page index, search condition (game type, mode, map name). A mode other than "both" keeps
		/// that mode's rooms only; the reply is the page, the page count and the page's rooms.</summary>
		private void GetRoomList(Connection client, Packet request)
		{
			int page = request.ReadInt();
			SRoomSearchCondition condition;
			SRoomSearchCondition.Read(request, out condition);
			int mode = condition.gameMode.Get();
			List<Room> rooms = new List<Room>();
			foreach (Room room in State.Rooms.Values)
				if (mode == EGameMode.eGameMode_Both || room.GameMode == mode)
					rooms.Add(room);
			int pages = Math.Max(1, (rooms.Count + RoomPageSize - 1) / RoomPageSize);
			page = Math.Max(0, Math.Min(page, pages - 1));
			vectorRoomInfos list = new vectorRoomInfos();
			for (int i = page * RoomPageSize; i < rooms.Count && i < (page + 1) * RoomPageSize; i++)
				list.Add(rooms[i].Info());
			client.Send(ProtocolGame_METHOD.uMethodID_GetRoomListResult, p => { p.WriteShort((short)page); p.WriteShort((short)pages); vectorRoomInfos.Write(p, list); });
		}

		/// <summary>Everyone in the world (the asker included): name, id, level, rank and what they play on.</summary>
		private void GetChannelPlayerInfoList(Connection client, Packet request)
		{
			vectorChannelPlayerInfo list = new vectorChannelPlayerInfo();
			foreach (Connection o in Others(null))
			{
				SChannelPlayerInfo info = new SChannelPlayerInfo();
				info.roleName = o.Character.Name;
				info.ID = o.Character.Id;
				info.level = o.Character.Level;
				info.rank = o.Character.PvpRank;
				info.userType = o.Account.UserType;
				info.clientType = o.Account.ClientType;
				list.Add(info);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_GetChannelPlayerInfoListResult, p => vectorChannelPlayerInfo.Write(p, list));
		}

		// ---------------- chat ----------------

		/// <summary>Chat type, target name, item id, message. Lobby chat goes to everyone with lobby chat on, room
		/// and team chat to the sender's room (team: the same side), a private message to the named player (the
		/// sender gets it back as a reply), a broadcast to everyone in the world, guild, tournament and
		/// tournament-team chat to the members online (the sender included). Nobody receives chat from a
		/// player they blacklisted.</summary>
		private void ChatRequest(Connection client, Packet request)
		{
			EChatType type;
			EChatType.Read(request, out type);
			string target = request.ReadString();
			request.ReadInt();
			string msg = request.ReadString();
			Character me = client.Character;
			if (me == null)
				return;
			List<Connection> to = new List<Connection>();
			int error = EServerErrorType.eSuccess;
			switch (type.Get())
			{
			case EChatType.eChatType_Lobby:
				to = Others(null).FindAll(o => o == client || o.Character.LobbyChat);
				break;
			case EChatType.eChatType_Room:
			case EChatType.eChatType_Team:
				RoomMember self = me.Room != null ? me.Room.Member(client) : null;
				int half = self != null ? me.Room.Settings.maxNum / 2 : 0;
				if (self == null)
					error = EServerErrorType.eGS_UserNotInRoom;
				else if (type.Get() == EChatType.eChatType_Team && !me.Room.IsTeam)
					error = EServerErrorType.eGS_ChatTypeError;
				else
					foreach (RoomMember m in me.Room.Players)
						if (type.Get() == EChatType.eChatType_Room || (m.Seat < half) == (self.Seat < half))
							to.Add(m.Client);
				break;
			case EChatType.eChatType_Guild:
				if (me.Guild == null)
					error = EServerErrorType.eGuildError_NoGuild;
				else
					to = Others(null).FindAll(o => o.Character.Guild == me.Guild);
				break;
			case EChatType.eChatType_Tournament:
				if (me.Tournament == null)
					error = EServerErrorType.eTournament_NotExist;
				else
					to = Others(null).FindAll(o => o.Character.Tournament == me.Tournament);
				break;
			case EChatType.eChatType_TournamentTeam:
				if (me.TournamentTeam == null)
					error = EServerErrorType.eTournament_NotInTeam;
				else
					to = Others(null).FindAll(o => o.Character.TournamentTeam == me.TournamentTeam);
				break;
			case EChatType.eChatType_Crafting:
				to = Others(null);
				break;
			case EChatType.eChatType_Private:
				Character other = State.FindCharacter(target.Trim());
				Connection conn = other != null ? OnlineAs(other) : null;
				if (other == null)
					error = EServerErrorType.eFriendError_NoExist;
				else if (conn == null)
					error = EServerErrorType.eFriendError_Offline;
				else if (other.Blacks.Exists(r => r.Id == me.Id))
					error = EServerErrorType.eFriendError_InBlackList;
				else
				{
					conn.Send(ProtocolGame_METHOD.uMethodID_ChatResponse, p => { EChatType.Write(p, type); p.WriteString(me.Name); p.WriteString(msg); });
					client.Send(ProtocolGame_METHOD.uMethodID_ChatResponse, p => { EChatType.Write(p, new EChatType(EChatType.eChatType_PrivateResponse)); p.WriteString(other.Name); p.WriteString(msg); });
					return;
				}
				break;
			default:
				error = EServerErrorType.eGS_ChatTypeError;
				break;
			}
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_ChatFailed, p => Error(p, error));
				return;
			}
			foreach (Connection c in to)
				if (c.Character != null && !c.Character.Blacks.Exists(r => r.Id == me.Id))
					c.Send(ProtocolGame_METHOD.uMethodID_ChatResponse, p => { EChatType.Write(p, type); p.WriteString(me.Name); p.WriteString(msg); });
		}

		/// <summary>A line every player in the world sees in the system channel (e.g. an announcement).</summary>
		public void SystemChat(string msg)
		{
			lock (State)
				foreach (Connection c in Others(null))
					c.Send(ProtocolGame_METHOD.uMethodID_ChatResponse, p => { EChatType.Write(p, new EChatType(EChatType.eChatType_System)); p.WriteString(string.Empty); p.WriteString(msg); });
		}

		// ---------------- daily login gift ----------------

		/// <summary>Once a server day: the run of days grows when yesterday's gift was taken, else starts again at 1;
		/// the gift is GiftCoinPerDay coin per day of the run (up to five). Asked again the same day: already got.</summary>
		private void RequestDailyLoginReward(Connection client, Packet request)
		{
			Character me = client.Character;
			if (me == null)
				return;
			long today = Today(State.UnixTime);
			if (me.GiftDay == today)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_RequestDailyLoginRewardResult, p => { Error(p, EServerErrorType.eItemDayRewardtError_AlreadyGet); p.WriteInt(me.GiftDays); });
				return;
			}
			me.GiftDays = me.GiftDay == today - 1 ? me.GiftDays + 1 : 1;
			me.GiftDay = today;
			me.Coin += (uint)(GiftCoinPerDay * Math.Min(me.GiftDays, 5));
			PushMoney(client);
			client.Send(ProtocolGame_METHOD.uMethodID_RequestDailyLoginRewardResult, p => { Error(p, EServerErrorType.eSuccess); p.WriteInt(me.GiftDays); });
		}

		// ---------------- daily quests ----------------

		/// <summary>A new server day deals DayMissionCount quests from the quest table, in table order starting at
		/// the day's place in it, all new and unstarted.</summary>
		private void DealMissions(Character c)
		{
			long today = Today(State.UnixTime);
			if (c.MissionDay == today)
				return;
			c.MissionDay = today;
			c.Missions.Clear();
			List<int> ids = new List<int>(DataManager.Instance.QuestData.Keys);
			ids.Sort();
			for (int i = 0; i < ids.Count && i < DayMissionCount; i++)
				c.Missions.Add(new SMissionTrackInfo { id = ids[(int)((today + i) % ids.Count)] });
		}

		private static SMissionTrackInfo Mission(Character c, int id)
		{
			return c == null ? null : c.Missions.Find(m => m.id == id);
		}

		private static void PushMission(Connection client, SMissionTrackInfo m)
		{
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateDayMissionTrackInfo, p => SMissionTrackInfo.Write(p, m));
		}

		/// <summary>A finished match counts a step of the character's quest (the battle area calls this); the
		/// quest is finished when its steps reach the quest table's Count. The player, if online, is told of
		/// the progress.</summary>
		private void AdvanceMission(Character c, int questId)
		{
			SMissionTrackInfo m = Mission(c, questId);
			if (m == null || m.finish)
				return;
			m.nowcount++;
			m.finish = m.nowcount >= int.Parse(DataManager.LoadTable("Quests").Find(row => int.Parse(row[0]) == questId)[2]);
			Connection client = OnlineAs(c);
			if (client != null)
				PushMission(client, m);
		}

		/// <summary>Quest id: the reward of a finished quest, once (MissionRewardCoin coin).</summary>
		private void GetDayMissionReward(Connection client, Packet request)
		{
			int id = request.ReadInt();
			SMissionTrackInfo m = Mission(client.Character, id);
			int error = m == null ? EServerErrorType.eMissionError_NoMissionTask
				: !m.finish ? EServerErrorType.eMissionRewardError_NotFinish
				: m.reward ? EServerErrorType.eMissionRewardError_AleadyGet : EServerErrorType.eSuccess;
			if (error == EServerErrorType.eSuccess)
			{
				m.reward = true;
				client.Character.Coin += MissionRewardCoin;
				PushMoney(client);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_AckDayMissionReward, p => { Error(p, error); p.WriteInt(id); });
			if (error == EServerErrorType.eSuccess)
				PushMission(client, m);
		}

		/// <summary>Quest id: an unfinished quest is swapped for the next quest of the table the player doesn't
		/// hold today; a finished one stays (today's mission).</summary>
		private void ChangeDayMission(Connection client, Packet request)
		{
			int id = request.ReadInt();
			Character me = client.Character;
			SMissionTrackInfo m = Mission(me, id);
			int error = m == null ? EServerErrorType.eMissionError_NoMissionTask
				: m.finish ? EServerErrorType.eMissionError_TodayMission : EServerErrorType.eSuccess;
			int next = -1;
			if (error == EServerErrorType.eSuccess)
			{
				List<int> ids = new List<int>(DataManager.Instance.QuestData.Keys);
				ids.Sort();
				int at = ids.IndexOf(id);
				for (int i = 1; i < ids.Count && next < 0; i++)
					if (Mission(me, ids[(at + i) % ids.Count]) == null)
						next = ids[(at + i) % ids.Count];
				if (next < 0)
					error = EServerErrorType.eMissionError_NoMissionTask;
			}
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_ChangeDayMissionFailed, p => Error(p, error));
				return;
			}
			SMissionTrackInfo fresh = new SMissionTrackInfo { id = next };
			me.Missions[me.Missions.IndexOf(m)] = fresh;
			client.Send(ProtocolGame_METHOD.uMethodID_ChangeDayMissionOK, p => { p.WriteInt(id); SMissionTrackInfo.Write(p, fresh); });
		}

		/// <summary>Quest id: the player has seen the new quest.</summary>
		private void ChangeMissionNewState(Connection client, Packet request)
		{
			SMissionTrackInfo m = Mission(client.Character, request.ReadInt());
			if (m == null || !m.newmission)
				return;
			m.newmission = false;
			PushMission(client, m);
		}

		// ---------------- friends and blacklist ----------------

		private SFriendInfo FriendInfo(Relation r)
		{
			Character c = State.FindCharacter(r.Id);
			SFriendInfo info = new SFriendInfo();
			info.characterID = r.Id;
			info.addedtime = r.Added;
			if (c != null)
			{
				info.nickname = c.Name;
				info.level = c.Level;
				info.rank = c.PvpRank;
				info.onlineflag = OnlineAs(c) != null;
			}
			return info;
		}

		private void SendRelationInfo(Connection client)
		{
			vectorFriendInfos friends = new vectorFriendInfos(), blacks = new vectorFriendInfos();
			foreach (Relation r in client.Character.Friends)
				friends.Add(FriendInfo(r));
			foreach (Relation r in client.Character.Blacks)
				blacks.Add(FriendInfo(r));
			client.Send(ProtocolGame_METHOD.uMethodID_SendRelationInfo, p => { vectorFriendInfos.Write(p, friends); vectorFriendInfos.Write(p, blacks); });
		}

		/// <summary>Nick name: adds the player to the friends list (toFriends) or the blacklist, taking them off
		/// the other list. Refused for an unknown name, oneself, someone already on that list, a full list, and
		/// (friends) someone who has blacklisted the asker.</summary>
		private void AddRelation(Connection client, string nick, bool toFriends)
		{
			Character me = client.Character;
			if (me == null)
				return;
			Character other = State.FindCharacter(nick);
			List<Relation> list = toFriends ? me.Friends : me.Blacks;
			int error = other == null ? EServerErrorType.eFriendError_NoExist
				: other == me ? EServerErrorType.eFriendError_AddSelf
				: list.Exists(r => r.Id == other.Id) ? (toFriends ? EServerErrorType.eFriendError_AlreadyFriend : EServerErrorType.eFriendError_AlreadyBlack)
				: list.Count >= MaxRelations ? (toFriends ? EServerErrorType.eFriendError_FullFriend : EServerErrorType.eFriendError_FullBlack)
				: toFriends && other.Blacks.Exists(r => r.Id == me.Id) ? EServerErrorType.eFriendError_InBlackList
				: EServerErrorType.eSuccess;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(toFriends ? ProtocolGame_METHOD.uMethodID_AddFriendFailed : ProtocolGame_METHOD.uMethodID_AddBlackFailed, p => Error(p, error));
				return;
			}
			(toFriends ? me.Blacks : me.Friends).RemoveAll(r => r.Id == other.Id);
			Relation added = new Relation { Id = other.Id, Added = State.UnixTime };
			list.Add(added);
			SFriendInfo info = FriendInfo(added);
			client.Send(toFriends ? ProtocolGame_METHOD.uMethodID_AddFriendOK : ProtocolGame_METHOD.uMethodID_AddBlackOK, p => SFriendInfo.Write(p, info));
		}

		/// <summary>Character id: takes the player off the friends list (fromFriends) or the blacklist.</summary>
		private void DelRelation(Connection client, int id, bool fromFriends)
		{
			if (client.Character == null)
				return;
			bool removed = (fromFriends ? client.Character.Friends : client.Character.Blacks).RemoveAll(r => r.Id == id) > 0;
			if (removed)
				client.Send(fromFriends ? ProtocolGame_METHOD.uMethodID_DelFriendOK : ProtocolGame_METHOD.uMethodID_DelBlackOK, p => p.WriteInt(id));
			else
				client.Send(fromFriends ? ProtocolGame_METHOD.uMethodID_DelFriendFailed : ProtocolGame_METHOD.uMethodID_DelBlackFailed,
					p => { p.WriteInt(id); Error(p, EServerErrorType.eFriendError_NoExist); });
		}

		/// <summary>To-friend flag, character id: moves the player from the blacklist to the friends list or back,
		/// keeping when they were added.</summary>
		private void ChangeRelation(Connection client, Packet request)
		{
			bool toFriend = request.ReadBool();
			int id = request.ReadInt();
			Character me = client.Character;
			if (me == null)
				return;
			List<Relation> from = toFriend ? me.Blacks : me.Friends, to = toFriend ? me.Friends : me.Blacks;
			Relation r = from.Find(x => x.Id == id);
			int error = r == null ? EServerErrorType.eFriendError_NoExist
				: to.Count >= MaxRelations ? (toFriend ? EServerErrorType.eFriendError_FullFriend : EServerErrorType.eFriendError_FullBlack)
				: EServerErrorType.eSuccess;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_ChangeRelationFailed, p => Error(p, error));
				return;
			}
			from.Remove(r);
			to.Add(r);
			client.Send(ProtocolGame_METHOD.uMethodID_ChangeRelationOK, p => { p.WriteBool(toFriend); p.WriteInt(id); });
		}
	}
}
