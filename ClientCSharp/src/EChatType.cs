///this file is generate by game tools automatically don't modify it!
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Wraps one chat type int; there is no range check, so any int read from a packet or passed to Set
/// is kept as it is.
/// </summary>
public class EChatType {

	public const int eChatType_Invalid = 0;
	public const int eChatType_Lobby = 1;
	public const int eChatType_Room = 2;
	public const int eChatType_Team = 3;
	public const int eChatType_Private = 4;
	public const int eChatType_All = 5;
	public const int eChatType_System = 6;
	public const int eChatType_Guild = 7;
	public const int eChatType_Tournament = 8;
	public const int eChatType_TournamentTeam = 9;
	public const int eChatType_Boss = 10;
	public const int eChatType_JoustResult = 11;
	public const int eChatType_Crafting = 12;
	public const int eChatType_PrivateResponse = 13;
	public const int eChatType_Max = 14;
	/// <summary>
	/// These aliases map onto the eChatType constants, except NOTICE_LOG and SOLUTION, which take
	/// 15 and 16, above eChatType_Max.
	/// </summary>
	public const int ALL = eChatType_Lobby, ROOM = eChatType_Room, TEAM = eChatType_Team, PRIVATE = eChatType_Private, ALL_TOP = eChatType_All, SYSTEM_LOG = eChatType_System, GUILD = eChatType_Guild, TOURNAMENT = eChatType_Tournament, TEAM_PLAY = eChatType_TournamentTeam, NPC_CHAT = eChatType_Boss, NOTICE_CHAT = eChatType_JoustResult, BROADCAST = eChatType_Crafting, REPLY = eChatType_PrivateResponse, NOTICE_LOG = 15, SOLUTION = 16;
	public enum Enum { Chat_System = eChatType_System }
	private int _value;
	
	/// <summary>
	/// The default constructor starts at eChatType_Invalid, 0; Read then overwrites it.
	/// </summary>
	public EChatType()
	{
		_value = eChatType_Invalid;
	}
	public EChatType(int v)
	{
		_value = v;
	}

	/// <summary>
	/// Only the int goes on the wire, so Read must take exactly one int to stay in step with the
	/// packet.
	/// </summary>
	public static void Write(Packet ins, EChatType v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out EChatType v)
	{
		v = new EChatType();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}
	public void Set(int v)
	{
		_value = v;
	}
	public string GetString()
	{
		return _value.ToString();
	}
}
