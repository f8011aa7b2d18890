///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Int to int dictionary sent as a count followed by key and value int pairs.
/// </summary>
public class mapIntInt : Dictionary<int, int>
{
	public mapIntInt()
	{

	}
	public static void Write(Packet os, mapIntInt v)
	{
		os.WriteInt(v.Count);
		foreach (KeyValuePair<int, int> i in v)
		{
			os.WriteInt(i.Key);
			os.WriteInt(i.Value);
		}
	}
	public static void Read(Packet ins, out mapIntInt v)
	{
		v = new mapIntInt();
		int c = ins.ReadInt();
		for (int i = 0; i < c;i++ )
		{
			int key;
			key = ins.ReadInt();
			int value;
			value = ins.ReadInt();
			// Add throws on a key seen twice in the packet, which ends the read.
			v.Add(key,value);
		}
	}
}
