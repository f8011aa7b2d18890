/// <summary>
/// Holds four int counters (LinkCount, Overload, BWInside, BWOutside), written and read on a Packet
/// as four consecutive ints in that order. A new instance starts all four at zero.
/// </summary>
public class SServerStatus
{
	public SServerStatus()
	{
		this.LinkCount = 0;
		this.Overload = 0;
		this.BWInside = 0;
		this.BWOutside = 0;
	}

	public static void Write(Packet os, SServerStatus v)
	{
		os.WriteInt(v.LinkCount);
		os.WriteInt(v.Overload);
		os.WriteInt(v.BWInside);
		os.WriteInt(v.BWOutside);
	}

	public static void Read(Packet ins, out SServerStatus v)
	{
		v = new SServerStatus();
		v.LinkCount = ins.ReadInt();
		v.Overload = ins.ReadInt();
		v.BWInside = ins.ReadInt();
		v.BWOutside = ins.ReadInt();
	}

	public int LinkCount;

	public int Overload;

	public int BWInside;

	public int BWOutside;
}
