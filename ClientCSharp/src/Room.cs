/*
 * Message types for room, combat, trade and team data, each serialized field by field through a
 * Packet with a static Write and Read pair. The stream carries no field names or tags, so each
 * Read consumes values in exactly the order its Write produced them; moving, adding or retyping
 * one field in one method misaligns every later value. Classes holding a single private int write
 * just that int. The ArrayList-based vector classes write an int count followed by each element,
 * and their Read rebuilds a new list of that length. Composite types nest by calling the inner
 * type's Write or Read at the matching position.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Collections;

/// <summary>
/// One player's room entry; Write and Read walk sixteen values in one fixed order, so a new field
/// has to be added at the same position in both methods.
/// </summary>
public class SRoomPlayerInfo
{
	public string nickname = string.Empty;

	public int ID = 0; 

	public int avatar = 0;

	public int level = 0;

	public int pvpRank = 0;

	/// <summary>
	/// Carried as a bare int rather than wrapped in ERoomPlayerBool, whose one-bit constants
	/// combine by OR, e.g. 0x01 | 0x04 = 0x05, and are tested with &amp; rather than ==.
	/// </summary>
	public int playerBool = 0;

	public int mainweapon = 0;
	
	public vectorPlayerSimpleEquipment simpleEquipmentlist = default(vectorPlayerSimpleEquipment);

	public SBagInfo homeBag;

	public EUserType userType;

	public EClientType clientType;

	public int guildID = 0;

	public string guildName = string.Empty;

	public int roomSeat = -1;

	public int teamSeat = -1;

	public bool isTeamMaster = false;

	/// <summary>
	/// Sets ID to -1 even though its initializer gives 0, so an entry built here and never read
	/// carries ID -1; roomSeat and teamSeat also start at -1.
	/// </summary>
	public SRoomPlayerInfo()
	{
		nickname = string.Empty;
		ID = -1;
		avatar= 0;
		level= 0;
		pvpRank= 0;
		playerBool= 0;
		guildID= 0;
		guildName = string.Empty;
		roomSeat = -1;
		teamSeat = -1;
		isTeamMaster = false;
    }

	/// <summary>
	/// Nested values are written in place by their own classes, so their bytes sit between
	/// mainweapon and guildID, and the reader must consume them at that same point.
	/// </summary>
	public static void Write(Packet os, SRoomPlayerInfo v)
    {
		os.WriteString(v.nickname);
		os.WriteInt(v.ID);
		os.WriteInt(v.avatar);
		os.WriteInt(v.level);
		os.WriteInt(v.pvpRank);
		os.WriteInt(v.playerBool);
		os.WriteInt(v.mainweapon);
		vectorPlayerSimpleEquipment.Write(os, v.simpleEquipmentlist);
		SBagInfo.Write(os, v.homeBag);
		EUserType.Write(os, v.userType);
		EClientType.Write(os, v.clientType);
		os.WriteInt(v.guildID);
		os.WriteString(v.guildName);
		os.WriteInt(v.roomSeat);
		os.WriteInt(v.teamSeat);
		os.WriteBool(v.isTeamMaster);

    }

	/// <summary>
	/// Builds a new object and fills it in Write's exact order; reading any value early or late
	/// would shift every value after it.
	/// </summary>
	public static void Read(Packet ins, out SRoomPlayerInfo v)
    {
		v = new SRoomPlayerInfo();
		v.nickname = ins.ReadString();
		v.ID = ins.ReadInt();
		v.avatar = ins.ReadInt();
		v.level = ins.ReadInt();
		v.pvpRank = ins.ReadInt();
		v.playerBool = ins.ReadInt();
		v.mainweapon = ins.ReadInt();
		// Fields are passed as out targets, so each nested Read assigns the field directly with
		// the object it creates.
		vectorPlayerSimpleEquipment.Read(ins, out v.simpleEquipmentlist);
		SBagInfo.Read(ins, out v.homeBag);
		EUserType.Read(ins, out v.userType);
		EClientType.Read(ins, out v.clientType);
		v.guildID = ins.ReadInt();
		v.guildName = ins.ReadString();
		v.roomSeat = ins.ReadInt();
		v.teamSeat = ins.ReadInt();
		v.isTeamMaster = ins.ReadBool();
    }
}

/// <summary>
/// Shares its first four values with SRoomPlayerInfo but then has one int, attribute, where that
/// type has two (pvpRank and playerBool), so neither type's Read can parse the other's bytes.
/// </summary>
public class SRoomRobotInfo
{
	public string nickname = string.Empty;

	public int ID = 0; 

	public int avatar = 0;

	public int level = 0;

	public int attribute = 0;

	public int mainweapon = 0;

	public vectorPlayerSimpleEquipment simpleEquipmentlist = default(vectorPlayerSimpleEquipment);

	/// <summary>
	/// Only ID differs from its initializer, so a fresh robot entry has ID -1 and every other int
	/// at 0.
	/// </summary>
	public SRoomRobotInfo()
	{
		nickname = string.Empty;
		ID = -1;
		avatar= 0;
		level= 0;
		attribute= 0;
    }

	public static void Write(Packet os, SRoomRobotInfo v)
    {
		os.WriteString(v.nickname);
		os.WriteInt(v.ID);
		os.WriteInt(v.avatar);
		os.WriteInt(v.level);
		os.WriteInt(v.attribute);
		os.WriteInt(v.mainweapon);
		vectorPlayerSimpleEquipment.Write(os, v.simpleEquipmentlist);
    }

	public static void Read(Packet ins, out SRoomRobotInfo v)
    {
		v = new SRoomRobotInfo();
		v.nickname = ins.ReadString();
		v.ID = ins.ReadInt();
		v.avatar = ins.ReadInt();
		v.level = ins.ReadInt();
		v.attribute = ins.ReadInt();
		v.mainweapon = ins.ReadInt();
		vectorPlayerSimpleEquipment.Read(ins, out v.simpleEquipmentlist);
    }
}

/// <summary>
/// Untyped ArrayList; Write's foreach casts each element to SRoomPlayerInfo, so any other object in
/// the list throws InvalidCastException when the list is written.
/// </summary>
public class vectorRoomPlayerInfo : ArrayList
{
	public vectorRoomPlayerInfo()
	{
	}
	public static void Write(Packet os, vectorRoomPlayerInfo v)
	{
		// Count prefix first: an empty list writes only 0, and Read then returns an empty list
		// without reading any elements.
		os.WriteInt(v.Count);
		foreach(SRoomPlayerInfo v_v in v) 
		{
			SRoomPlayerInfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorRoomPlayerInfo v)
	{
		v = new vectorRoomPlayerInfo();
		// len comes straight from the stream; zero or a negative value skips the loop and yields
		// an empty list.
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SRoomPlayerInfo v_v;
			SRoomPlayerInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

public class SRoomSearchCondition
{
	public EGameType gameType = default(EGameType);

	public EGameMode gameMode = default(EGameMode);

	public string mapName = string.Empty;

	/// <summary>
	/// Only mapName is reset here; gameType and gameMode keep their default values until Read or
	/// the caller assigns them.
	/// </summary>
	public SRoomSearchCondition()
	{
		mapName = string.Empty;
    }

	/// <summary>
	/// Writes game type, then game mode, then map name, the two wrapped values through their own
	/// classes' Write.
	/// </summary>
	public static void Write(Packet os, SRoomSearchCondition v)
    {
		EGameType.Write(os, v.gameType);
		EGameMode.Write(os, v.gameMode);
		os.WriteString(v.mapName);
    }

	public static void Read(Packet ins, out SRoomSearchCondition v)
    {
		v = new SRoomSearchCondition();
		EGameType.Read(ins, out v.gameType);
		EGameMode.Read(ins, out v.gameMode);
		v.mapName = ins.ReadString();
    }
}

/// <summary>
/// Unlike the other int wrappers in this file, GetString turns the value into a name through
/// enumstrings.
/// </summary>
public class ETournamentResultType
{

	public const int eTournamentResult_Invalid = 0x00;

	public const int eTournamentResult_Win = 0x01;

	public const int eTournamentResult_Lose = 0x02;

	public const int eTournamentResult_First = 0x03;

	public const int eTournamentResult_Second = 0x04;


	/// <summary>
	/// Indexed directly by _value, so entries must stay in the same order as the constants 0x00 to
	/// 0x04; a new constant needs its name appended at the matching index.
	/// </summary>
	public static readonly string[] enumstrings = {
		"eTournamentResult_Invalid",
		"eTournamentResult_Win",
		"eTournamentResult_Lose",
		"eTournamentResult_First",
		"eTournamentResult_Second"
	};
	private int _value;
	public ETournamentResultType()
	{
		_value = 0;
	}
	public ETournamentResultType(int v)
	{
		_value = v;
	}
	/// <summary>
	/// Writes only the int, with no type tag, so the reader has to know which wrapper to expect at
	/// this position.
	/// </summary>
	public static void Write(Packet ins, ETournamentResultType v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out ETournamentResultType v)
	{
		v = new ETournamentResultType();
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
		// Range check on the index: a value of 2 returns eTournamentResult_Lose, while -1 or 5
		// fall outside 0..4 and return Unknown Error.
		if (_value >= 0 && _value < enumstrings.Length)
			return enumstrings[_value];
		else
			return "Unknown Error";
	}
}

public class EGameResultType
{

	public const int eGameResult_Invalid = 0x00;

	public const int eGameResult_HumanWin = 0x01;

	public const int eGameResult_ZombieWin = 0x02;


	/// <summary>
	/// Nothing limits the stored int to the listed constants: the int constructor, Set and Read all
	/// store whatever value they receive.
	/// </summary>
	private int _value;
	public EGameResultType()
	{
		_value = 0;
	}
	public EGameResultType(int v)
	{
		_value = v;
	}
	public static void Write(Packet ins, EGameResultType v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out EGameResultType v)
	{
		v = new EGameResultType();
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
	/// <summary>
	/// Returns the number itself, e.g. a value of 1 gives "1", not a constant name.
	/// </summary>
	public string GetString()
	{
		return _value.ToString();
	}
}

/// <summary>
/// Per-player combat totals: accountID, the result wrapper, then ten ints, written and read in the
/// same order.
/// </summary>
public class SPlayerCombatInfo
{
	public int accountID = 0;

	/// <summary>
	/// The constructor never assigns this, so it stays null; it must be set before Write, because
	/// EGameResultType.Write reads the object's _value.
	/// </summary>
	public EGameResultType result = default(EGameResultType);

	public int kills = 0;

	public int joules = 0;

	public int deathFromEnemy = 0;

	public int deathFromEnv = 0;

	public int deathFromSelf = 0;

	public int damageFromEnemy = 0;

	public int damageFromEnv = 0;

	public int damageFromSelf = 0;

	public int gainedHP = 0;

	public int timeLoadout = 0;

	public SPlayerCombatInfo()
	{
		accountID = 0;
		kills = 0;
		joules = 0;
		deathFromEnemy = 0;
		deathFromEnv = 0;
		deathFromSelf = 0;
		damageFromEnemy= 0;
		damageFromEnv= 0;
		damageFromSelf= 0;
		gainedHP = 0;
		timeLoadout = 0;
    }

	public static void Write(Packet os, SPlayerCombatInfo v)
    {
		os.WriteInt(v.accountID);
		EGameResultType.Write(os, v.result);
		os.WriteInt(v.kills);
		os.WriteInt(v.joules);
		os.WriteInt(v.deathFromEnemy);
		os.WriteInt(v.deathFromEnv);
		os.WriteInt(v.deathFromSelf);
		os.WriteInt(v.damageFromEnemy);
		os.WriteInt(v.damageFromEnv);
		os.WriteInt(v.damageFromSelf);
		os.WriteInt(v.gainedHP);
		os.WriteInt(v.timeLoadout);

    }

	public static void Read(Packet ins, out SPlayerCombatInfo v)
    {
		v = new SPlayerCombatInfo();
		v.accountID = ins.ReadInt();
		EGameResultType.Read(ins, out v.result);
		v.kills = ins.ReadInt();
		v.joules = ins.ReadInt();
		v.deathFromEnemy = ins.ReadInt();
		v.deathFromEnv = ins.ReadInt();
		v.deathFromSelf = ins.ReadInt();
		v.damageFromEnemy = ins.ReadInt();
		v.damageFromEnv = ins.ReadInt();
		v.damageFromSelf = ins.ReadInt();
		v.gainedHP = ins.ReadInt();
		v.timeLoadout = ins.ReadInt();

    }
}

/// <summary>
/// Same count-then-elements layout as the other vectors; elements must be SPlayerCombatInfo, or
/// Write's foreach cast throws.
/// </summary>
public class vectorPlayerCombatResult : ArrayList
{
	public vectorPlayerCombatResult()
	{
	}
	public static void Write(Packet os, vectorPlayerCombatResult v)
	{
		os.WriteInt(v.Count);
		foreach(SPlayerCombatInfo v_v in v) 
		{
			SPlayerCombatInfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorPlayerCombatResult v)
	{
		v = new vectorPlayerCombatResult();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SPlayerCombatInfo v_v;
			SPlayerCombatInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

/// <summary>
/// Per-weapon statistics; every value is an int except avgSplashDamageDistance, which must stay a
/// float in both methods since WriteFloat and ReadFloat handle it at the tenth position.
/// </summary>
public class SWeaponCombatInfo
{
	public int accountID = 0;

	public int weaponID = 0;

	public int activeTime = 0;

	public int fireNum = 0;

	public int hitNum = 0;

	public int criticalHit = 0;

	public int killNum = 0;

	public int damage = 0;

	public int selfDamage = 0;

	public float avgSplashDamageDistance = 0.0f;

	public int autoReload = 0;

	public int manualReload = 0;

	public int avgRoundLeft = 0;

	/// <summary>
	/// weaponID is not reset here but already starts at 0 from its initializer, so a new instance
	/// has all values at zero.
	/// </summary>
	public SWeaponCombatInfo()
	{
		accountID = 0;
		activeTime = 0;
		fireNum = 0;
		hitNum = 0;
		criticalHit= 0;
		killNum= 0;
		damage= 0;
		selfDamage= 0;
		avgSplashDamageDistance = 0;
		autoReload = 0;
		manualReload = 0;
		avgRoundLeft = 0;
    }

	public static void Write(Packet os, SWeaponCombatInfo v)
    {
		os.WriteInt(v.accountID);
		os.WriteInt(v.weaponID);
		os.WriteInt(v.activeTime);
		os.WriteInt(v.fireNum);
		os.WriteInt(v.hitNum);
		os.WriteInt(v.criticalHit);
		os.WriteInt(v.killNum);
		os.WriteInt(v.damage);
		os.WriteInt(v.selfDamage);
		os.WriteFloat(v.avgSplashDamageDistance);
		os.WriteInt(v.autoReload);
		os.WriteInt(v.manualReload);
		os.WriteInt(v.avgRoundLeft);

    }

	public static void Read(Packet ins, out SWeaponCombatInfo v)
    {
		v = new SWeaponCombatInfo();
		v.accountID = ins.ReadInt();
		v.weaponID = ins.ReadInt();
		v.activeTime = ins.ReadInt();
		v.fireNum = ins.ReadInt();
		v.hitNum = ins.ReadInt();
		v.criticalHit = ins.ReadInt();
		v.killNum = ins.ReadInt();
		v.damage = ins.ReadInt();
		v.selfDamage = ins.ReadInt();
		v.avgSplashDamageDistance = ins.ReadFloat();
		v.autoReload = ins.ReadInt();
		v.manualReload = ins.ReadInt();
		v.avgRoundLeft = ins.ReadInt();

    }
}

public class vectorWeaponCombatInfo : ArrayList
{
	public vectorWeaponCombatInfo()
	{
	}
	public static void Write(Packet os, vectorWeaponCombatInfo v)
	{
		os.WriteInt(v.Count);
		foreach(SWeaponCombatInfo v_v in v) 
		{
			SWeaponCombatInfo.Write(os, v_v);
		}
	}
	/// <summary>
	/// Each element is read fully before the next begins, so a malformed element misaligns every
	/// element after it.
	/// </summary>
	public static void Read(Packet ins, out vectorWeaponCombatInfo v)
	{
		v = new vectorWeaponCombatInfo();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SWeaponCombatInfo v_v;
			SWeaponCombatInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

/// <summary>
/// The smallest per-item record here: three ints in order account, toy, then active time.
/// </summary>
public class SToyCombatInfo
{
	public int accountID = 0;

	public int toyID = 0;

	public int activeTime = 0;
	
	public SToyCombatInfo()
	{
		accountID = 0;
		toyID = 0;
		activeTime = 0;
    }

	public static void Write(Packet os, SToyCombatInfo v)
    {
		os.WriteInt(v.accountID);
		os.WriteInt(v.toyID);
		os.WriteInt(v.activeTime);
    }

	public static void Read(Packet ins, out SToyCombatInfo v)
    {
		v = new SToyCombatInfo();
		v.accountID = ins.ReadInt();
		v.toyID = ins.ReadInt();
		v.activeTime = ins.ReadInt();
    }
}

public class vectorToyCombatInfo : ArrayList
{
	public vectorToyCombatInfo()
	{
	}
	public static void Write(Packet os, vectorToyCombatInfo v)
	{
		os.WriteInt(v.Count);
		foreach(SToyCombatInfo v_v in v) 
		{
			SToyCombatInfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorToyCombatInfo v)
	{
		v = new vectorToyCombatInfo();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SToyCombatInfo v_v;
			SToyCombatInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

/// <summary>
/// A list of player results followed by two ints; the constructor leaves playerCombatResultVec
/// null, so it must be assigned before Write, whose first step reads its Count.
/// </summary>
public class SCombatResult
{
	public vectorPlayerCombatResult playerCombatResultVec = default(vectorPlayerCombatResult);

	public int vip1;
	
	public int vip2;
	
	public SCombatResult()
	{
    }

	public static void Write(Packet os, SCombatResult v)
    {
		vectorPlayerCombatResult.Write(os, v.playerCombatResultVec);
		os.WriteInt(v.vip1);
		os.WriteInt(v.vip2);
    }

	public static void Read(Packet ins, out SCombatResult v)
    {
		v = new SCombatResult();
		vectorPlayerCombatResult.Read(ins, out v.playerCombatResultVec);
		v.vip1 = ins.ReadInt();
		v.vip2 = ins.ReadInt();
    }
}

/// <summary>
/// Holds a value for each side of one death: ids and weapon and toy values for both, two bools
/// about the victim, then a float distance last.
/// </summary>
public class SDeathInfo
{
	public int accountID = 0;

	public int accountIDVictim = 0;

	public int weaponID = 0;

	public int weaponIDVictim = 0;

	public int toyID = 0;

	public int toyIDVictim = 0;
	
	public bool victimOnBattery = false;
	
	public bool victimReloading = false;
	
	public float splashDistance = 0.0f;

	/// <summary>
	/// accountIDVictim, victimOnBattery and victimReloading are not reset here but already start at
	/// 0 or false from their initializers.
	/// </summary>
	public SDeathInfo()
	{
		accountID = 0;
		weaponID = 0;
		weaponIDVictim = 0;
		toyID = 0;
		toyIDVictim= 0;
		splashDistance = 0;
    }

	public static void Write(Packet os, SDeathInfo v)
    {
		os.WriteInt(v.accountID);
		os.WriteInt(v.accountIDVictim);
		os.WriteInt(v.weaponID);
		os.WriteInt(v.weaponIDVictim);
		os.WriteInt(v.toyID);
		os.WriteInt(v.toyIDVictim);
		// The two bools go out between the ints and the float, and Read takes them back at the
		// same point.
		os.WriteBool(v.victimOnBattery);
		os.WriteBool(v.victimReloading);
		os.WriteFloat(v.splashDistance);
    }

	public static void Read(Packet ins, out SDeathInfo v)
    {
		v = new SDeathInfo();
		v.accountID = ins.ReadInt();
		v.accountIDVictim = ins.ReadInt();
		v.weaponID = ins.ReadInt();
		v.weaponIDVictim = ins.ReadInt();
		v.toyID = ins.ReadInt();
		v.toyIDVictim = ins.ReadInt();
		v.victimOnBattery = ins.ReadBool();
		v.victimReloading = ins.ReadBool();
		v.splashDistance = ins.ReadFloat();
    }
}

/// <summary>
/// Declares only the 0x00 constant, which equals the default constructor's value, so a new instance
/// already holds it.
/// </summary>
public class EForceLeaveRoomReason
{

	public const int eUnknownReason = 0x00;


	private int _value;
	public EForceLeaveRoomReason()
	{
		_value = 0;
	}
	public EForceLeaveRoomReason(int v)
	{
		_value = v;
	}
	public static void Write(Packet ins, EForceLeaveRoomReason v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out EForceLeaveRoomReason v)
	{
		v = new EForceLeaveRoomReason();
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

/// <summary>
/// Constants run consecutively from 0x00 to 0x07; GetString still returns the number, not a name.
/// </summary>
public class ETradeEvent
{
	public const int eTradeEvent_Begin = 0x00;

	public const int eTradeEvent_Open = 0x01;

	public const int eTradeEvent_Lock = 0x02;

	public const int eTradeEvent_UnLock = 0x03;

	public const int eTradeEvent_BacktoTade = 0x04;

	public const int eTradeEvent_Accept = 0x05;

	public const int eTradeEvent_Complete = 0x06;

	public const int eTradeEvent_Cancel = 0x07;


	private int _value;
	public ETradeEvent()
	{
		_value = 0;
	}
	public ETradeEvent(int v)
	{
		_value = v;
	}
	public static void Write(Packet ins, ETradeEvent v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out ETradeEvent v)
	{
		v = new ETradeEvent();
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


/// <summary>
/// Mixes widths: an int, an unsigned int, then a signed byte through WriteInt8, so currencyType can
/// hold only -128 to 127.
/// </summary>
public class SBuyitemInfo
{
	public int itemID = 0;

	public uint count = 0x00000000;

	public sbyte currencyType = 0x00;

	public SBuyitemInfo()
	{
    }

	public static void Write(Packet os, SBuyitemInfo v)
    {
		os.WriteInt(v.itemID);
		// count is unsigned, so it cannot go negative; the matching read uses ReadUint, not
		// ReadInt.
		os.WriteUint(v.count);
		os.WriteInt8(v.currencyType);
    }

	public static void Read(Packet ins, out SBuyitemInfo v)
    {
		v = new SBuyitemInfo();
		v.itemID = ins.ReadInt();
		v.count = ins.ReadUint();
		v.currencyType = ins.ReadInt8();
    }
}

public class vectorBuyitemInfos : ArrayList
{
	public vectorBuyitemInfos()
	{
	}
	public static void Write(Packet os, vectorBuyitemInfos v)
	{
		os.WriteInt(v.Count);
		foreach(SBuyitemInfo v_v in v) 
		{
			SBuyitemInfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorBuyitemInfos v)
	{
		v = new vectorBuyitemInfos();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SBuyitemInfo v_v;
			SBuyitemInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}


/// <summary>
/// Two unsigned ints written as slot then count; Read returns them in that same order.
/// </summary>
public class SCraftingGeminfo
{
	public uint slot = 0;

	public uint count = 0;

	public SCraftingGeminfo()
	{
    }

	public static void Write(Packet os, SCraftingGeminfo v)
    {
		os.WriteUint(v.slot);
		os.WriteUint(v.count);
    }

	public static void Read(Packet ins, out SCraftingGeminfo v)
    {
		v = new SCraftingGeminfo();
		v.slot = ins.ReadUint();
		v.count = ins.ReadUint();
    }
}

public class vectorSCraftingGeminfo : ArrayList
{
	public vectorSCraftingGeminfo()
	{
	}
	public static void Write(Packet os, vectorSCraftingGeminfo v)
	{
		os.WriteInt(v.Count);
		foreach(SCraftingGeminfo v_v in v) 
		{
			SCraftingGeminfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorSCraftingGeminfo v)
	{
		v = new vectorSCraftingGeminfo();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			SCraftingGeminfo v_v;
			SCraftingGeminfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

/// <summary>
/// Two constants, 0x00 and 0x01; a new instance holds 0x00 because the default constructor sets
/// _value to 0.
/// </summary>
public class EKickType
{

	public const int eKickType_NewLogin = 0x00;

	public const int eKickType_GmKick = 0x01;


	private int _value;
	public EKickType()
	{
		_value = 0;
	}
	public EKickType(int v)
	{
		_value = v;
	}
	public static void Write(Packet ins, EKickType v)
	{
		ins.WriteInt(v._value);
	}
	public static void Read(Packet os, out EKickType v)
	{
		v = new EKickType();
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



/// <summary>
/// Two strings written as name then password; the constructor sets both to empty so Write always
/// has a string to write.
/// </summary>
public class STeamSettingInfo
{
	public string TeamName = string.Empty;

	public string password = string.Empty;

	public STeamSettingInfo()
	{
		TeamName = string.Empty;
		password = string.Empty;
    }

	public static void Write(Packet os, STeamSettingInfo v)
    {
		os.WriteString(v.TeamName);
		os.WriteString(v.password);
    }

	public static void Read(Packet ins, out STeamSettingInfo v)
    {
		v = new STeamSettingInfo();
		v.TeamName = ins.ReadString();
		v.password = ins.ReadString();
    }
}

/// <summary>
/// teamIndex is a full int but curNum a signed byte, limited to -128 to 127 and written with
/// WriteInt8.
/// </summary>
public class STeamChangeInfo
{
	public int teamIndex = 0;

	public sbyte curNum = 0x00;

	public STeamChangeInfo()
	{
    }

	public static void Write(Packet os, STeamChangeInfo v)
    {
		os.WriteInt(v.teamIndex);
		os.WriteInt8(v.curNum);
    }

	public static void Read(Packet ins, out STeamChangeInfo v)
    {
		v = new STeamChangeInfo();
		v.teamIndex = ins.ReadInt();
		v.curNum = ins.ReadInt8();
    }
}

public class vectorTeamChangeInfos : ArrayList
{
	public vectorTeamChangeInfos()
	{
	}
	public static void Write(Packet os, vectorTeamChangeInfos v)
	{
		os.WriteInt(v.Count);
		foreach(STeamChangeInfo v_v in v) 
		{
			STeamChangeInfo.Write(os, v_v);
		}
	}
	public static void Read(Packet ins, out vectorTeamChangeInfos v)
	{
		v = new vectorTeamChangeInfos();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			STeamChangeInfo v_v;
			STeamChangeInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}

/// <summary>
/// Lays out an STeamChangeInfo's bytes followed by the same two strings STeamSettingInfo carries;
/// TeamChangeInfo starts null, and STeamChangeInfo.Write reads its teamIndex, so it must be
/// assigned before Write.
/// </summary>
public class STeamInfo
{
	public STeamChangeInfo TeamChangeInfo = default(STeamChangeInfo);

	public string TeamName = string.Empty;

	public string password = string.Empty;

	public STeamInfo()
	{
    }

	public static void Write(Packet os, STeamInfo v)
    {
		STeamChangeInfo.Write(os, v.TeamChangeInfo);
		os.WriteString(v.TeamName);
		os.WriteString(v.password);
    }

	/// <summary>
	/// Reads the nested change info first because Write put it first; the strings follow it in the
	/// stream.
	/// </summary>
	public static void Read(Packet ins, out STeamInfo v)
    {
		v = new STeamInfo();
		STeamChangeInfo.Read(ins, out v.TeamChangeInfo);
		v.TeamName = ins.ReadString();
		v.password = ins.ReadString();
    }
}

public class vectorTeamInfos : ArrayList
{
	public vectorTeamInfos()
	{
	}
	public static void Write(Packet os, vectorTeamInfos v)
	{
		os.WriteInt(v.Count);
		foreach(STeamInfo v_v in v) 
		{
			STeamInfo.Write(os, v_v);
		}
	}
	/// <summary>
	/// Builds each element, nested change info included, before adding it, so the list keeps the
	/// order the elements were written in.
	/// </summary>
	public static void Read(Packet ins, out vectorTeamInfos v)
	{
		v = new vectorTeamInfos();
		int len = ins.ReadInt();
		for(int i = 0; i < len; i++)
		{
			STeamInfo v_v;
			STeamInfo.Read(ins, out v_v);
			v.Add(v_v);
		}
	}
}
