///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// One leaderboard row for an activity; Write and Read keep the order charID, nickname, rank, gold,
/// stat1.
/// </summary>
public class SActivityPlayerLeaderboardInfo {
	
	public int charID;
	public string nickname = string.Empty;
	public int rank;
	public int gold;
	public int stat1;

	/// <summary>
	/// stat1 is not set here, but as an int field it already starts at 0, and nickname starts empty
	/// from its initializer.
	/// </summary>
	public SActivityPlayerLeaderboardInfo(){
		charID = 0;
		rank = 0;
		gold = 0;
	
	}
	
	public static void Write(Packet os, SActivityPlayerLeaderboardInfo v)
	{
		os.WriteInt(v.charID);
		os.WriteString(v.nickname);
		os.WriteInt(v.rank);
		os.WriteInt(v.gold);
		os.WriteInt(v.stat1);
		
	}
	public static void Read(Packet ins,out SActivityPlayerLeaderboardInfo v)
	{
		v = new SActivityPlayerLeaderboardInfo();
		v.charID = ins.ReadInt();
		v.nickname = ins.ReadString();
		v.rank = ins.ReadInt();
		v.gold = ins.ReadInt();
		v.stat1 = ins.ReadInt();
		
	}
}

/// <summary>
/// An untyped ArrayList; Write casts each element to SActivityPlayerLeaderboardInfo in the foreach,
/// so an element of any other type makes it throw.
/// </summary>
public class vectorActivityPlayerLeaderboardInfos : ArrayList
{
	public vectorActivityPlayerLeaderboardInfos()
	{

	}
	public static void Write(Packet os, vectorActivityPlayerLeaderboardInfos v)
	{
		os.WriteInt(v.Count);
		foreach (SActivityPlayerLeaderboardInfo i in v)
		{
			SActivityPlayerLeaderboardInfo.Write(os, i);
		}
	}
	public static void Read(Packet ins, out vectorActivityPlayerLeaderboardInfos v)
	{
		v = new vectorActivityPlayerLeaderboardInfos();
		// The leading count sets how many rows are read; with 0 the list stays empty.
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			SActivityPlayerLeaderboardInfo t;
			SActivityPlayerLeaderboardInfo.Read(ins, out t);
            v.Add(t);
		}
	}
}
