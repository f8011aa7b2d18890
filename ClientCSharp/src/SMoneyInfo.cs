/// <summary>
/// Holds two unsigned amounts, coin then gold, written and read on a Packet in that fixed order. A
/// new instance starts both at zero.
/// </summary>
public class SMoneyInfo
{
	public SMoneyInfo()
	{
		this.coin = 0u;
		this.gold = 0u;
	}

	public static void Write(Packet os, SMoneyInfo v)
	{
		os.WriteUint(v.coin);
		os.WriteUint(v.gold);
	}

	public static void Read(Packet ins, out SMoneyInfo v)
	{
		v = new SMoneyInfo();
		v.coin = ins.ReadUint();
		v.gold = ins.ReadUint();
	}

	public uint coin;

	public uint gold;
}
