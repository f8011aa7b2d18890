// Stand-in game server: clans (guilds) - create, list and apply, the home page (info, details, board,
// dismiss, quit), members and applicants (approve, promote, demote, hand over, kick), the clan shop and
// talents (unlock with the guild's points and spirit, buy with the character's spirit), and the
// leaderboards. Guild data lives in memory; members online get the pushes the client expects.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One guild: members by character id with their privilege (1 leader, 2 officer, 3 member).</summary>
	public class Guild
	{
		public int Id;
		public string Name;
		public int Badge;
		public string Intro = string.Empty;
		public string Board = string.Empty;
		public long CreateTime;
		public Character Header;
		public readonly List<Character> Members = new List<Character>();
		public readonly List<Character> Applicants = new List<Character>();
		/// <summary>The guild's spirit pool (pays for talents) and unlock points (pay for shop items).</summary>
		public uint Spirit;
		public uint UnlockPoint;
		/// <summary>Spirit the members may still spend in the shop today (SpiritDay is the day it counts for).</summary>
		public uint SpiritLeft = StandInServer.GuildDaySpirit;
		public long SpiritDay;
		public readonly SortedDictionary<int, uint> UnlockedItems = new SortedDictionary<int, uint>();
		public readonly SortedSet<int> Abilities = new SortedSet<int>();

		/// <summary>Takes the character in with the privilege; a pending application is dropped.</summary>
		public void Join(Character c, int privilege)
		{
			if (c.AppliedGuild != null) c.AppliedGuild.Applicants.Remove(c);
			c.AppliedGuild = null;
			c.Guild = this;
			c.GuildPrivilege = privilege;
			c.GuildJoinTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Members.Add(c);
		}
	}

	public partial class Character
	{
		public Guild Guild;
		public int GuildPrivilege;
		public long GuildJoinTime;
		/// <summary>The guild this character has applied to and waits for.</summary>
		public Guild AppliedGuild;
	}

	public partial class ServerState
	{
		public readonly SortedDictionary<int, Guild> Guilds = new SortedDictionary<int, Guild>();
		public int NextGuildId = 1;

		/// <summary>A new guild led by the character.</summary>
		public Guild AddGuild(Character leader, string name, int badge, string intro)
		{
			Guild g = new Guild { Id = NextGuildId++, Name = name, Badge = badge, Intro = intro, CreateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Header = leader };
			Guilds[g.Id] = g;
			g.Join(leader, 1);
			return g;
		}

		public IEnumerable<Character> AllCharacters()
		{
			foreach (Account a in Accounts.Values)
				foreach (Character c in a.Characters)
					yield return c;
		}
	}

	public partial class StandInServer
	{
		internal const int GuildMaxMembers = 30, GuildCreateLevel = 15;
		internal const uint GuildDaySpirit = 1000;

		partial void RegisterClans()
		{
			On(ProtocolGame_METHOD.uMethodID_CreateGuild, CreateGuild);
			On(ProtocolGame_METHOD.uMethodID_GetAllGuildInfo, GetAllGuildInfo);
			On(ProtocolGame_METHOD.uMethodID_GetGuildInfo, (c, r) => WithGuild(c, r.ReadInt(), g => c.Send(ProtocolGame_METHOD.uMethodID_GetGuildInfoResult, p => SGuildInfo.Write(p, GuildInfo(g)))));
			On(ProtocolGame_METHOD.uMethodID_GetGuildDetailInfo, (c, r) => WithGuild(c, r.ReadInt(), g => c.Send(ProtocolGame_METHOD.uMethodID_GetGuildDetailInfoResult, p => SGuildDetailsInfo.Write(p, DetailInfo(g)))));
			On(ProtocolGame_METHOD.uMethodID_GetGuildMemberInfo, (c, r) => WithGuild(c, r.ReadInt(), g => c.Send(ProtocolGame_METHOD.uMethodID_GetGuildMemberInfoResult, p => mapGuildPlayerInfos.Write(p, MemberInfos(g)))));
			On(ProtocolGame_METHOD.uMethodID_GetGuildApplyInfo, (c, r) => WithGuild(c, r.ReadInt(), g => c.Send(ProtocolGame_METHOD.uMethodID_GetGuildApplyInfoResult, p => mapGuildApplyPlayerInfos.Write(p, ApplyInfos(g)))));
			On(ProtocolGame_METHOD.uMethodID_ApplyGuild, ApplyGuild);
			On(ProtocolGame_METHOD.uMethodID_ApproveGuild, ApproveGuild);
			On(ProtocolGame_METHOD.uMethodID_KickGuild, KickGuild);
			On(ProtocolGame_METHOD.uMethodID_QuitGuild, QuitGuild);
			On(ProtocolGame_METHOD.uMethodID_DismissGuild, DismissGuild);
			On(ProtocolGame_METHOD.uMethodID_AppointGuildPrivilege, (c, r) => SetPrivilege(c, r, ProtocolGame_METHOD.uMethodID_AppointGuildPrivilegeResult));
			On(ProtocolGame_METHOD.uMethodID_DismissGuildPrivilege, (c, r) => SetPrivilege(c, r, ProtocolGame_METHOD.uMethodID_DismissGuildPrivilegeResult));
			On(ProtocolGame_METHOD.uMethodID_HandoverGuildLeader, HandoverGuildLeader);
			On(ProtocolGame_METHOD.uMethodID_ChangeGuildBoard, ChangeGuildBoard);
			On(ProtocolGame_METHOD.uMethodID_UnlockGuildItem, UnlockGuildItem);
			On(ProtocolGame_METHOD.uMethodID_UnlockGuildAbility, UnlockGuildAbility);
			On(ProtocolGame_METHOD.uMethodID_BuyGuildItem, BuyGuildItem);
			On(ProtocolGame_METHOD.uMethodID_GetGuildLeaderboardInfos, GetGuildLeaderboardInfos);
			On(ProtocolGame_METHOD.uMethodID_RequestLeaderboard, RequestLeaderboard);
		}

		/// <summary>On entering the world: the character's spirit, and its guild (0 and "" for none), which makes the client fetch the guild's info.</summary>
		partial void EnterWorldClans(Connection client)
		{
			Character c = client.Character;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharSpirit, p => p.WriteUint((uint)c.Spirit));
			PushGuild(c);
		}

		// ---------------- state helpers ----------------
		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		private Connection Online(Character c)
		{
			lock (m_Connections)
				return m_Connections.Find(x => x.Character == c);
		}

		/// <summary>Tells the character (when online) which guild it is in now (UpdatePlayerGuildInfo).</summary>
		private void PushGuild(Character c)
		{
			Connection to = Online(c);
			if (to == null) return;
			int id = c.Guild != null ? c.Guild.Id : 0;
			string name = c.Guild != null ? c.Guild.Name : string.Empty;
			to.Send(ProtocolGame_METHOD.uMethodID_UpdatePlayerGuildInfo, p => { p.WriteInt(id); p.WriteString(name); });
		}

		private static void Leave(Character c)
		{
			if (c.Guild != null) c.Guild.Members.Remove(c);
			c.Guild = null;
			c.GuildPrivilege = 0;
		}

		private static int Power(Guild g)
		{
			int power = 0;
			foreach (Character m in g.Members) power += m.Level;
			return power;
		}

		private static int Score(Guild g)
		{
			int score = 0;
			foreach (Character m in g.Members) score += m.TournamentScore;
			return score;
		}

		/// <summary>Guilds by power (then by age): the clan list's order and rank.</summary>
		private List<Guild> RankedGuilds()
		{
			List<Guild> list = new List<Guild>(State.Guilds.Values);
			list.Sort((a, b) => Power(a) != Power(b) ? Power(b).CompareTo(Power(a)) : a.Id.CompareTo(b.Id));
			return list;
		}

		private SGuildInfo GuildInfo(Guild g)
		{
			SGuildInfo info = new SGuildInfo();
			info.guildID = g.Id;
			info.guildName = g.Name;
			info.guildBadge = g.Badge;
			info.power = Power(g);
			info.createtime = g.CreateTime;
			info.crateNickname = g.Header.Name;
			info.introduction = g.Intro;
			info.currentNum = g.Members.Count;
			info.maxNum = GuildMaxMembers;
			info.level = 1;
			info.headerID = g.Header.Id;
			info.headerNickname = g.Header.Name;
			info.guildBoard = g.Board;
			info.rank = RankedGuilds().IndexOf(g) + 1;
			info.tournamentScore = Score(g);
			return info;
		}

		/// <summary>The shop's daily spirit allowance starts afresh each day.</summary>
		private static SGuildSpiritLimitInfo SpiritLimit(Guild g)
		{
			long today = Now() / 86400;
			if (g.SpiritDay != today) { g.SpiritDay = today; g.SpiritLeft = GuildDaySpirit; }
			SGuildSpiritLimitInfo info = new SGuildSpiritLimitInfo();
			info.day = g.SpiritDay;
			info.leftspirit = g.SpiritLeft;
			return info;
		}

		private static SGuildDetailsInfo DetailInfo(Guild g)
		{
			SGuildDetailsInfo info = new SGuildDetailsInfo();
			info.guildSpirit = g.Spirit;
			info.guildunlockpoint = g.UnlockPoint;
			info.dayguildSpiritlimit = SpiritLimit(g);
			info.unlockiteminfos = new mapGuildUnlockItemInfos();
			foreach (KeyValuePair<int, uint> kv in g.UnlockedItems)
				info.unlockiteminfos[kv.Key] = new SGuildUnlockItemInfo { itemID = kv.Key, limitCount = kv.Value };
			info.unlockabilityinfos = new mapGuildAbilityInfos();
			foreach (int id in g.Abilities)
				info.unlockabilityinfos[id] = new SGuildAbilityInfo { abilityID = id };
			info.unlockpvemapinfos = new mapGuildPvEMapInfos();
			return info;
		}

		private static mapGuildPlayerInfos MemberInfos(Guild g)
		{
			mapGuildPlayerInfos map = new mapGuildPlayerInfos();
			foreach (Character m in g.Members)
				map[m.Id] = new SGuildPlayerInfo { charID = m.Id, nickname = m.Name, level = m.Level, power = m.Level, pvprank = m.PvpRank,
					privilege = m.GuildPrivilege, score = m.TournamentScore, jointime = m.GuildJoinTime, lasttime = Now(), userType = new EUserType(0) };
			return map;
		}

		private static mapGuildApplyPlayerInfos ApplyInfos(Guild g)
		{
			mapGuildApplyPlayerInfos map = new mapGuildApplyPlayerInfos();
			foreach (Character a in g.Applicants)
				map[a.Id] = new SGuildApplyPlayerInfo { charID = a.Id, nickname = a.Name, level = a.Level, power = a.Level, pvprank = a.PvpRank, userType = new EUserType(0) };
			return map;
		}

		/// <summary>Answers a request about one guild when it exists (an id of no guild gets no answer).</summary>
		private void WithGuild(Connection client, int guildId, Action<Guild> answer)
		{
			Guild g;
			if (client.Character != null && State.Guilds.TryGetValue(guildId, out g)) answer(g);
		}

		/// <summary>0 when the character is in a guild with one of the privileges (none given: any member).</summary>
		private static int GuildCheck(Character c, params int[] privileges)
		{
			if (c == null || c.Guild == null) return EServerErrorType.eGuildError_NoGuild;
			return privileges.Length == 0 || Array.IndexOf(privileges, c.GuildPrivilege) >= 0 ? 0 : EServerErrorType.eGuildError_NoPivilege;
		}

		private static Character Member(Guild g, int charId)
		{
			return g.Members.Find(m => m.Id == charId);
		}

		// ---------------- create, list, apply ----------------
		/// <summary>name, badge, introduction.</summary>
		private void CreateGuild(Connection client, Packet request)
		{
			string name = request.ReadString();
			int badge = request.ReadInt();
			string intro = request.ReadString();
			Character c = client.Character;
			if (c == null) return;
			int error = 0;
			if (c.Guild != null) error = EServerErrorType.eGuildError_Create_InGuild;
			else if (c.Level < GuildCreateLevel) error = EServerErrorType.eGuildError_Create_LevelLimit;
			else if (name.Trim().Length <= 2) error = EServerErrorType.eGuildError_ParamError;
			else foreach (Guild other in State.Guilds.Values)
				if (string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase)) error = EServerErrorType.eGuildError_Create_NameExist;
			if (error != 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_CreateGuildFailed, p => Error(p, error));
				return;
			}
			SGuildInfo info = GuildInfo(State.AddGuild(c, name, badge, intro));
			client.Send(ProtocolGame_METHOD.uMethodID_CreateGuildOK, p => SGuildInfo.Write(p, info));
		}

		/// <summary>start position, length: one page of the ranked list, with the total count.</summary>
		private void GetAllGuildInfo(Connection client, Packet request)
		{
			int start = Math.Max(0, request.ReadInt());
			int length = Math.Max(0, Math.Min(100, request.ReadInt()));
			List<Guild> ranked = RankedGuilds();
			vectorGuildInfos page = new vectorGuildInfos();
			for (int i = start; i < ranked.Count && i < start + length; i++)
				page.Add(GuildInfo(ranked[i]));
			client.Send(ProtocolGame_METHOD.uMethodID_GetAllGuildInfoResult, p => { p.WriteInt(ranked.Count); p.WriteInt(start); vectorGuildInfos.Write(p, page); });
		}

		/// <summary>guild id, forced: an application pending elsewhere asks first (198); forced moves it here.</summary>
		private void ApplyGuild(Connection client, Packet request)
		{
			int guildId = request.ReadInt();
			bool forced = request.ReadBool();
			Character c = client.Character;
			Guild g;
			if (c == null) return;
			State.Guilds.TryGetValue(guildId, out g);
			int error = 0;
			if (c.Guild != null) error = EServerErrorType.eGuildError_Apply_InGuild;
			else if (g == null) error = EServerErrorType.eGuildError_NoGuild;
			else if (g.Members.Count >= GuildMaxMembers) error = EServerErrorType.eGuildError_Apply_GuildMemberFull;
			else if (c.AppliedGuild != null && !forced) error = EServerErrorType.eGuildError_Apply_InApply;
			if (error == 0)
			{
				if (c.AppliedGuild != null) c.AppliedGuild.Applicants.Remove(c);
				c.AppliedGuild = g;
				g.Applicants.Add(c);
			}
			string name = g != null ? g.Name : string.Empty;
			client.Send(ProtocolGame_METHOD.uMethodID_ApplyGuildResult, p => { p.WriteInt(guildId); p.WriteString(name); Error(p, error); });
		}

		// ---------------- members and applicants ----------------
		/// <summary>applicant id, agree: leader or officer; on approval the applicant joins and is told.</summary>
		private void ApproveGuild(Connection client, Packet request)
		{
			int charId = request.ReadInt();
			bool agree = request.ReadBool();
			Character c = client.Character;
			int error = GuildCheck(c, 1, 2);
			Character applicant = error == 0 ? c.Guild.Applicants.Find(a => a.Id == charId) : null;
			if (error == 0 && applicant == null) error = EServerErrorType.eGuildError_Approve_NotApply;
			else if (error == 0 && agree && c.Guild.Members.Count >= GuildMaxMembers) error = EServerErrorType.eGuildError_Apply_GuildMemberFull;
			if (error == 0)
			{
				c.Guild.Applicants.Remove(applicant);
				applicant.AppliedGuild = null;
				if (agree) c.Guild.Join(applicant, 3);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_ApproveGuildResult, p => { p.WriteInt(charId); p.WriteBool(agree); Error(p, error); });
			if (error == 0 && agree) PushGuild(applicant);
		}

		/// <summary>member id: leader or officer, only over lower ranks; the member is told.</summary>
		private void KickGuild(Connection client, Packet request)
		{
			int charId = request.ReadInt();
			Character c = client.Character;
			int error = GuildCheck(c, 1, 2);
			Character target = error == 0 ? Member(c.Guild, charId) : null;
			if (error == 0 && target == null) error = EServerErrorType.eGuildError_NotGuildMember;
			else if (error == 0 && target.GuildPrivilege <= c.GuildPrivilege) error = EServerErrorType.eGuildError_NoPivilege;
			if (error == 0) Leave(target);
			client.Send(ProtocolGame_METHOD.uMethodID_KickGuildResult, p => { p.WriteInt(charId); Error(p, error); });
			if (error == 0) PushGuild(target);
		}

		/// <summary>Anyone but the leader may quit (the leader hands over or dismisses).</summary>
		private void QuitGuild(Connection client, Packet request)
		{
			Character c = client.Character;
			int error = GuildCheck(c, 2, 3);
			if (error == 0) Leave(c);
			client.Send(ProtocolGame_METHOD.uMethodID_QuitGuildResult, p => Error(p, error));
		}

		/// <summary>Leader only: the guild is gone, every member and applicant is free, members online are told.</summary>
		private void DismissGuild(Connection client, Packet request)
		{
			Character c = client.Character;
			int error = GuildCheck(c, 1);
			Guild g = error == 0 ? c.Guild : null;
			client.Send(ProtocolGame_METHOD.uMethodID_DismissGuildResult, p => Error(p, error));
			if (g == null) return;
			State.Guilds.Remove(g.Id);
			foreach (Character a in g.Applicants) a.AppliedGuild = null;
			g.Applicants.Clear();
			foreach (Character m in g.Members.ToArray())
			{
				Leave(m);
				PushGuild(m);
			}
		}

		/// <summary>member id, privilege (2 officer or 3 member): leader only, not over itself.</summary>
		private void SetPrivilege(Connection client, Packet request, int resultId)
		{
			int charId = request.ReadInt();
			int privilege = request.ReadInt();
			Character c = client.Character;
			int error = GuildCheck(c, 1);
			Character target = error == 0 ? Member(c.Guild, charId) : null;
			if (error == 0 && (target == null || target == c)) error = EServerErrorType.eGuildError_NotGuildMember;
			else if (error == 0 && privilege != 2 && privilege != 3) error = EServerErrorType.eGuildError_ParamError;
			if (error == 0) target.GuildPrivilege = privilege;
			client.Send(resultId, p => { p.WriteInt(charId); p.WriteInt(privilege); Error(p, error); });
		}

		/// <summary>member id: the leader passes the lead on (the member must be level 15) and takes the member's rank.</summary>
		private void HandoverGuildLeader(Connection client, Packet request)
		{
			int charId = request.ReadInt();
			Character c = client.Character;
			int error = GuildCheck(c, 1);
			Character target = error == 0 ? Member(c.Guild, charId) : null;
			if (error == 0 && (target == null || target == c)) error = EServerErrorType.eGuildError_NotGuildMember;
			else if (error == 0 && target.Level < GuildCreateLevel) error = EServerErrorType.eGuildError_Handover_LevelLimit;
			if (error == 0)
			{
				c.GuildPrivilege = target.GuildPrivilege;
				target.GuildPrivilege = 1;
				c.Guild.Header = target;
			}
			client.Send(ProtocolGame_METHOD.uMethodID_HandoverGuildLeaderResult, p => { p.WriteInt(charId); Error(p, error); });
		}

		/// <summary>board text: leader or officer.</summary>
		private void ChangeGuildBoard(Connection client, Packet request)
		{
			string board = request.ReadString();
			Character c = client.Character;
			int error = GuildCheck(c, 1, 2);
			if (error == 0) c.Guild.Board = board;
			string now = error == 0 ? c.Guild.Board : string.Empty;
			client.Send(ProtocolGame_METHOD.uMethodID_ChangeGuildBoardResult, p => { Error(p, error); p.WriteString(now); });
		}

		// ---------------- shop, talents ----------------
		/// <summary>shop item id: leader or officer, paid with the guild's unlock points.</summary>
		private void UnlockGuildItem(Connection client, Packet request)
		{
			int itemId = request.ReadInt();
			Character c = client.Character;
			int error = GuildCheck(c, 1, 2);
			ShopGuildItemData row;
			ItemManager.Instance.ShopGuildItemData.TryGetValue(itemId, out row);
			if (error == 0 && row == null) error = EServerErrorType.eGuildError_UnlockItem_NotExist;
			else if (error == 0 && c.Guild.UnlockedItems.ContainsKey(itemId)) error = EServerErrorType.eGuildError_UnlockItem_AleadyUnlock;
			else if (error == 0 && c.Guild.UnlockPoint < row.UnlockPoint) error = EServerErrorType.eGuildError_UnlockItem_NotEnoughPoint;
			if (error == 0)
			{
				c.Guild.UnlockPoint -= (uint)row.UnlockPoint;
				c.Guild.UnlockedItems[itemId] = 0;
			}
			client.Send(ProtocolGame_METHOD.uMethodID_UnlockGuildItemResult, p => { p.WriteInt(itemId); Error(p, error); });
		}

		/// <summary>talent id: leader or officer, paid with the guild's spirit; a talent needs its previous level (210).</summary>
		private void UnlockGuildAbility(Connection client, Packet request)
		{
			int abilityId = request.ReadInt();
			Character c = client.Character;
			int error = GuildCheck(c, 1, 2);
			ClanTalentData row;
			DataManager.Instance.ClanTalentData.TryGetValue(abilityId, out row);
			if (error == 0 && (row == null || c.Guild.Abilities.Contains(abilityId))) error = EServerErrorType.eGuildError_ParamError;
			else if (error == 0 && row.PrevLevel != 0 && !c.Guild.Abilities.Contains(row.PrevLevel)) error = EServerErrorType.eGuildError_UnlockAbility_NotExist;
			else if (error == 0 && c.Guild.Spirit < row.UnlockSpirit) error = EServerErrorType.eGuildError_UnlockAbility_NotEnoughPoint;
			if (error == 0)
			{
				c.Guild.Spirit -= (uint)row.UnlockSpirit;
				c.Guild.Abilities.Add(abilityId);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_UnlockGuildAbilityResult, p => { p.WriteInt(abilityId); Error(p, error); });
		}

		/// <summary>shop item id, count: an unlocked item, paid with the character's spirit within the guild's daily allowance.</summary>
		private void BuyGuildItem(Connection client, Packet request)
		{
			int itemId = request.ReadInt();
			uint count = request.ReadUint();
			Character c = client.Character;
			int error = GuildCheck(c);
			ShopGuildItemData row;
			ItemManager.Instance.ShopGuildItemData.TryGetValue(itemId, out row);
			long cost = row != null ? (long)row.Spirit * count : 0;
			if (error == 0 && (row == null || count == 0)) error = EServerErrorType.eGuildError_ParamError;
			else if (error == 0 && !c.Guild.UnlockedItems.ContainsKey(itemId)) error = EServerErrorType.eGuildError_BuyItem_Lock;
			else if (error == 0 && c.Spirit < cost) error = EServerErrorType.eGuildError_BuyItem_NotEnoughSpirit;
			else if (error == 0 && SpiritLimit(c.Guild).leftspirit < cost) error = EServerErrorType.eGuildError_BuyItem_TodayLimit;
			else if (error == 0 && !HasRoom(c, itemId, (int)count)) error = EServerErrorType.eItemError_BagFull;
			if (error == 0)
			{
				c.Spirit -= (int)cost;
				c.Guild.SpiritLeft -= (uint)cost;
				GiveItem(client, c, itemId, (int)count);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_BuyGuildItemResult, p => { Error(p, error); p.WriteUint((uint)itemId); p.WriteUint(count); });
			if (error != 0) return;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharSpirit, p => p.WriteUint((uint)c.Spirit));
			SGuildSpiritLimitInfo limit = SpiritLimit(c.Guild);
			foreach (Character m in c.Guild.Members)
			{
				Connection to = Online(m);
				if (to != null) to.Send(ProtocolGame_METHOD.uMethodID_UpdateGuildSpiritLimit, p => SGuildSpiritLimitInfo.Write(p, limit));
			}
		}

		// ---------------- leaderboards ----------------
		/// <summary>The top 100 guilds by tournament score.</summary>
		private void GetGuildLeaderboardInfos(Connection client, Packet request)
		{
			List<Guild> list = new List<Guild>(State.Guilds.Values);
			list.Sort((a, b) => Score(a) != Score(b) ? Score(b).CompareTo(Score(a)) : a.Id.CompareTo(b.Id));
			vectorGuildLeaderboardInfos board = new vectorGuildLeaderboardInfos();
			for (int i = 0; i < list.Count && i < 100; i++)
				board.Add(new SGuildLeaderboardInfo { rank = i + 1, guildID = list[i].Id, guildName = list[i].Name, guildBadge = list[i].Badge, score = Score(list[i]) });
			client.Send(ProtocolGame_METHOD.uMethodID_GetGuildLeaderboardInfosResult, p => vectorGuildLeaderboardInfos.Write(p, board));
		}

		/// <summary>leaderboard type: the top 100 characters by tournament score (TSCORE) or level (the others keep no other values here).</summary>
		private void RequestLeaderboard(Connection client, Packet request)
		{
			LeaderboardEnum type;
			LeaderboardEnum.Read(request, out type);
			Func<Character, int> value = c => type.Get() == LeaderboardEnum.LEADERBOARD_TSCORE ? c.TournamentScore : c.Level;
			List<Character> list = new List<Character>(State.AllCharacters());
			list.Sort((a, b) => value(a) != value(b) ? value(b).CompareTo(value(a)) : a.Id.CompareTo(b.Id));
			SLeaderboardTable table = new SLeaderboardTable { lastupdatetime = Now(), leaderboardInfos = new vectorLeaderboardInfos() };
			for (int i = 0; i < list.Count && i < 100; i++)
				table.leaderboardInfos.Add(new SLeaderboardInfo { ID = list[i].Id, nickname = list[i].Name, no = i + 1, level = list[i].Level, pvprank = list[i].PvpRank, value = value(list[i]) });
			client.Send(ProtocolGame_METHOD.uMethodID_AckLeaderboard, p => { LeaderboardEnum.Write(p, type); SLeaderboardTable.Write(p, table); });
		}
	}
}
