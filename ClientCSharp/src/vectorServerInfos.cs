/*
 * Keeps server descriptions in an untyped ArrayList and sends them as a count followed by one
 * SServerInfo block per entry. Read appends entries in stream order.
 */
using System;
using System.Collections;

public class vectorServerInfos : ArrayList
{
	public vectorServerInfos()
	{
	}

	public static void Write(Packet os, vectorServerInfos v)
	{
		os.WriteInt(v.Count);
		foreach (object obj in v)
		{
			// The cast throws InvalidCastException for any entry that is not an SServerInfo, after
			// the count has already been written.
			SServerInfo.Write(os, (SServerInfo)obj);
		}
	}

	public static void Read(Packet ins, out vectorServerInfos v)
	{
		v = new vectorServerInfos();
		int num = ins.ReadInt();
		for (int i = 0; i < num; i++)
		{
			SServerInfo value;
			SServerInfo.Read(ins, out value);
			v.Add(value);
		}
	}
}
