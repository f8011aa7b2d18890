// Stand-in game server: tournaments (activities) and their teams. The activity list, joining and
// leaving a tournament, creating, joining, leaving and kicking in teams, the team list, and the
// round announcement when a tournament's start time comes on the server's clock.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
	/// <summary>A team of a tournament: members by team seat; the master is the one who created it
	/// (or, after they leave, the member in the lowest seat).</summary>
	public class TournamentTeam
	{
		public int Index;
		public string Name;
		public string Password;
		public Connection Master;
		public readonly SortedDictionary<int, Connection> Seats = new SortedDictionary<int, Connection>();

		public int SeatOf(Connection c)
		{
			foreach (KeyValuePair<int, Connection> s in Seats)
				if (s.Value == c)
					return s.Key;
			return -1;
		}
	}

	/// <summary>An activity and the players who joined it.</summary>
	public class Tournament
	{
		public SActivityInfo Info;
		public readonly List<Connection> Players = new List<Connection>();
		public readonly SortedDictionary<int, TournamentTeam> Teams = new SortedDictionary<int, TournamentTeam>();
		public int NextTeamIndex = 1;
		/// <summary>The round announced last; 0 before the start.</summary>
		public int Round;
		/// <summary>Score each player earned here (by character id), paid out when they leave.</summary>
		public readonly Dictionary<int, int> Scores = new Dictionary<int, int>();

		public int Mode { get { return Info.mode.Get(); } }
		/// <summary>Rooms a round needs: two full teams a room.</summary>
		public int RoomNum
		{
			get
			{
				int full = 0;
				foreach (TournamentTeam t in Teams.Values)
					if (t.Seats.Count >= Info.maxUserNum)
						full++;
				return full / 2;
			}
		}
	}

	public partial class Character
	{
		public Tournament Tournament;
		public TournamentTeam TournamentTeam;
		/// <summary>Tournament score earned so far (what leaving a tournament pays out is added).</summary>
		public int TournamentScore;
	}

	public partial class ServerState
	{
		/// <summary>Activities by id.</summary>
		public readonly SortedDictionary<int, Tournament> Tournaments = new SortedDictionary<int, Tournament>();
		private int m_NextTournamentId = 1;

		/// <summary>
		/// Adds an activity whose window is set on the server's clock: it starts startsIn from now and
		/// lasts `lasts`. teamSize players make a full team; rewardItemId is the prize of every place.
		/// </summary>
		public Tournament AddTournament(string title, int mode, TimeSpan startsIn, TimeSpan lasts, int teamSize, int rewardItemId)
		{
			SActivityInfo info = new SActivityInfo();
			info.ID = m_NextTournamentId++;
			info.title = title;
			info.description = title;
			info.startTime = UnixTime + (long)startsIn.TotalSeconds;
			info.endTime = info.startTime + (long)lasts.TotalSeconds;
			info.mode = new ETournamentMode(mode);
			info.maxUserNum = teamSize;
			info.reward1 = new SActivityRewardInfo { num = 1 };
			info.reward2 = new SActivityRewardInfo { num = 2 };
			info.reward3 = new SActivityRewardInfo { num = 3 };
			info.R1R2 = Prize(rewardItemId); info.R1R3 = Prize(rewardItemId); info.R1R4 = Prize(rewardItemId);
			info.R2R2 = Prize(rewardItemId); info.R2R3 = Prize(rewardItemId); info.R2R4 = Prize(rewardItemId);
			Tournament t = new Tournament { Info = info };
			Tournaments[info.ID] = t;
			return t;
		}

		private vectorItemInfos Prize(int itemId)
		{
			vectorItemInfos list = new vectorItemInfos();
			list.Add(NewItem(itemId, 1, 0));
			return list;
		}
	}

	public partial class StandInServer
	{
		/// <summary>Non-normal tournaments take entries only in the last 15 minutes before their start.</summary>
		private const long EntryWindow = 15 * 60;
		/// <summary>Time from a round's announcement to its start.</summary>
		private const int RoundPrepareMs = 30000;
		private Timer m_TournamentClock;
		private bool m_TournamentClockSawRunning;

		partial void RegisterTournaments()
		{
			On(ProtocolGame_METHOD.uMethodID_RequestCurrentActivity, RequestCurrentActivity);
			On(ProtocolGame_METHOD.uMethodID_JoinTournament, JoinTournament);
			On(ProtocolGame_METHOD.uMethodID_LeaveTournament, LeaveTournament);
			On(ProtocolGame_METHOD.uMethodID_GetTeamList, GetTeamList);
			On(ProtocolGame_METHOD.uMethodID_CreateTeam, CreateTeam);
			On(ProtocolGame_METHOD.uMethodID_JoinTeam, JoinTeam);
			On(ProtocolGame_METHOD.uMethodID_LeaveTeam, LeaveTeam);
			On(ProtocolGame_METHOD.uMethodID_KickTeamMember, KickTeamMember);
			m_TournamentClock = new Timer(_ => TournamentClock(), null, 200, 200);
		}

		partial void LeaveTeams(Connection client)
		{
			if (client.Character != null && client.Character.Tournament != null)
				QuitTournament(client);
		}

		/// <summary>Announces round 1 to everyone in a tournament whose start time has come.</summary>
		private void TournamentClock()
		{
			if (!m_Running)
			{
				if (m_TournamentClockSawRunning)
					m_TournamentClock.Dispose();
				return;
			}
			m_TournamentClockSawRunning = true;
			lock (State)
			{
				long now = State.UnixTime;
				foreach (Tournament t in State.Tournaments.Values)
				{
					if (t.Round > 0 || now < t.Info.startTime || (t.Info.endTime != 0 && now >= t.Info.endTime))
						continue;
					t.Round = 1;
					foreach (Connection c in t.Players)
					{
						c.Send(ProtocolGame_METHOD.uMethodID_TournamentRoundPrepare, p => { p.WriteInt(t.Round); p.WriteInt(RoundPrepareMs); });
						SendTournamentInfo(c, t);
					}
				}
			}
		}

		private void RequestCurrentActivity(Connection client, Packet request)
		{
			long now = State.UnixTime;
			mapActivityInfos map = new mapActivityInfos();
			foreach (Tournament t in State.Tournaments.Values)
				if (t.Info.endTime == 0 || now < t.Info.endTime)
					map.Add(t.Info.ID, t.Info);
			client.Send(ProtocolGame_METHOD.uMethodID_AckCurrentActivity, p => mapActivityInfos.Write(p, map));
		}

		/// <summary>tournament id.</summary>
		private void JoinTournament(Connection client, Packet request)
		{
			int id = request.ReadInt();
			Character me = client.Character;
			Tournament t;
			State.Tournaments.TryGetValue(id, out t);
			long now = State.UnixTime;
			int error = EServerErrorType.eSuccess;
			if (me == null || t == null)
				error = EServerErrorType.eTournament_NotExist;
			else if (me.Tournament != null)
				error = EServerErrorType.eTournament_HaveOngoing;
			else if ((t.Info.minLevel > 0 && me.Level < t.Info.minLevel) || (t.Info.maxLevel > 0 && me.Level > t.Info.maxLevel))
				error = EServerErrorType.eTournament_NotMatch;
			else if (t.Info.endTime != 0 && now >= t.Info.endTime)
				error = EServerErrorType.eTournament_HaveFinished;
			else if (t.Mode != ETournamentMode.eTournamentMode_Normal && now >= t.Info.startTime)
				error = EServerErrorType.eTournament_HaveOngoing;
			else if (t.Mode != ETournamentMode.eTournamentMode_Normal && t.Info.startTime - now >= EntryWindow)
				error = EServerErrorType.eTournament_NotStarted;
			if (error == EServerErrorType.eSuccess)
			{
				me.Tournament = t;
				t.Players.Add(client);
				if (!t.Scores.ContainsKey(me.Id))
					t.Scores[me.Id] = 0;
			}
			client.Send(ProtocolGame_METHOD.uMethodID_JoinTournamentResult, p => { p.WriteInt(id); Error(p, error); });
			if (error == EServerErrorType.eSuccess)
				SendTournamentInfo(client, t);
		}

		private void LeaveTournament(Connection client, Packet request)
		{
			if (client.Character == null || client.Character.Tournament == null)
				return;
			int score = QuitTournament(client);
			int result = score > 0 ? ETournamentResultType.eTournamentResult_Win : ETournamentResultType.eTournamentResult_Invalid;
			client.Send(ProtocolGame_METHOD.uMethodID_LeaveTournamentResult, p => { ETournamentResultType.Write(p, new ETournamentResultType(result)); p.WriteInt(score); });
		}

		/// <summary>Takes the player out of their team and tournament; returns the score they earned there.</summary>
		private int QuitTournament(Connection client)
		{
			Character me = client.Character;
			Tournament t = me.Tournament;
			if (me.TournamentTeam != null)
				QuitTeam(client);
			t.Players.Remove(client);
			me.Tournament = null;
			int score;
			t.Scores.TryGetValue(me.Id, out score);
			t.Scores.Remove(me.Id);
			me.TournamentScore += score;
			return score;
		}

		private void GetTeamList(Connection client, Packet request)
		{
			vectorTeamInfos list = new vectorTeamInfos();
			Tournament t = client.Character != null ? client.Character.Tournament : null;
			if (t != null)
				foreach (TournamentTeam team in t.Teams.Values)
				{
					STeamInfo info = new STeamInfo();
					info.TeamChangeInfo = new STeamChangeInfo { teamIndex = team.Index, curNum = (sbyte)team.Seats.Count };
					info.TeamName = team.Name;
					// Only whether there is a password goes out, never the password itself.
					info.password = team.Password.Length > 0 ? "*" : string.Empty;
					list.Add(info);
				}
			client.Send(ProtocolGame_METHOD.uMethodID_TeamListResult, p => vectorTeamInfos.Write(p, list));
		}

		/// <summary>team name, password.</summary>
		private void CreateTeam(Connection client, Packet request)
		{
			STeamSettingInfo setting;
			STeamSettingInfo.Read(request, out setting);
			Character me = client.Character;
			int error = EServerErrorType.eSuccess;
			if (me == null || me.Tournament == null)
				error = EServerErrorType.eTournament_NotExist;
			else if (me.TournamentTeam != null)
				error = EServerErrorType.eTournament_HaveInTeam;
			else if (me.Tournament.Round > 0)
				error = EServerErrorType.eTournament_HaveOngoing;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_CreateTeamFailed, p => { STeamSettingInfo.Write(p, setting); Error(p, error); });
				return;
			}
			Tournament t = me.Tournament;
			TournamentTeam team = new TournamentTeam { Index = t.NextTeamIndex++, Name = setting.TeamName, Password = setting.password ?? string.Empty, Master = client };
			team.Seats[0] = client;
			t.Teams[team.Index] = team;
			me.TournamentTeam = team;
			client.Send(ProtocolGame_METHOD.uMethodID_CreateTeamOK, p => { STeamSettingInfo.Write(p, setting); SRoomPlayerInfo.Write(p, TeamMember(client, team, 0)); });
			foreach (Connection c in t.Players)
				SendTournamentInfo(c, t);
		}

		/// <summary>team index, password.</summary>
		private void JoinTeam(Connection client, Packet request)
		{
			int index = request.ReadInt();
			string password = request.ReadString();
			Character me = client.Character;
			TournamentTeam team = null;
			if (me != null && me.Tournament != null)
				me.Tournament.Teams.TryGetValue(index, out team);
			int error = EServerErrorType.eSuccess;
			if (me == null || me.Tournament == null || team == null)
				error = EServerErrorType.eTournament_TeamNotExist;
			else if (me.TournamentTeam != null)
				error = EServerErrorType.eTournament_HaveInTeam;
			else if (team.Password.Length > 0 && team.Password != password)
				error = EServerErrorType.eGS_PasswordError;
			else if (team.Seats.Count >= me.Tournament.Info.maxUserNum)
				error = EServerErrorType.eTournament_TeamFull;
			else if (me.Tournament.Round > 0)
				error = EServerErrorType.eTournament_HaveOngoing;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_JoinTeamFailed, p => Error(p, error));
				return;
			}
			int seat = 0;
			while (team.Seats.ContainsKey(seat))
				seat++;
			team.Seats[seat] = client;
			me.TournamentTeam = team;
			SRoomPlayerInfo mine = TeamMember(client, team, seat);
			vectorRoomPlayerInfo members = new vectorRoomPlayerInfo();
			foreach (KeyValuePair<int, Connection> s in team.Seats)
				members.Add(s.Value == client ? mine : TeamMember(s.Value, team, s.Key));
			STeamInfo info = new STeamInfo();
			info.TeamChangeInfo = new STeamChangeInfo { teamIndex = team.Index, curNum = (sbyte)team.Seats.Count };
			info.TeamName = team.Name;
			info.password = string.Empty;
			client.Send(ProtocolGame_METHOD.uMethodID_JoinTeamOK, p => { vectorRoomPlayerInfo.Write(p, members); STeamInfo.Write(p, info); });
			foreach (Connection c in team.Seats.Values)
				if (c != client)
					c.Send(ProtocolGame_METHOD.uMethodID_UpdateTeamPlayerInfo, p => SRoomPlayerInfo.Write(p, mine));
			foreach (Connection c in me.Tournament.Players)
				SendTournamentInfo(c, me.Tournament);
		}

		private void LeaveTeam(Connection client, Packet request)
		{
			Character me = client.Character;
			if (me == null || me.TournamentTeam == null)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_LeaveTeamResult, p => Error(p, EServerErrorType.eTournament_NotInTeam));
				return;
			}
			QuitTeam(client);
			client.Send(ProtocolGame_METHOD.uMethodID_LeaveTeamResult, p => Error(p, EServerErrorType.eSuccess));
		}

		/// <summary>team seat of the member to kick; only the master may.</summary>
		private void KickTeamMember(Connection client, Packet request)
		{
			int seat = request.ReadInt();
			Character me = client.Character;
			TournamentTeam team = me != null ? me.TournamentTeam : null;
			Connection target = null;
			int error = EServerErrorType.eSuccess;
			if (team == null)
				error = EServerErrorType.eTournament_NotInTeam;
			else if (team.Master != client)
				error = EServerErrorType.eTournament_NoMaster;
			else if (!team.Seats.TryGetValue(seat, out target) || target == client)
				error = EServerErrorType.eTournament_NotInTeam;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_KickTeamMemberFailed, p => { p.WriteInt(seat); p.WriteInt(error); });
				return;
			}
			QuitTeam(target);
			target.Send(ProtocolGame_METHOD.uMethodID_LeaveTeamResult, p => Error(p, EServerErrorType.eSuccess));
			target.Send(ProtocolGame_METHOD.uMethodID_PlayerBeKicked, null);
			client.Send(ProtocolGame_METHOD.uMethodID_KickTeamMemberOK, p => p.WriteInt(seat));
		}

		/// <summary>
		/// Takes a member out of their team: the others are told the seat is empty (team seat -1); a
		/// leaving master hands the team to the member in the lowest seat; an empty team is removed.
		/// </summary>
		private void QuitTeam(Connection client)
		{
			Character me = client.Character;
			TournamentTeam team = me.TournamentTeam;
			Tournament t = me.Tournament;
			SRoomPlayerInfo gone = TeamMember(client, team, team.SeatOf(client));
			gone.teamSeat = -1;
			team.Seats.Remove(team.SeatOf(client));
			me.TournamentTeam = null;
			if (team.Seats.Count == 0)
			{
				t.Teams.Remove(team.Index);
				foreach (Connection c in t.Players)
					SendTournamentInfo(c, t);
				return;
			}
			bool newMaster = team.Master == client;
			if (newMaster)
				foreach (Connection c in team.Seats.Values) { team.Master = c; break; }
			foreach (Connection c in team.Seats.Values)
			{
				c.Send(ProtocolGame_METHOD.uMethodID_UpdateTeamPlayerInfo, p => SRoomPlayerInfo.Write(p, gone));
				if (newMaster)
				{
					SRoomPlayerInfo master = TeamMember(team.Master, team, team.SeatOf(team.Master));
					c.Send(ProtocolGame_METHOD.uMethodID_UpdateTeamPlayerInfo, p => SRoomPlayerInfo.Write(p, master));
				}
			}
			foreach (Connection c in t.Players)
				SendTournamentInfo(c, t);
		}

		/// <summary>Number of teams and of rooms the round needs.</summary>
		private static void SendTournamentInfo(Connection client, Tournament t)
		{
			int teams = t.Teams.Count, rooms = t.RoomNum;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateTournamentInfo, p => { p.WriteInt(teams); p.WriteInt(rooms); });
		}

		/// <summary>A team member as the lobby's seats show them; bit 4 of playerBool marks the master.</summary>
		private static SRoomPlayerInfo TeamMember(Connection c, TournamentTeam team, int seat)
		{
			Character ch = c.Character;
			SRoomPlayerInfo info = new SRoomPlayerInfo();
			info.nickname = ch.Name;
			info.ID = ch.Id;
			info.avatar = ch.Avatar;
			info.level = ch.Level;
			info.pvpRank = ch.PvpRank;
			info.playerBool = team.Master == c ? 4 : 0;
			info.isTeamMaster = team.Master == c;
			info.teamSeat = seat;
			info.simpleEquipmentlist = new vectorPlayerSimpleEquipment();
			foreach (KeyValuePair<int, SItemInfo> e in ch.Bag(1))
				info.simpleEquipmentlist.Add(new SPlayerSimpleEquipment { part = e.Key, itemID = e.Value.ID });
			info.homeBag = new SBagInfo { bagID = 4, iteminfos = new vectorItemInfos() };
			foreach (SItemInfo item in ch.Bag(4).Values)
				info.homeBag.iteminfos.Add(item);
			info.userType = new EUserType();
			info.clientType = new EClientType();
			return info;
		}
	}
}
