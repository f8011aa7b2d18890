// Stand-in game server: visiting another player's home.

namespace GameServer
{
	public partial class StandInServer
	{
		partial void RegisterHome()
		{
			On(ProtocolGame_METHOD.uMethodID_VisitHome, VisitHome);
		}

		/// <summary>Character id: that character's home, online or not: name, avatar, level, rank, record, clan, the
		/// equipment it wears (bag 1) and the decorations placed in its home (bag 4). Refused for an unknown or
		/// deleted character.</summary>
		private void VisitHome(Connection client, Packet request)
		{
			Character c = State.FindCharacter(request.ReadInt());
			if (client.Character == null)
				return;
			if (c == null || !c.Valid)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_VisitHomeFailed, p => Error(p, EServerErrorType.eGS_NoCharacter));
				return;
			}
			SPlayerHomeInfo info = new SPlayerHomeInfo();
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
			info.equipbag = BagInfo(c, 1);
			info.homebag = BagInfo(c, 4);
			info.guildID = c.Guild != null ? c.Guild.Id : 0;
			client.Send(ProtocolGame_METHOD.uMethodID_VisitHomeOK, p => SPlayerHomeInfo.Write(p, info));
		}
	}
}
