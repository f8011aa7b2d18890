/// <summary>
/// Per-agent info kinds of the battle message AgentUpdateInfo (its InfoType byte).
/// </summary>
public static class TransBattleVariables
{
	public enum PLAYER_INFO_TYPE : byte
	{
		// The agent's player lost the connection; a bot plays on in its place.
		PT_DISCONNECTED = 0,
	}
}

/// <summary>
/// Battle-protocol names that are not messages.
/// </summary>
public static class ProtocolBattle
{
	/// <summary>
	/// The state passed to WeaponBase.Fire: 0 starts charging, 1 charges while held, 2 shoots on
	/// release (ArcTossWeapon, VelocityTimerWeapon).
	/// </summary>
	public enum eWeaponHoldType
	{
		NEW = 0,
		HOLD = 1,
		RELEASE = 2,
	}
}
