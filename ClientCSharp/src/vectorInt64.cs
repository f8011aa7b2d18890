///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Long list with an int count. Elements must be boxed longs, because a boxed int fails the unbox.
/// </summary>
public class vectorInt64 : ArrayList
{
	public vectorInt64()
	{

	}
	public static void Write(Packet os, vectorInt64 v)
	{
		os.WriteInt(v.Count);
		foreach (long i in v)
		{
			os.WriteLong(i);
		}
	}
	public static void Read(Packet ins, out vectorInt64 v)
	{
		v = new vectorInt64();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			long t;
			t = ins.ReadLong();
            v.Add(t);
		}
	}
}
