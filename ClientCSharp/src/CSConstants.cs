/// <summary>
/// Game type and mode numbers compared with the room setting (SRoomSettingInfo.gameType and
/// gameMode). The numbers are those of EGameType and EGameMode; the chaser, exchange and paintball
/// types do not exist on this server, so their constants lie outside the wire range and never match.
/// </summary>
public class CSConstants
{
	public const int GameType_Team = EGameType.eGameType_Team;
	public const int GameType_Chaser = -1;
	public const int GameType_Exchange = -2;
	public const int GameType_Paintball = -3;
	public const int GameMode_FreeForAll = EGameMode.eGameMode_PvP;
}

/// <summary>
/// Room setting names kept from the client's protocol layer; only the game types are left.
/// </summary>
public class SRoomSetting
{
	/// <summary>
	/// Team battle is EGameType.eGameType_Team. This server has no leader battle, so that value
	/// lies outside the wire range.
	/// </summary>
	public enum GameType
	{
		TEAMBATTLE = EGameType.eGameType_Team,
		LEADERBATTLE = -1,
	}
}
