///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

public class vectorShort : ArrayList
{
	public vectorShort()
	{

	}
	public static void Write(Packet os, vectorShort v)
	{
		os.WriteInt(v.Count);
		// Elements must be boxed shorts. A boxed int cannot be unboxed as short, so it throws
		// here.
		foreach (short i in v)
		{
			os.WriteShort(i);
		}
	}
	public static void Read(Packet ins, out vectorShort v)
	{
		v = new vectorShort();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			short t;
			t = ins.ReadShort();
            v.Add(t);
		}
	}
}
