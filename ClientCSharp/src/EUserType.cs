/// <summary>
/// Carries an account-source code as an int, written and read on a Packet as one int. GetString
/// indexes enumstrings by the value, so the constants 0 to 5 must keep the array order. Anything
/// outside that range returns "Unknown Error".
/// </summary>
public class EUserType
{
	public EUserType()
	{
		this._value = 0;
	}

	public EUserType(int v)
	{
		this._value = v;
	}

	public const int eUserType_Kongregate = 0;

	public const int eUserType_Facebook = 1;

	public const int eUserType_JalvaVio = 2;

	public const int eUserType_Aeria = 3;

	public const int eUserType_Armor = 4;

	public const int eUserType_Amazon = 5;
	/// <summary>
	/// EUT_HG_WAP and USER_SPICYWORLD are the literal 2 rather than a named constant, so they equal
	/// eUserType_JalvaVio. For any alias, GetString returns the eUserType_ name of its number.
	/// </summary>
	public const int EUT_SG = eUserType_Kongregate, EUT_FB = eUserType_Facebook, EUT_HG_WAP = 2, EUT_SQ = eUserType_Aeria, EUT_UC = eUserType_Armor, EUT_AZ = eUserType_Amazon, USER_KONGREGATE = eUserType_Kongregate, USER_FACEBOOK = eUserType_Facebook, USER_SPICYWORLD = 2, AMAZON = eUserType_Amazon;

	public static void Write(Packet ins, EUserType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EUserType v)
	{
		v = new EUserType();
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
		if (this._value >= 0 && this._value < EUserType.enumstrings.Length)
		{
			return EUserType.enumstrings[this._value];
		}
		return "Unknown Error";
	}

	public static readonly string[] enumstrings = new string[]
	{
		"eUserType_Kongregate",
		"eUserType_Facebook",
		"eUserType_JalvaVio",
		"eUserType_Aeria",
		"eUserType_Armor",
		"eUserType_Amazon"
	};

	private int _value;
}
