///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Float list. The elements must be boxed floats; a boxed double fails the unbox cast in Write.
/// </summary>
public class vectorFloat : ArrayList
{
	public vectorFloat()
	{

	}
	public static void Write(Packet os, vectorFloat v)
	{
		os.WriteInt(v.Count);
		foreach (float i in v)
		{
			os.WriteFloat(i);
		}
	}
	public static void Read(Packet ins, out vectorFloat v)
	{
		v = new vectorFloat();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			float t;
			t = ins.ReadFloat();
            v.Add(t);
		}
	}
}
