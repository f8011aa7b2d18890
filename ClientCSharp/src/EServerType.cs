/// <summary>
/// Wraps a server-kind code as an int with values 0 to 5 among the constants. Write and Read move
/// it on a Packet as one int, and GetString returns only its digits.
/// </summary>
public class EServerType
{
	public EServerType()
	{
		this._value = 0;
	}

	public EServerType(int v)
	{
		this._value = v;
	}

	/// <summary>
	/// Zero is also the value the parameterless constructor sets, so a fresh instance holds this
	/// code.
	/// </summary>
	public const int eUnknownServerType = 0;

	public const int eCenterServer = 1;

	public const int eGameServer = 2;

	public const int eDBServer = 3;

	public const int eGlobalCenter = 4;

	public const int eServerManager = 5;

	public static void Write(Packet ins, EServerType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EServerType v)
	{
		v = new EServerType();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return this._value;
	}

	public void Set(int v)
	{
		this._value = v;
	}

	public string GetString()
	{
		return this._value.ToString();
	}

	private int _value;
}
