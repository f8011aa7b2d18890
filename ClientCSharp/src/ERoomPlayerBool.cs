/// <summary>
/// Holds a single int of combinable bit flags: the constants 0x01, 0x02, 0x04 and 0x08 are distinct
/// bits, so 0x01 | 0x04 = 0x05 holds two of them. Read and Write move that int through a Packet,
/// and GetString returns the raw number rather than flag names.
/// </summary>
public class ERoomPlayerBool {

	public const int eRoomPlayerBool_isReady = 0x01;

	public const int eRoomPlayerBool_isBusy = 0x02;

	public const int eRoomPlayerBool_isMaster = 0x04;

	public const int eRoomPlayerBool_isDisconnect = 0x08;


	private int _value;
	public ERoomPlayerBool()
	{
		_value = 0;
	}
	public ERoomPlayerBool(int v)
	{
		_value = v;
	}
	public static void Write(Packet ins, ERoomPlayerBool v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out ERoomPlayerBool v)
	{
		v = new ERoomPlayerBool();
		v._value = os.ReadInt();
	}
	public int Get()
	{
		return _value;
	}
	public void Set(int v)
	{
		_value = v;
	}
	public string GetString()
	{
		return _value.ToString();
	}
}
