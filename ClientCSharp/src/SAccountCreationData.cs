/// <summary>
/// Holds an account string and a nick name, sent on a Packet as two strings in that order. Read
/// must keep the same order. The constructor body runs after the field initializers, so its
/// placeholder texts replace the empty strings until Read overwrites both.
/// </summary>
public class SAccountCreationData
{
	public SAccountCreationData()
	{
		this.account = "account";
		this.nickName = "nickName";
	}

	public static void Write(Packet os, SAccountCreationData v)
	{
		os.WriteString(v.account);
		os.WriteString(v.nickName);
	}

	public static void Read(Packet ins, out SAccountCreationData v)
	{
		v = new SAccountCreationData();
		v.account = ins.ReadString();
		v.nickName = ins.ReadString();
	}

	public string account = string.Empty;

	public string nickName = string.Empty;
}
