/// <summary>
/// Holds the full record for one account. Write lays the fields onto a Packet in a fixed sequence,
/// and Read pulls them back in exactly that sequence. The order of the field declarations plays no
/// part, so lastLoginIP travels before lastLoginTime even though it is declared after it. The
/// constructor fills only the strings and some numbers with placeholders or zeros. Every other
/// field keeps its default until Read sets it.
/// </summary>
public class SAccountInfo
{
	public SAccountInfo()
	{
		this.account = "account";
		this.password = "123456";
		this.nickName = "nickName";
		this.id = 0;
		this.gender = 0;
		this.type = 0;
		this.gold = 0u;
		this.status = 0;
		this.lastCharID = 0;
		this.wholeGold = 0u;
		this.goldcharNum = 0;
	}

	/// <summary>
	/// The statements below define the wire layout. Inserting, removing or reordering one here
	/// without the same change in Read misaligns every later field.
	/// </summary>
	public static void Write(Packet os, SAccountInfo v)
	{
		os.WriteString(v.account);
		// userType is not set by the constructor, so it is null unless assigned or read. Passing
		// that null here makes EUserType.Write throw NullReferenceException.
		EUserType.Write(os, v.userType);
		os.WriteString(v.password);
		os.WriteString(v.nickName);
		os.WriteInt(v.id);
		os.WriteInt(v.gender);
		os.WriteInt(v.type);
		os.WriteUint(v.gold);
		os.WriteString(v.createTime);
		os.WriteInt(v.status);
		// statusChangeTime goes out as a long, not through WriteNatureTime like the other time
		// fields.
		os.WriteLong(v.statusChangeTime);
		os.WriteNatureTime(v.totalOnlineTime);
		os.WriteNatureTime(v.todayOnlineTime);
		os.WriteString(v.lastLoginIP);
		os.WriteNatureTime(v.lastLoginTime);
		os.WriteString(v.currentIP);
		os.WriteInt(v.lastCharID);
		os.WriteUint(v.firstBuy);
		os.WriteUint(v.wholeGold);
		os.WriteInt(v.goldcharNum);
	}

	public static void Read(Packet ins, out SAccountInfo v)
	{
		// The fresh instance briefly holds the constructor's placeholders. Every one of them is
		// overwritten by the reads that follow.
		v = new SAccountInfo();
		v.account = ins.ReadString();
		EUserType.Read(ins, out v.userType);
		v.password = ins.ReadString();
		v.nickName = ins.ReadString();
		v.id = ins.ReadInt();
		v.gender = ins.ReadInt();
		v.type = ins.ReadInt();
		v.gold = ins.ReadUint();
		v.createTime = ins.ReadString();
		v.status = ins.ReadInt();
		v.statusChangeTime = ins.ReadLong();
		v.totalOnlineTime = ins.ReadNatureTime();
		v.todayOnlineTime = ins.ReadNatureTime();
		v.lastLoginIP = ins.ReadString();
		v.lastLoginTime = ins.ReadNatureTime();
		v.currentIP = ins.ReadString();
		v.lastCharID = ins.ReadInt();
		v.firstBuy = ins.ReadUint();
		v.wholeGold = ins.ReadUint();
		v.goldcharNum = ins.ReadInt();
	}

	public string account = string.Empty;

	public EUserType userType;

	public string password = string.Empty;

	public string nickName = string.Empty;

	public int id;

	public int gender;

	public int type;

	public uint gold;

	public string createTime = string.Empty;

	public int status;

	public long statusChangeTime;

	public NatureTime totalOnlineTime;

	public NatureTime todayOnlineTime;

	public NatureTime lastLoginTime;

	public string lastLoginIP = string.Empty;

	public string currentIP = string.Empty;

	public int lastCharID;

	public uint firstBuy;

	public uint wholeGold;

	public int goldcharNum;
}
