// Stand-in game server: accounts and characters (registration, create, select and enter the world,
// character details, delete, leave the world, log out, GM kick).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
	public partial class Account
	{
		public string Nick = string.Empty;
		public string Birth = string.Empty;
		/// <summary>Character slots bought with gold (the 4th and 5th).</summary>
		public int GoldSlots;
	}

	public partial class Character
	{
		public int Exp;
		public ulong PvpExp;
		/// <summary>Military rank, from 1 (the client indexes its rank icons with PvpRank - 1).</summary>
		public int PvpRank = 1;
		/// <summary>Tutorial progress bits; 0 means none yet (the client then offers the tutorial).</summary>
		public int Tutorial;
		public int Win, Lose, Runaway;
		/// <summary>False once soft-deleted; DelTime is then the end of its protect time (unix seconds).</summary>
		public bool Valid = true;
		public long DelTime;
	}

	public partial class ServerState
	{
		/// <summary>How far the server's clock runs from the machine's.</summary>
		public TimeSpan ClockOffset;
		public long UnixTime { get { return DateTimeOffset.UtcNow.Add(ClockOffset).ToUnixTimeSeconds(); } }

		/// <summary>Adds a character to an account (the next character id).</summary>
		public Character AddCharacter(Account account, string name, int avatar, int level)
		{
			Character c = new Character { Id = ++NextCharacterId, Name = name, Avatar = avatar, Level = level, Owner = account };
			account.Characters.Add(c);
			return c;
		}

		public Character FindCharacter(int id)
		{
			foreach (Account a in Accounts.Values)
				foreach (Character c in a.Characters)
					if (c.Id == id)
						return c;
			return null;
		}

		public Character FindCharacter(string name)
		{
			foreach (Account a in Accounts.Values)
				foreach (Character c in a.Characters)
					if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
						return c;
			return null;
		}
	}

	public partial class StandInServer
	{
		/// <summary>A soft-deleted character is protected this long before it can be deleted for good.</summary>
		public static readonly TimeSpan ProtectTime = TimeSpan.FromDays(7);
		/// <summary>Slots: three free ones, then up to two bought with gold (5, then 15 gold).</summary>
		private const int FreeSlots = 3, MaxSlots = 5;
		private static readonly uint[] SlotPrice = { 5, 15 };
		// The client filters typed characters the same way (GUI_CharacterCreate.CreateNameValidator).
		private static readonly Regex NamePattern = new Regex("^[0-9a-zA-Z\u4e00-\u9fa5_]{3,}$");
		// The registration page checks the request's code against the client's salts (GUI_Register.GenCode).
		private static readonly string[] RegisterSalts = { "SALT_PLACEHOLDER_1", "SALT_PLACEHOLDER_2", "SALT_PLACEHOLDER_3", "SALT_PLACEHOLDER_4", "SALT_PLACEHOLDER_5", "SALT_PLACEHOLDER_6" };

		partial void RegisterAccount()
		{
			On(ProtocolGame_METHOD.uMethodID_UserCreateCharacter, UserCreateCharacter);
			On(ProtocolGame_METHOD.uMethodID_UserSelectCharacter, UserSelectCharacter);
			On(ProtocolGame_METHOD.uMethodID_GetCharDetailsInfo, GetCharDetailsInfo);
			On(ProtocolGame_METHOD.uMethodID_UserDelCharacter, UserDelCharacter);
			On(ProtocolGame_METHOD.uMethodID_UserRealDelCharacter, UserRealDelCharacter);
			On(ProtocolGame_METHOD.uMethodID_UserLeaveWorld, UserLeaveWorld);
			On(ProtocolGame_METHOD.uMethodID_UserLogout, UserLogout);
		}

		/// <summary>Other areas may add what else they own (fight power ...) to the selected character's record.</summary>
		partial void SelectCharacterInfo(Connection client, SCharacterInfoBasic info);
		/// <summary>Other areas fill in what they own (attributes, fight power ...) on a character's details.</summary>
		partial void CharacterDetails(Character c, SPlayerDetailsInfo info);

		private static Character OwnCharacter(Connection client, int id)
		{
			if (client.Account != null)
				foreach (Character c in client.Account.Characters)
					if (c.Id == id)
						return c;
			return null;
		}

		/// <summary>SCharacterCreationData: nick name, avatar.</summary>
		private void UserCreateCharacter(Connection client, Packet request)
		{
			SCharacterCreationData data;
			SCharacterCreationData.Read(request, out data);
			Account account = client.Account;
			int error = EServerErrorType.eSuccess;
			uint price = 0;
			if (account == null)
				error = EServerErrorType.eCreateCharacter_InvalidPlayer;
			else if (client.Character != null)
				error = EServerErrorType.eCreateCharacter_InGame;
			else if (data.nickName == null || !NamePattern.IsMatch(data.nickName) || !DataManager.Instance.AvatarData.ContainsKey(data.avatar))
				error = EServerErrorType.eCreateCharacter_ParamError;
			else if (State.FindCharacter(data.nickName) != null)
				error = EServerErrorType.eCreateCharacter_AlreadyNickName;
			else if (account.Characters.Count >= MaxSlots)
				error = EServerErrorType.eCreateCharacter_CharacterFull;
			else if (account.Characters.Count - account.GoldSlots >= FreeSlots)
			{
				price = account.GoldSlots < SlotPrice.Length ? SlotPrice[account.GoldSlots] : 0;
				if (price == 0)
					error = EServerErrorType.eCreateCharacter_CharacterFull;
				else if (account.Gold < price)
					error = EServerErrorType.eCreateCharacter_NotEnoughMoneny;
			}
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UserCreateCharacterFailed, p => Error(p, error));
				return;
			}
			if (price > 0)
			{
				account.Gold -= price;
				account.GoldSlots++;
				client.Send(ProtocolGame_METHOD.uMethodID_NotifyGoldCharNum, p => p.WriteInt(account.GoldSlots));
			}
			Character c = State.AddCharacter(account, data.nickName, data.avatar, 1);
			client.Send(ProtocolGame_METHOD.uMethodID_UserCreateCharacterOK, p => SCharacterSimpleData.Write(p, SimpleData(c)));
		}

		/// <summary>Character id. The record the client reads, then what each area pushes on entering the world.</summary>
		private void UserSelectCharacter(Connection client, Packet request)
		{
			Character c = OwnCharacter(client, request.ReadInt());
			if (c == null || !c.Valid)
			{
				int error = c == null ? EServerErrorType.eSelectCharacter_NoCharacter : EServerErrorType.eCharacter_StateError;
				client.Send(ProtocolGame_METHOD.uMethodID_UserSelectCharacterFailed, p => Error(p, error));
				return;
			}
			client.Character = c;
			SCharacterInfoBasic info = new SCharacterInfoBasic();
			info.ID = c.Id;
			info.nickname = c.Name;
			info.avatar = c.Avatar;
			info.level = c.Level;
			info.exp = c.Exp;
			info.nextexp = NextExp(c.Level);
			info.pvpexp = c.PvpExp;
			info.pvpRank = c.PvpRank;
			info.firstlogin = c.Tutorial == 0;
			info.valid = c.Valid;
			info.win = c.Win;
			info.lose = c.Lose;
			info.runaway = c.Runaway;
			info.tutorial = c.Tutorial;
			info.guildID = c.Guild != null ? c.Guild.Id : 0;
			info.guildName = c.Guild != null ? c.Guild.Name : string.Empty;
			info.tournamentScore = c.TournamentScore;
			info.spirit = (uint)c.Spirit;
			info.energy = c.Energy;
			info.lastupdateenergy = State.UnixTime;
			info.lastgetDayReward = new SDailyLoginRewardData();
			info.leaderboardinfo = new SCharacterLeaderboardInfo();
			info.vipdata = new SCharacterVIPData();
			info.vipdata.viplevel = c.VipLevel;
			info.vipdata.vaildtime = c.VipUntil;
			c.Attributes(out info.fightpower);
			SelectCharacterInfo(client, info);
			client.Send(ProtocolGame_METHOD.uMethodID_UserSelectCharacterOK, p => SCharacterInfoBasic.Write(p, info));
			EnterWorld(client);
		}

		/// <summary>Experience needed for the next level (the stand-in's own curve).</summary>
		public static int NextExp(int level)
		{
			return 100 * level * level;
		}

		/// <summary>Character id: any character's public details.</summary>
		private void GetCharDetailsInfo(Connection client, Packet request)
		{
			Character c = State.FindCharacter(request.ReadInt());
			if (c == null || !c.Valid)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_GetCharDetailsInfoFailed, p => Error(p, EServerErrorType.eGS_NoCharacter));
				return;
			}
			SPlayerDetailsInfo info = new SPlayerDetailsInfo();
			info.ID = c.Id;
			info.nickname = c.Name;
			info.avatar = c.Avatar;
			info.level = c.Level;
			info.pvpRank = c.PvpRank;
			info.win = c.Win;
			info.lose = c.Lose;
			info.runaway = c.Runaway;
			info.characterAttribute = c.Attributes(out info.fightpower);
			info.leaderboardinfo = new SCharacterLeaderboardInfo();
			CharacterDetails(c, info);
			client.Send(ProtocolGame_METHOD.uMethodID_GetCharDetailsInfoResult, p => SPlayerDetailsInfo.Write(p, info));
		}

		/// <summary>Character id: soft delete, which starts the protect time.</summary>
		private void UserDelCharacter(Connection client, Packet request)
		{
			Character c = OwnCharacter(client, request.ReadInt());
			int error = c == null ? EServerErrorType.eDelCharacter_NoCharacter
				: client.Character != null ? EServerErrorType.eDelCharacter_InGame
				: !c.Valid ? EServerErrorType.eDelCharacter_AlreadyDel : EServerErrorType.eSuccess;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UserDelCharacterFailed, p => Error(p, error));
				return;
			}
			c.Valid = false;
			c.DelTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)ProtectTime.TotalSeconds;
			client.Send(ProtocolGame_METHOD.uMethodID_UserDelCharacterOK, p => { p.WriteInt(c.Id); p.WriteLong(c.DelTime); });
		}

		/// <summary>Character id: final delete, for level 10 and below or once the protect time is over.</summary>
		private void UserRealDelCharacter(Connection client, Packet request)
		{
			int id = request.ReadInt();
			Character c = OwnCharacter(client, id);
			int error = c == null ? EServerErrorType.eDelCharacter_NoCharacter
				: client.Character != null ? EServerErrorType.eDelCharacter_InGame
				: c.Level > 10 && (c.Valid || !RetentionOver(c)) ? EServerErrorType.eDelCharacter_InRetentiontime : EServerErrorType.eSuccess;
			if (error == EServerErrorType.eSuccess)
				c.Owner.Characters.Remove(c);
			client.Send(ProtocolGame_METHOD.uMethodID_UserRealDelCharacterResult, p => { p.WriteInt(id); Error(p, error); });
		}

		private static bool RetentionOver(Character c)
		{
			return !c.Valid && DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= c.DelTime;
		}

		/// <summary>Back to the character list: the character leaves its room, team and lobby, and its entry in
		/// the list is refreshed with what changed in the world (level, rank ...).</summary>
		private void UserLeaveWorld(Connection client, Packet request)
		{
			LeaveRooms(client);
			LeaveTeams(client);
			LeaveLobby(client);
			Character c = client.Character;
			client.Character = null;
			if (c != null)
				client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharacterSimpleData, p => SCharacterSimpleData.Write(p, SimpleData(c)));
			client.Send(ProtocolGame_METHOD.uMethodID_UserLeaveWorldResult, p => Error(p, EServerErrorType.eSuccess));
		}

		/// <summary>No reply: the client closes the connection itself.</summary>
		private void UserLogout(Connection client, Packet request)
		{
			LeaveRooms(client);
			LeaveTeams(client);
			LeaveLobby(client);
			client.Character = null;
			if (client.Account != null)
				client.Account.Online = false;
			client.Account = null;
		}

		/// <summary>A game master's kick: the player is told, then disconnected.</summary>
		public bool Kick(string accountName)
		{
			Connection target;
			lock (m_Connections)
				target = m_Connections.Find(c => c.Account != null && string.Equals(c.Account.Name, accountName, StringComparison.OrdinalIgnoreCase));
			if (target == null)
				return false;
			target.Send(ProtocolGame_METHOD.uMethodID_KickPlayerOffline, p => EKickType.Write(p, new EKickType(EKickType.eKickType_GmKick)));
			target.Close();
			return true;
		}

		/// <summary>The registration page: email, code, password, nick, birth. Replies 1 ok, 2 email taken,
		/// 3 authorization failed, 4 nick taken.</summary>
		partial void WebAccount(string path, Dictionary<string, string> form, ref string reply)
		{
			if (!path.EndsWith("/register_mobile.html"))
				return;
			string email = Field(form, "email"), password = Field(form, "password"), nick = Field(form, "nick");
			if (!RegisterCodeValid(Field(form, "code"), email, password) || nick.Length == 0)
				reply = "3";
			else if (State.Accounts.ContainsKey(email))
				reply = "2";
			else if (NickTaken(nick))
				reply = "4";
			else
			{
				State.AddAccount(email, password);
				State.Accounts[email].Nick = nick;
				State.Accounts[email].Birth = Field(form, "birth");
				reply = "1";
			}
		}

		private bool NickTaken(string nick)
		{
			foreach (Account a in State.Accounts.Values)
				if (string.Equals(a.Nick, nick, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		private static bool RegisterCodeValid(string code, string email, string password)
		{
			if (email.Length == 0 || password.Length == 0)
				return false;
			foreach (string salt in RegisterSalts)
				if (Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(email + salt + password))).Equals(code, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}
	}
}
