/// <summary>
/// Holds an address string and a ushort port, written and read on a Packet in that order. The port
/// is limited to 0–65535 by its type.
/// </summary>
public class SServerListenInfo
{
	public SServerListenInfo()
	{
		this.IP = "IP";
		this.Port = 0;
	}

	public static void Write(Packet os, SServerListenInfo v)
	{
		os.WriteString(v.IP);
		os.WriteUshort(v.Port);
	}

	public static void Read(Packet ins, out SServerListenInfo v)
	{
		v = new SServerListenInfo();
		v.IP = ins.ReadString();
		v.Port = ins.ReadUshort();
	}

	public string IP = string.Empty;

	public ushort Port;
}
