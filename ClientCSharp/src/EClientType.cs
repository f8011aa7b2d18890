/// <summary>
/// Wraps a client-platform code as a plain int that travels on a Packet as one int via the static
/// Write and Read, with Get and Set for raw access. GetString indexes enumstrings with the value,
/// so the constants 0 to 5 and the array order must stay in step; any other value, such as 6 or -1,
/// comes back as "Unknown Error".
/// </summary>
public class EClientType
{
	public EClientType()
	{
		this._value = 0;
	}

	public EClientType(int v)
	{
		this._value = v;
	}

	public static readonly string[] enumstrings = new string[]
	{
		"eClientType_WebPlayer",
		"eClientType_Android",
		"eClientType_IOS_Phone",
		"eClientType_IOS_Pad",
		"eClientType_Standalone_OSX",
		"eClientType_Standalone_Win"
	};

	public const int eClientType_WebPlayer = 0;

	public const int eClientType_Android = 1;

	public const int eClientType_IOS_Phone = 2;

	public const int eClientType_IOS_Pad = 3;

	public const int eClientType_Standalone_OSX = 4;

	public const int eClientType_Standalone_Win = 5;
	/// <summary>
	/// These aliases reuse the numbers 1, 2 and 3, so they are written identically, and GetString
	/// reports the eClientType_ names for them.
	/// </summary>
	public const int ECT_WP_Android = eClientType_Android, ECT_WP_iPhone = eClientType_IOS_Phone, ECT_WP_iPad = eClientType_IOS_Pad;

	public static void Write(Packet ins, EClientType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EClientType v)
	{
		v = new EClientType();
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
		if (this._value >= 0 && this._value < EClientType.enumstrings.Length)
		{
			return EClientType.enumstrings[this._value];
		}
		return "Unknown Error";
	}

	private int _value;
}
