///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// One activity as carried in a packet; Write and Read must list the fields in the same order,
/// since the packet carries no field names.
/// </summary>
public class SActivityInfo {
	
	public int ID;
	public int Type;
	public long startTime;
	public long endTime;
	public string title = string.Empty;
	public string description = string.Empty;
	public SActivityRewardInfo reward1;
	public SActivityRewardInfo reward2;
	public SActivityRewardInfo reward3;
	public int statdata1;
	public int repeat24;
	/// <summary>
	/// The nested static class below has the same name as the outer type, so global:: is needed to
	/// reach the outer ETournamentMode here.
	/// </summary>
	public global::ETournamentMode mode;
	public static class ETournamentMode { public const int TOURNAMENT_NORMAL = global::ETournamentMode.eTournamentMode_Normal, TOURNAMENT_QUICK_MATCH = global::ETournamentMode.eTournamentMode_DemonRush; }
	public int maxUserNum;
	public int minLevel;
	public int maxLevel;
	public int BeginTime;
	public int Interval;
	public int roundScore;
	public int coin;
	public int mapID;
	public vectorItemInfos R1R2;
	public vectorItemInfos R1R3;
	public vectorItemInfos R1R4;
	public vectorItemInfos R2R2;
	public vectorItemInfos R2R3;
	public vectorItemInfos R2R4;

	/// <summary>
	/// Leaves title and description empty and maxUserNum at 2, and zeroes the other int and long
	/// fields; reward, mode and item list fields are not set here.
	/// </summary>
	public SActivityInfo(){
		ID = 0;
		Type = 0;
		startTime = 0;
		endTime = 0;
		statdata1 = 0;
		repeat24 = 0;
		maxUserNum = 2;
		minLevel = 0;
		maxLevel = 0;
		BeginTime = 0;
		Interval = 0;
		roundScore = 0;
		coin = 0;
		mapID = 0;
	
	}
	
	/// <summary>
	/// startTime and endTime go out as longs and the other numbers as ints; changing a width here
	/// without the same change in Read shifts every later field.
	/// </summary>
	public static void Write(Packet os, SActivityInfo v)
	{
		os.WriteInt(v.ID);
		os.WriteInt(v.Type);
		os.WriteLong(v.startTime);
		os.WriteLong(v.endTime);
		os.WriteString(v.title);
		os.WriteString(v.description);
		SActivityRewardInfo.Write(os,v.reward1);
		SActivityRewardInfo.Write(os,v.reward2);
		SActivityRewardInfo.Write(os,v.reward3);
		os.WriteInt(v.statdata1);
		os.WriteInt(v.repeat24);
		global::ETournamentMode.Write(os,v.mode);
		os.WriteInt(v.maxUserNum);
		os.WriteInt(v.minLevel);
		os.WriteInt(v.maxLevel);
		os.WriteInt(v.BeginTime);
		os.WriteInt(v.Interval);
		os.WriteInt(v.roundScore);
		os.WriteInt(v.coin);
		os.WriteInt(v.mapID);
		vectorItemInfos.Write(os,v.R1R2);
		vectorItemInfos.Write(os,v.R1R3);
		vectorItemInfos.Write(os,v.R1R4);
		vectorItemInfos.Write(os,v.R2R2);
		vectorItemInfos.Write(os,v.R2R3);
		vectorItemInfos.Write(os,v.R2R4);
		
	}
	/// <summary>
	/// Builds a fresh instance and fills it field by field, so constructor values such as
	/// maxUserNum = 2 are replaced by what the packet holds.
	/// </summary>
	public static void Read(Packet ins,out SActivityInfo v)
	{
		v = new SActivityInfo();
		v.ID = ins.ReadInt();
		v.Type = ins.ReadInt();
		v.startTime = ins.ReadLong();
		v.endTime = ins.ReadLong();
		v.title = ins.ReadString();
		v.description = ins.ReadString();
		SActivityRewardInfo.Read(ins,out v.reward1);
		SActivityRewardInfo.Read(ins,out v.reward2);
		SActivityRewardInfo.Read(ins,out v.reward3);
		v.statdata1 = ins.ReadInt();
		v.repeat24 = ins.ReadInt();
		global::ETournamentMode.Read(ins,out v.mode);
		v.maxUserNum = ins.ReadInt();
		v.minLevel = ins.ReadInt();
		v.maxLevel = ins.ReadInt();
		v.BeginTime = ins.ReadInt();
		v.Interval = ins.ReadInt();
		v.roundScore = ins.ReadInt();
		v.coin = ins.ReadInt();
		v.mapID = ins.ReadInt();
		vectorItemInfos.Read(ins,out v.R1R2);
		vectorItemInfos.Read(ins,out v.R1R3);
		vectorItemInfos.Read(ins,out v.R1R4);
		vectorItemInfos.Read(ins,out v.R2R2);
		vectorItemInfos.Read(ins,out v.R2R3);
		vectorItemInfos.Read(ins,out v.R2R4);
		
	}
}

/// <summary>
/// Keyed by int; each entry goes out as its key followed by the activity.
/// </summary>
public class mapActivityInfos : Dictionary<int, SActivityInfo>
{
	public mapActivityInfos()
	{

	}
	public static void Write(Packet os, mapActivityInfos v)
	{
		// The count comes first so Read knows how many key and activity pairs follow; an empty map
		// writes only the count 0.
		os.WriteInt(v.Count);
		foreach (KeyValuePair<int, SActivityInfo> i in v)
		{
			os.WriteInt(i.Key);
			SActivityInfo.Write(os, i.Value);
		}
	}
	public static void Read(Packet ins, out mapActivityInfos v)
	{
		v = new mapActivityInfos();
		int c = ins.ReadInt();
		for (int i = 0; i < c;i++ )
		{
			int key;
			key = ins.ReadInt();
			SActivityInfo value;
			SActivityInfo.Read(ins, out value);
			// Add throws on a repeated key, so a packet holding the same key twice ends the read
			// there.
			v.Add(key,value);
		}
	}
}
