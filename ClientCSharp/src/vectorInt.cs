///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Int list sent as a count followed by that many ints. Elements must be boxed ints or the foreach
/// cast throws.
/// </summary>
public class vectorInt : ArrayList
{
	public vectorInt()
	{

	}
	public static void Write(Packet os, vectorInt v)
	{
		os.WriteInt(v.Count);
		foreach (int i in v)
		{
			os.WriteInt(i);
		}
	}
	public static void Read(Packet ins, out vectorInt v)
	{
		v = new vectorInt();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			int t;
			t = ins.ReadInt();
            v.Add(t);
		}
	}
}
