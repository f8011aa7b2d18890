/// <summary>
/// Wraps an operator code as an int (the constants cover 0 and 1). Write sends it on a Packet as
/// one int, Read builds a new instance from one int, and GetString gives only the number.
/// </summary>
public class EOperatorsType
{
	public EOperatorsType()
	{
		this._value = 0;
	}

	public EOperatorsType(int v)
	{
		this._value = v;
	}

	public const int eOp_LorneRio = 0;

	public const int eOp_FBMMO = 1;

	public static void Write(Packet ins, EOperatorsType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EOperatorsType v)
	{
		v = new EOperatorsType();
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
