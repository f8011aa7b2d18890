/// <summary>
/// Describes one server as a type code, an instance name, a map of listen endpoints and a status
/// block. Write and Read delegate the nested parts to their own classes in that fixed order. eType,
/// listenInfos and status stay null until set or read, and Write then throws on the first null.
/// </summary>
public class SServerInfo
{
	public SServerInfo()
	{
		this.instanceName = "instanceName";
	}

	public static void Write(Packet os, SServerInfo v)
	{
		EServerType.Write(os, v.eType);
		os.WriteString(v.instanceName);
		mapServerListenInfos.Write(os, v.listenInfos);
		SServerStatus.Write(os, v.status);
	}

	public static void Read(Packet ins, out SServerInfo v)
	{
		v = new SServerInfo();
		EServerType.Read(ins, out v.eType);
		v.instanceName = ins.ReadString();
		mapServerListenInfos.Read(ins, out v.listenInfos);
		SServerStatus.Read(ins, out v.status);
	}

	public string instanceName = string.Empty;

	public EServerType eType;

	public mapServerListenInfos listenInfos;

	public SServerStatus status;
}
