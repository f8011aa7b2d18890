///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Unsigned 64-bit list. The elements must be boxed UInt64; a boxed long does not unbox to UInt64.
/// </summary>
public class vectorUint64 : ArrayList
{
	public vectorUint64()
	{

	}
	public static void Write(Packet os, vectorUint64 v)
	{
		os.WriteInt(v.Count);
		foreach (UInt64 i in v)
		{
			os.WriteUint64(i);
		}
	}
	public static void Read(Packet ins, out vectorUint64 v)
	{
		v = new vectorUint64();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			UInt64 t;
			t = ins.ReadUint64();
            v.Add(t);
		}
	}
}
