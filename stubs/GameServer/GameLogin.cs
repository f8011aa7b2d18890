// Stand-in game server: logging in on the game port.
using System;

namespace GameServer
{
	public partial class StandInServer
	{
		private void RegisterLogin()
		{
			On(ProtocolGame_METHOD.uMethodID_UserLogin, UserLogin);
			RegisterJobs();
		}

		// Each job area registers its request handlers in its own file.
		partial void RegisterAccount();
		partial void RegisterLobby();
		partial void RegisterRooms();
		partial void RegisterBattle();
		partial void RegisterItems();
		partial void RegisterCrafting();
		partial void RegisterMarketMail();
		partial void RegisterClans();
		partial void RegisterTournaments();
		partial void RegisterMisc();
		partial void RegisterHome();

		// What each area pushes when a character enters the world (after UserSelectCharacterOK).
		partial void EnterWorldItems(Connection client);
		partial void EnterWorldLobby(Connection client);
		partial void EnterWorldMarketMail(Connection client);
		partial void EnterWorldClans(Connection client);
		partial void EnterWorldMisc(Connection client);

		private void EnterWorld(Connection client)
		{
			EnterWorldItems(client); EnterWorldLobby(client); EnterWorldMarketMail(client); EnterWorldClans(client); EnterWorldMisc(client);
		}

		private void RegisterJobs()
		{
			RegisterAccount(); RegisterLobby(); RegisterRooms(); RegisterBattle(); RegisterItems();
			RegisterCrafting(); RegisterMarketMail(); RegisterClans(); RegisterTournaments(); RegisterMisc(); RegisterHome();
		}

		private static void Error(Packet p, int code)
		{
			EServerErrorType.Write(p, new EServerErrorType(code));
		}

		/// <summary>account, user type, client type, password, token (the builder's order).</summary>
		private void UserLogin(Connection client, Packet request)
		{
			string accountId = request.ReadString();
			EUserType userType;
			EUserType.Read(request, out userType);
			EClientType clientType;
			EClientType.Read(request, out clientType);
			string password = request.ReadString();
			string token = request.ReadString();

			Account account = State.FindById(accountId);
			if (account == null || account.Token.Length == 0 || account.Token != token)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UserLoginFailed, p => { Error(p, EServerErrorType.eWrongAccountOrPwd); p.WriteLong(0); });
				return;
			}
			if (account.Online)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UserLoginFailed, p => { Error(p, EServerErrorType.eUserAlreadyOnline); p.WriteLong(0); });
				return;
			}
			account.Online = true;
			client.Account = account;
			account.UserType = userType;
			account.ClientType = clientType;
			client.Send(ProtocolGame_METHOD.uMethodID_UserLoginOK, p =>
			{
				p.WriteBool(false);
				SAccountInfo.Write(p, AccountInfo(account, userType));
				vectorCharSimpleData.Write(p, CharacterList(account));
			});
			client.Send(ProtocolGame_METHOD.uMethodID_SyncServerTime, p => p.WriteLong(State.UnixTime));
		}

		private static SAccountInfo AccountInfo(Account account, EUserType userType)
		{
			SAccountInfo info = new SAccountInfo();
			info.account = account.Name;
			info.userType = userType;
			info.password = string.Empty;
			info.nickName = account.Name;
			info.id = account.Id;
			info.gold = account.Gold;
			info.wholeGold = account.Gold;
			info.createTime = string.Empty;
			info.lastLoginIP = "127.0.0.1";
			info.currentIP = "127.0.0.1";
			info.goldcharNum = account.GoldSlots;
			info.firstBuy = account.FirstBuy;
			return info;
		}

		private static vectorCharSimpleData CharacterList(Account account)
		{
			vectorCharSimpleData list = new vectorCharSimpleData();
			foreach (Character c in account.Characters)
				list.Add(SimpleData(c));
			return list;
		}

		private static SCharacterSimpleData SimpleData(Character c)
		{
			SCharacterSimpleData data = new SCharacterSimpleData();
			data.ID = c.Id;
			data.nickName = c.Name;
			data.avatar = c.Avatar;
			data.level = c.Level;
			data.valid = c.Valid;
			data.retentiontimeover = RetentionOver(c);
			data.deltime = c.DelTime;
			data.pvprank = c.PvpRank;
			data.simpleEquipmentlist = new vectorPlayerSimpleEquipment();
			return data;
		}
	}
}
