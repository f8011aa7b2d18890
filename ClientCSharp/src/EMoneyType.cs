/// <summary>
/// Holds a currency code as an int and moves it on a Packet as one int through Write and Read.
/// GetString has no name table and returns only the digits, so eMoney_Gold prints as "2".
/// </summary>
public class EMoneyType
{
	public EMoneyType()
	{
		this._value = 0;
	}

	public EMoneyType(int v)
	{
		this._value = v;
	}

	public const int eMoney_Invalid = 0;

	public const int eMoney_Coin = 1;

	public const int eMoney_Gold = 2;

	/// <summary>
	/// eMoney_Max is 3, one past the highest real code, and no value in this class checks against
	/// it.
	/// </summary>
	public const int eMoney_Max = 3;
	/// <summary>
	/// GOLD, TYPE_CASH and EMAMT_GOLD all equal 2, so they cannot be told apart once written.
	/// </summary>
	public const int GOLD = eMoney_Gold, TYPE_CASH = eMoney_Gold, EMAMT_GOLD = eMoney_Gold, EMAMT_COIN = eMoney_Coin;
	/// <summary>
	/// Each read builds a new instance, so two reads are never the same object by reference.
	/// </summary>
	public static EMoneyType _eMT_GOLD { get { return new EMoneyType(eMoney_Gold); } }
	public static EMoneyType _eMT_COIN { get { return new EMoneyType(eMoney_Coin); } }
	public static explicit operator int(EMoneyType v) { return v._value; }

	public static void Write(Packet ins, EMoneyType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EMoneyType v)
	{
		v = new EMoneyType();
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
