/// <summary>
/// Holds a nick name and an integer avatar, sent on a Packet as a string then an int. Read restores
/// them in the same order into a new instance.
/// </summary>
public class SCharacterCreationData
{
	public SCharacterCreationData()
	{
	}

	public static void Write(Packet os, SCharacterCreationData v)
	{
		os.WriteString(v.nickName);
		os.WriteInt(v.avatar);
	}

	public static void Read(Packet ins, out SCharacterCreationData v)
	{
		v = new SCharacterCreationData();
		v.nickName = ins.ReadString();
		v.avatar = ins.ReadInt();
	}

	public string nickName = string.Empty;

	public int avatar;
}
