/*
 * Writes a string-keyed dictionary of server status blocks as a count and then key/status pairs,
 * using SServerStatus for each value. Read rebuilds a new dictionary from the same layout.
 */
using System;
using System.Collections.Generic;

public class mapServerStatus : Dictionary<string, SServerStatus>
{
	public mapServerStatus()
	{
	}

	public static void Write(Packet os, mapServerStatus v)
	{
		os.WriteInt(v.Count);
		foreach (KeyValuePair<string, SServerStatus> keyValuePair in v)
		{
			os.WriteString(keyValuePair.Key);
			SServerStatus.Write(os, keyValuePair.Value);
		}
	}

	public static void Read(Packet ins, out mapServerStatus v)
	{
		v = new mapServerStatus();
		// A non-positive count leaves the map empty, because the loop body never runs.
		int num = ins.ReadInt();
		for (int i = 0; i < num; i++)
		{
			string key = ins.ReadString();
			SServerStatus value;
			SServerStatus.Read(ins, out value);
			// A repeated key in the stream makes Add throw ArgumentException.
			v.Add(key, value);
		}
	}
}
