///this file is generate by game tools automatically don't modify it!
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// String list with an int count prefix. Null elements are passed to WriteString as they are.
/// </summary>
public class vectorString : ArrayList
{
	public vectorString()
	{

	}
	public static void Write(Packet os, vectorString v)
	{
		os.WriteInt(v.Count);
		foreach (string i in v)
		{
			os.WriteString(i);
		}
	}
	public static void Read(Packet ins, out vectorString v)
	{
		v = new vectorString();
		int c = ins.ReadInt();
		for (int i = 0; i < c; ++i)
		{
			string t;
			t = ins.ReadString();
            v.Add(t);
		}
	}
}
