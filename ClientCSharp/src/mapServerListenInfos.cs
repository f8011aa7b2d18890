/*
 * Serializes a string-keyed dictionary of listen endpoints as a count followed by key/value pairs.
 * Each value is delegated to SServerListenInfo. Read rebuilds a new dictionary entry by entry.
 */
using System;
using System.Collections.Generic;

public class mapServerListenInfos : Dictionary<string, SServerListenInfo>
{
	public mapServerListenInfos()
	{
	}

	public static void Write(Packet os, mapServerListenInfos v)
	{
		os.WriteInt(v.Count);
		// Dictionary enumeration order is not guaranteed to match insertion order, so the pairs
		// may reach the stream in a different order than they were added.
		foreach (KeyValuePair<string, SServerListenInfo> keyValuePair in v)
		{
			os.WriteString(keyValuePair.Key);
			SServerListenInfo.Write(os, keyValuePair.Value);
		}
	}

	public static void Read(Packet ins, out mapServerListenInfos v)
	{
		v = new mapServerListenInfos();
		int num = ins.ReadInt();
		// A count of zero or less skips the loop and yields an empty map.
		for (int i = 0; i < num; i++)
		{
			string key = ins.ReadString();
			SServerListenInfo value;
			SServerListenInfo.Read(ins, out value);
			// Add throws ArgumentException if the stream repeats a key, ending the read partway
			// through.
			v.Add(key, value);
		}
	}
}
