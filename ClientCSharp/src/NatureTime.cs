/// <summary>
/// Calendar time of the protocol (SAccountInfo's online and login times). On the wire: ushort year,
/// then byte month, day, hour, minute, second (7 bytes). A duration such as the total online time
/// uses the same fields counted from zero (day = whole days).
/// </summary>
public struct NatureTime
{
	public ushort year;
	public byte month;
	public byte day;
	public byte hour;
	public byte minute;
	public byte second;

	public static void Write(Packet os, NatureTime v)
	{
		os.WriteUshort(v.year);
		os.WriteByte(v.month);
		os.WriteByte(v.day);
		os.WriteByte(v.hour);
		os.WriteByte(v.minute);
		os.WriteByte(v.second);
	}

	public static void Read(Packet ins, out NatureTime v)
	{
		v.year = ins.ReadUshort();
		v.month = ins.ReadByte();
		v.day = ins.ReadByte();
		v.hour = ins.ReadByte();
		v.minute = ins.ReadByte();
		v.second = ins.ReadByte();
	}

	public override string ToString()
	{
		return string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", year, month, day, hour, minute, second);
	}
}
