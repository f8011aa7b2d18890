///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Like the activity leaderboard row, but an item list sits between gold and stat1 in the packet
/// order.
/// </summary>
public class STournamentPlayerLeaderboardInfo {
	
	public int charID;
	public string nickname = string.Empty;
	public int rank;
	public int gold;
	public vectorItemInfos itemVec;
	public int stat1;

	/// <summary>
	/// itemVec is left unset here and Read fills it from the packet, while stat1 starts at 0 as an
	/// int field.
	/// </summary>
	public STournamentPlayerLeaderboardInfo(){
		charID = 0;
		rank = 0;
		gold = 0;
	
	}
	
	public static void Write(Packet os, STournamentPlayerLeaderboardInfo v)
	{
		os.WriteInt(v.charID);
		os.WriteString(v.nickname);
		os.WriteInt(v.rank);
		os.WriteInt(v.gold);
		// The item list sits between gold and stat1, so Read has to call vectorItemInfos.Read at
		// the same point.
		vectorItemInfos.Write(os,v.itemVec);
		os.WriteInt(v.stat1);
		
	}
	public static void Read(Packet ins,out STournamentPlayerLeaderboardInfo v)
	{
		v = new STournamentPlayerLeaderboardInfo();
		v.charID = ins.ReadInt();
		v.nickname = ins.ReadString();
		v.rank = ins.ReadInt();
		v.gold = ins.ReadInt();
		vectorItemInfos.Read(ins,out v.itemVec);
		v.stat1 = ins.ReadInt();
		
	}
}

public class vectorTournamentPlayerLeaderboardInfos : ArrayList
{
	public vectorTournamentPlayerLeaderboardInfos()
	{

	}
	public static void Write(Packet os, vectorTournamentPlayerLeaderboardInfos v)
	{
		os.WriteInt(v.Count);
		// foreach casts every ArrayList element to STournamentPlayerLeaderboardInfo, so an element
		// of another type throws an InvalidCastException.
		foreach (STournamentPlayerLeaderboardInfo i in v)
		{
			STournamentPlayerLeaderboardInfo.Write(os, i);
		}
	}
	public static void Read(Packet ins, out vectorTournamentPlayerLeaderboardInfos v)
	{
		v = new vectorTournamentPlayerLeaderboardInfos();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			STournamentPlayerLeaderboardInfo t;
			STournamentPlayerLeaderboardInfo.Read(ins, out t);
            v.Add(t);
		}
	}
}
