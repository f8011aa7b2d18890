/*
 * Defines the wire records for guild, player, item, bag, map-cooldown and mail data, each with a
 * static Write that puts its fields into a Packet and a static Read that builds a new instance
 * from one. Nested records are handled by calling the nested type's own Write or Read at the
 * matching position, so one top-level call walks the whole tree depth first. Collections are
 * either ArrayList subclasses, written as a count followed by the elements, or Dictionary
 * subclasses, written as a count followed by key and value pairs. The enum-like classes wrap a
 * single int with named constants. For every type, Read must consume fields in exactly the order
 * Write produced them, or every later field is misread.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one int; its Write and Read pair is the simplest form of the pattern the other records
/// repeat.
/// </summary>
public class SGuildAbilityInfo
{
    public	int	abilityID;
    public	SGuildAbilityInfo() 
	{
		
		
    }

    /// <summary>
    /// No length or type tag is written, so the reader has to know this record comes next in the
    /// stream.
    /// </summary>
    public static void Write(Packet os, SGuildAbilityInfo v)
    {
        os.WriteInt(v.abilityID); 
    }
    public static void Read(Packet ins, out SGuildAbilityInfo v)
    {
        // Read always allocates a fresh instance and overwrites every field, so constructor
        // defaults only matter for instances built locally.
        v = new SGuildAbilityInfo();
        v.abilityID = ins.ReadInt(); 	
    }
}
/// <summary>
/// The stream layout is count, then key and value for each entry; for example, entries 5 and 9
/// whose abilityID equal their keys are written as 2, 5, 5, 9, 9.
/// </summary>
public class mapGuildAbilityInfos : Dictionary<int,SGuildAbilityInfo>
{
    public static void Write(Packet os, mapGuildAbilityInfos v)
    {
        os.WriteInt(v.Count);
        // Dictionary enumeration order is not specified, so two maps with equal contents may write
        // their pairs in different orders; Read rebuilds by key, so the order does not matter to
        // the result.
        foreach (KeyValuePair<int,SGuildAbilityInfo>  pair in v)
        {
            os.WriteInt(pair.Key);//write out the key
            SGuildAbilityInfo.Write(os, pair.Value);
        }
    }
    public static void Read(Packet ins, out mapGuildAbilityInfos v)
    {
        v = new mapGuildAbilityInfos();
        // A count of zero or less skips the loop and yields an empty map.
        int count = ins.ReadInt();
        for (int i = 0; i < count; ++i)
        {
            // The key is read separately from the value, and nothing checks it against the
            // abilityID inside the value, so the two can differ.
            int key=ins.ReadInt();//read the key
            SGuildAbilityInfo t;
            SGuildAbilityInfo.Read(ins, out t);
            // Dictionary.Add throws ArgumentException on a repeated key, so a stream with a
            // duplicate key stops the read there.
            v.Add(key, t);
        }
    }
}//end struct SGuildAbilityInfo


/// <summary>
/// Holds an int mapID and a uint limitCount, written in that order.
/// </summary>
public class SGuildPvEMapInfo
{
    public	int	mapID;
    public	uint	limitCount;
    public	SGuildPvEMapInfo() 
	{
		
		
		limitCount=0;
    }

    /// <summary>
    /// Write order is the int, then the uint; Read below mirrors it.
    /// </summary>
    public static void Write(Packet os, SGuildPvEMapInfo v)
    {
        os.WriteInt(v.mapID); 		
        os.WriteUint(v.limitCount); 
    }
    public static void Read(Packet ins, out SGuildPvEMapInfo v)
    {
        v = new SGuildPvEMapInfo();
        v.mapID = ins.ReadInt(); 		
        v.limitCount = ins.ReadUint(); 	
    }
}
/// <summary>
/// Uses the same count, key and value layout as mapGuildAbilityInfos, with a SGuildPvEMapInfo as
/// each value.
/// </summary>
public class mapGuildPvEMapInfos : Dictionary<int,SGuildPvEMapInfo>
{
    public static void Write(Packet os, mapGuildPvEMapInfos v)
    {
        os.WriteInt(v.Count);
        foreach (KeyValuePair<int,SGuildPvEMapInfo>  pair in v)
        {
            os.WriteInt(pair.Key);//write out the key
            SGuildPvEMapInfo.Write(os, pair.Value);
        }
    }
    public static void Read(Packet ins, out mapGuildPvEMapInfos v)
    {
        v = new mapGuildPvEMapInfos();
        int count = ins.ReadInt();
        for (int i = 0; i < count; ++i)
        {
            // Like the ability map, this key is not compared with the mapID stored in the value.
            int key=ins.ReadInt();//read the key
            SGuildPvEMapInfo t;
            SGuildPvEMapInfo.Read(ins, out t);
            v.Add(key, t);
        }
    }
}//end struct SGuildPvEMapInfo


/// <summary>
/// Holds a long day and a uint leftspirit; it is embedded inline in SGuildDetailsInfo with no count
/// or marker of its own.
/// </summary>
public class SGuildSpiritLimitInfo
{
    public	long	day;
    public	uint	leftspirit;
    public	SGuildSpiritLimitInfo() 
	{
		
		
		day=0;
		leftspirit=0;
    }

    public static void Write(Packet os, SGuildSpiritLimitInfo v)
    {
        os.WriteLong(v.day); 		
        os.WriteUint(v.leftspirit); 
    }
    public static void Read(Packet ins, out SGuildSpiritLimitInfo v)
    {
        v = new SGuildSpiritLimitInfo();
        v.day = ins.ReadLong(); 		
        v.leftspirit = ins.ReadUint(); 	
    }
}
/// <summary>
/// Holds 17 fields: ints, longs and strings, interleaved in a fixed order that Write and Read both
/// follow.
/// </summary>
public class SGuildInfo
{
    public	int	guildID;
    /// <summary>
    /// Strings start as string.Empty rather than null, so an instance built locally has a value in
    /// every string field before Write runs.
    /// </summary>
    public	string	guildName = string.Empty;
    public	int	guildBadge;
    public	int	power;
    public	long	createtime;
    public	string	crateNickname = string.Empty;
    public	string	introduction = string.Empty;
    public	int	currentNum;
    public	int	maxNum;
    public	int	level;
    public	long	exp;
    public	int	headerID;
    public	string	headerNickname = string.Empty;
    public	string	guildBoard = string.Empty;
    public	int	rank;
    public	int	tournamentScore;
    public	int	guildwingID;
    /// <summary>
    /// Gives guildBadge 1 and power 10 as defaults; the other value fields keep the language
    /// default of zero.
    /// </summary>
    public	SGuildInfo() 
	{
		guildID=0;
		
		guildBadge=1;
		power=10;
		
		
		
		
		
		
		
		
		
		
		tournamentScore=0;
		guildwingID=0;
    }

    /// <summary>
    /// Adding or moving a field means changing this method and Read at the same position, since the
    /// stream has no field names or tags.
    /// </summary>
    public static void Write(Packet os, SGuildInfo v)
    {
        os.WriteInt(v.guildID); 		
        os.WriteString(v.guildName); 		
        os.WriteInt(v.guildBadge); 		
        os.WriteInt(v.power); 		
        os.WriteLong(v.createtime); 		
        os.WriteString(v.crateNickname); 		
        os.WriteString(v.introduction); 		
        os.WriteInt(v.currentNum); 		
        os.WriteInt(v.maxNum); 		
        os.WriteInt(v.level); 		
        os.WriteLong(v.exp); 		
        os.WriteInt(v.headerID); 		
        os.WriteString(v.headerNickname); 		
        os.WriteString(v.guildBoard); 		
        os.WriteInt(v.rank); 		
        os.WriteInt(v.tournamentScore); 		
        os.WriteInt(v.guildwingID); 
    }
    public static void Read(Packet ins, out SGuildInfo v)
    {
        v = new SGuildInfo();
        v.guildID = ins.ReadInt(); 		
        v.guildName = ins.ReadString(); 		
        v.guildBadge = ins.ReadInt(); 		
        v.power = ins.ReadInt(); 		
        v.createtime = ins.ReadLong(); 		
        v.crateNickname = ins.ReadString(); 		
        v.introduction = ins.ReadString(); 		
        v.currentNum = ins.ReadInt(); 		
        v.maxNum = ins.ReadInt(); 		
        v.level = ins.ReadInt(); 		
        v.exp = ins.ReadLong(); 		
        v.headerID = ins.ReadInt(); 		
        v.headerNickname = ins.ReadString(); 		
        v.guildBoard = ins.ReadString(); 		
        v.rank = ins.ReadInt(); 		
        v.tournamentScore = ins.ReadInt(); 		
        v.guildwingID = ins.ReadInt(); 	
    }
}
/// <summary>
/// ArrayList is untyped, so the foreach casts each element to SGuildInfo, and an element of any
/// other type throws InvalidCastException during Write.
/// </summary>
public class vectorGuildInfos : ArrayList
{
    public static void Write(Packet os, vectorGuildInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SGuildInfo p in v)
        {
            SGuildInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorGuildInfos v)
    {
        v = new vectorGuildInfos();
        // A count of zero or less gives an empty list; otherwise exactly that many SGuildInfo
        // records are read back to back.
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SGuildInfo p;
            SGuildInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// Combines two uints, an inline spirit-limit record and three count-prefixed maps; the constructor
/// sets only the two uints, leaving the four reference fields null until assigned or filled by
/// Read.
/// </summary>
public class SGuildDetailsInfo
{
    public	uint	guildSpirit;
    public	uint	guildunlockpoint;
    public	SGuildSpiritLimitInfo	dayguildSpiritlimit;
    public	mapGuildUnlockItemInfos	unlockiteminfos;
    public	mapGuildAbilityInfos	unlockabilityinfos;
    public	mapGuildPvEMapInfos	unlockpvemapinfos;
    public	SGuildDetailsInfo() 
	{
		
		guildSpirit=0;
		guildunlockpoint=0;
		
		
		
		
		
    }

    /// <summary>
    /// The stream is the two uints, then day and leftspirit, then each map's count and pairs in
    /// turn; the nested Write methods shown here read v's members at once, so those fields must be
    /// assigned first.
    /// </summary>
    public static void Write(Packet os, SGuildDetailsInfo v)
    {
        os.WriteUint(v.guildSpirit); 		
        os.WriteUint(v.guildunlockpoint); 		
        SGuildSpiritLimitInfo.Write(os, v.dayguildSpiritlimit); 		
        mapGuildUnlockItemInfos.Write(os, v.unlockiteminfos); 		
        mapGuildAbilityInfos.Write(os, v.unlockabilityinfos); 		
        mapGuildPvEMapInfos.Write(os, v.unlockpvemapinfos); 
    }
    public static void Read(Packet ins, out SGuildDetailsInfo v)
    {
        // Passing fields as out arguments lets each nested Read assign its new object straight
        // into this instance.
        v = new SGuildDetailsInfo();
        v.guildSpirit = ins.ReadUint(); 		
        v.guildunlockpoint = ins.ReadUint(); 		
        SGuildSpiritLimitInfo.Read(ins, out v.dayguildSpiritlimit); 		
        mapGuildUnlockItemInfos.Read(ins, out v.unlockiteminfos); 		
        mapGuildAbilityInfos.Read(ins, out v.unlockabilityinfos); 		
        mapGuildPvEMapInfos.Read(ins, out v.unlockpvemapinfos); 	
    }
}
/// <summary>
/// Wraps an int with named constants 0 to 3; _value is not limited to those constants, and Read or
/// Set can store any int.
/// </summary>
public class GuildOfficialLevelEnum
{
	public const int GuildOfficialLevel_None=0;
	public const int GuildOfficialLevel_Header=1;
	public const int GuildOfficialLevel_VP=2;
	public const int GuildOfficialLevel_Common=3;

    private int _value;

    public GuildOfficialLevelEnum() 
	{ 
		_value = 0; 
	}
    public GuildOfficialLevelEnum(int v) 
	{ 
		_value = v; 
	}

    /// <summary>
    /// The parameter is named ins, but this method writes; the direction follows the method, not
    /// the parameter name, and the same holds for the os parameter of Read.
    /// </summary>
    public static void Write(Packet ins, GuildOfficialLevelEnum v) 
	{ 
		ins.WriteInt(v._value); 
	}
    public static void Read(Packet os, out GuildOfficialLevelEnum v)
    {
        v = new GuildOfficialLevelEnum();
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
    /// Returns the number as decimal text, not the constant's name; for example, a value of
    /// GuildOfficialLevel_Header gives "1".
    /// </summary>
    public string GetString() 
	{ 
		return _value.ToString(); 
	}
}
/// <summary>
/// Holds a member's ten fields, ending with userType, whose wire form is decided by EUserType's own
/// Write and Read.
/// </summary>
public class SGuildPlayerInfo
{
    public	int	charID;
    public	string	nickname = string.Empty;
    public	int	level;
    public	int	power;
    public	int	pvprank;
    public	int	privilege;
    public	int	score;
    public	long	jointime;
    public	long	lasttime;
    public	EUserType	userType;
    /// <summary>
    /// Only charID, level (1) and score (0) are set here; userType stays null until assigned or
    /// read.
    /// </summary>
    public	SGuildPlayerInfo() 
	{
		charID=0;
		
		level=1;
		
		
		
		score=0;
		
		
		
    }

    public static void Write(Packet os, SGuildPlayerInfo v)
    {
        os.WriteInt(v.charID); 		
        os.WriteString(v.nickname); 		
        os.WriteInt(v.level); 		
        os.WriteInt(v.power); 		
        os.WriteInt(v.pvprank); 		
        os.WriteInt(v.privilege); 		
        os.WriteInt(v.score); 		
        os.WriteLong(v.jointime); 		
        os.WriteLong(v.lasttime); 		
        // userType is the last field, written after the two long timestamps.
        EUserType.Write(os, v.userType); 
    }
    public static void Read(Packet ins, out SGuildPlayerInfo v)
    {
        v = new SGuildPlayerInfo();
        v.charID = ins.ReadInt(); 		
        v.nickname = ins.ReadString(); 		
        v.level = ins.ReadInt(); 		
        v.power = ins.ReadInt(); 		
        v.pvprank = ins.ReadInt(); 		
        v.privilege = ins.ReadInt(); 		
        v.score = ins.ReadInt(); 		
        v.jointime = ins.ReadLong(); 		
        v.lasttime = ins.ReadLong(); 		
        EUserType.Read(ins, out v.userType); 	
    }
}
/// <summary>
/// Writes count and then bare records; mapGuildPlayerInfos below uses the same record layout but
/// puts an int key before each one.
/// </summary>
public class vectorGuildPlayerInfos : ArrayList
{
    public static void Write(Packet os, vectorGuildPlayerInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SGuildPlayerInfo p in v)
        {
            SGuildPlayerInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorGuildPlayerInfos v)
    {
        v = new vectorGuildPlayerInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SGuildPlayerInfo p;
            SGuildPlayerInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
public class mapGuildPlayerInfos : Dictionary<int,SGuildPlayerInfo>
{
    public static void Write(Packet os, mapGuildPlayerInfos v)
    {
        os.WriteInt(v.Count);
        foreach (KeyValuePair<int,SGuildPlayerInfo>  pair in v)
        {
            os.WriteInt(pair.Key);//write out the key
            SGuildPlayerInfo.Write(os, pair.Value);
        }
    }
    public static void Read(Packet ins, out mapGuildPlayerInfos v)
    {
        v = new mapGuildPlayerInfos();
        int count = ins.ReadInt();
        for (int i = 0; i < count; ++i)
        {
            // The key is not checked against the charID inside the record.
            int key=ins.ReadInt();//read the key
            SGuildPlayerInfo t;
            SGuildPlayerInfo.Read(ins, out t);
            v.Add(key, t);
        }
    }
}//end struct SGuildPlayerInfo


/// <summary>
/// Holds five fields, all ints except guildName.
/// </summary>
public class SGuildLeaderboardInfo
{
    public	int	rank;
    public	int	guildID;
    public	string	guildName = string.Empty;
    public	int	guildBadge;
    public	int	score;
    public	SGuildLeaderboardInfo() 
	{
		rank=0;
		guildID=0;
		
		// guildBadge defaults to 1, the same default SGuildInfo uses.
		guildBadge=1;
		score=0;
		
    }

    public static void Write(Packet os, SGuildLeaderboardInfo v)
    {
        os.WriteInt(v.rank); 		
        os.WriteInt(v.guildID); 		
        os.WriteString(v.guildName); 		
        os.WriteInt(v.guildBadge); 		
        os.WriteInt(v.score); 
    }
    public static void Read(Packet ins, out SGuildLeaderboardInfo v)
    {
        v = new SGuildLeaderboardInfo();
        v.rank = ins.ReadInt(); 		
        v.guildID = ins.ReadInt(); 		
        v.guildName = ins.ReadString(); 		
        v.guildBadge = ins.ReadInt(); 		
        v.score = ins.ReadInt(); 	
    }
}
public class vectorGuildLeaderboardInfos : ArrayList
{
    public static void Write(Packet os, vectorGuildLeaderboardInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SGuildLeaderboardInfo p in v)
        {
            SGuildLeaderboardInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorGuildLeaderboardInfos v)
    {
        v = new vectorGuildLeaderboardInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SGuildLeaderboardInfo p;
            SGuildLeaderboardInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// Its first five fields match the first five of SGuildPlayerInfo, but userType follows pvprank
/// directly, so the two records cannot be read in place of each other.
/// </summary>
public class SGuildApplyPlayerInfo
{
    public	int	charID;
    public	string	nickname = string.Empty;
    public	int	level;
    public	int	power;
    public	int	pvprank;
    public	EUserType	userType;
    public	SGuildApplyPlayerInfo() 
	{
		charID=0;
		
		level=1;
		
		
		
    }

    public static void Write(Packet os, SGuildApplyPlayerInfo v)
    {
        os.WriteInt(v.charID); 		
        os.WriteString(v.nickname); 		
        os.WriteInt(v.level); 		
        os.WriteInt(v.power); 		
        os.WriteInt(v.pvprank); 		
        EUserType.Write(os, v.userType); 
    }
    public static void Read(Packet ins, out SGuildApplyPlayerInfo v)
    {
        v = new SGuildApplyPlayerInfo();
        v.charID = ins.ReadInt(); 		
        v.nickname = ins.ReadString(); 		
        v.level = ins.ReadInt(); 		
        v.power = ins.ReadInt(); 		
        v.pvprank = ins.ReadInt(); 		
        EUserType.Read(ins, out v.userType); 	
    }
}
/// <summary>
/// Uses the same count and element layout as the other ArrayList wrappers, with
/// SGuildApplyPlayerInfo elements.
/// </summary>
public class vectorGuildApplyPlayerInfos : ArrayList
{
    public static void Write(Packet os, vectorGuildApplyPlayerInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SGuildApplyPlayerInfo p in v)
        {
            SGuildApplyPlayerInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorGuildApplyPlayerInfos v)
    {
        v = new vectorGuildApplyPlayerInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SGuildApplyPlayerInfo p;
            SGuildApplyPlayerInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// Keys are ints written before each record; a repeated key in the stream makes Add throw during
/// Read.
/// </summary>
public class mapGuildApplyPlayerInfos : Dictionary<int,SGuildApplyPlayerInfo>
{
    public static void Write(Packet os, mapGuildApplyPlayerInfos v)
    {
        os.WriteInt(v.Count);
        foreach (KeyValuePair<int,SGuildApplyPlayerInfo>  pair in v)
        {
            os.WriteInt(pair.Key);//write out the key
            SGuildApplyPlayerInfo.Write(os, pair.Value);
        }
    }
    public static void Read(Packet ins, out mapGuildApplyPlayerInfos v)
    {
        v = new mapGuildApplyPlayerInfos();
        int count = ins.ReadInt();
        for (int i = 0; i < count; ++i)
        {
            int key=ins.ReadInt();//read the key
            SGuildApplyPlayerInfo t;
            SGuildApplyPlayerInfo.Read(ins, out t);
            v.Add(key, t);
        }
    }
}//end struct SGuildApplyPlayerInfo


/// <summary>
/// Holds 20 fields that mix ints, strings, bools, a uint and a closing float; each is written with
/// the Packet method matching its C# type.
/// </summary>
public class SItemPrototype
{
    public	int	ID;
    public	string	Name = string.Empty;
    public	string	PicID = string.Empty;
    public	int	Level;
    public	string	Des = string.Empty;
    public	int	CoinSell;
    public	bool	Bind;
    public	bool	CanTransaction;
    public	uint	Accumulation;
    public	int	LevelRequirement;
    public	int	PvPRequirement;
    public	int	CharacterLimit;
    public	int	Type;
    public	int	SubType;
    public	int	EquipPoint;
    public	int	SetID;
    public	int	MaxCount;
    public	int	LimitedTime;
    public	bool	CanLimitedOfffer;
    public	float	Param;
    public	SItemPrototype() 
	{
		ID=0;
		
		
		
		
		// The bools are set to false, which is already their language default.
		Bind=false;
		CanTransaction=false;
		
		
		
		
		
		
		
		
		
		
		CanLimitedOfffer=false;
		
    }

    public static void Write(Packet os, SItemPrototype v)
    {
        os.WriteInt(v.ID); 		
        os.WriteString(v.Name); 		
        os.WriteString(v.PicID); 		
        os.WriteInt(v.Level); 		
        os.WriteString(v.Des); 		
        os.WriteInt(v.CoinSell); 		
        os.WriteBool(v.Bind); 		
        os.WriteBool(v.CanTransaction); 		
        os.WriteUint(v.Accumulation); 		
        os.WriteInt(v.LevelRequirement); 		
        os.WriteInt(v.PvPRequirement); 		
        os.WriteInt(v.CharacterLimit); 		
        os.WriteInt(v.Type); 		
        os.WriteInt(v.SubType); 		
        os.WriteInt(v.EquipPoint); 		
        os.WriteInt(v.SetID); 		
        os.WriteInt(v.MaxCount); 		
        os.WriteInt(v.LimitedTime); 		
        os.WriteBool(v.CanLimitedOfffer); 		
        // Param is the only float and comes last, so Read must also end with ReadFloat.
        os.WriteFloat(v.Param); 
    }
    public static void Read(Packet ins, out SItemPrototype v)
    {
        v = new SItemPrototype();
        v.ID = ins.ReadInt(); 		
        v.Name = ins.ReadString(); 		
        v.PicID = ins.ReadString(); 		
        v.Level = ins.ReadInt(); 		
        v.Des = ins.ReadString(); 		
        v.CoinSell = ins.ReadInt(); 		
        v.Bind = ins.ReadBool(); 		
        v.CanTransaction = ins.ReadBool(); 		
        v.Accumulation = ins.ReadUint(); 		
        v.LevelRequirement = ins.ReadInt(); 		
        v.PvPRequirement = ins.ReadInt(); 		
        v.CharacterLimit = ins.ReadInt(); 		
        v.Type = ins.ReadInt(); 		
        v.SubType = ins.ReadInt(); 		
        v.EquipPoint = ins.ReadInt(); 		
        v.SetID = ins.ReadInt(); 		
        v.MaxCount = ins.ReadInt(); 		
        v.LimitedTime = ins.ReadInt(); 		
        v.CanLimitedOfffer = ins.ReadBool(); 		
        v.Param = ins.ReadFloat(); 	
    }
}
/// <summary>
/// Holds nine fields: an int ID, two strings, an int CurrencyType, four uints and a closing bool.
/// </summary>
public class SShopItemPrototype
{
    public	int	ID;
    public	string	Name = string.Empty;
    public	string	SaleDes = string.Empty;
    public	int	CurrencyType;
    public	uint	Gold;
    public	uint	Coin;
    public	uint	LevelLimit;
    public	uint	Discount;
    public	bool	CostFree;
    public	SShopItemPrototype() 
	{
		ID=0;
		
		
		
		CostFree=false;
		
		
		
		
    }

    public static void Write(Packet os, SShopItemPrototype v)
    {
        os.WriteInt(v.ID); 		
        os.WriteString(v.Name); 		
        os.WriteString(v.SaleDes); 		
        os.WriteInt(v.CurrencyType); 		
        os.WriteUint(v.Gold); 		
        os.WriteUint(v.Coin); 		
        os.WriteUint(v.LevelLimit); 		
        os.WriteUint(v.Discount); 		
        os.WriteBool(v.CostFree); 
    }
    public static void Read(Packet ins, out SShopItemPrototype v)
    {
        v = new SShopItemPrototype();
        v.ID = ins.ReadInt(); 		
        v.Name = ins.ReadString(); 		
        v.SaleDes = ins.ReadString(); 		
        v.CurrencyType = ins.ReadInt(); 		
        v.Gold = ins.ReadUint(); 		
        v.Coin = ins.ReadUint(); 		
        v.LevelLimit = ins.ReadUint(); 		
        v.Discount = ins.ReadUint(); 		
        v.CostFree = ins.ReadBool(); 	
    }
}
/// <summary>
/// Identifies an item by three parts, two ushorts and a uint, written in that order; each ushort
/// part is limited to the range 0 to 65535.
/// </summary>
public class ItemGuid
{
    public	ushort	worldID;
    public	ushort	gameID;
    public	uint	serialID;
    public	ItemGuid() 
	{
		worldID=0;
		gameID=0;
		serialID=0;
    }

    public static void Write(Packet os, ItemGuid v)
    {
        os.WriteUshort(v.worldID); 		
        os.WriteUshort(v.gameID); 		
        os.WriteUint(v.serialID); 
    }
    public static void Read(Packet ins, out ItemGuid v)
    {
        v = new ItemGuid();
        v.worldID = ins.ReadUshort(); 		
        v.gameID = ins.ReadUshort(); 		
        v.serialID = ins.ReadUint(); 	
    }
}
/// <summary>
/// Wraps an int with two groups of constants; Read and Set do not check the value against either
/// group.
/// </summary>
public class SItemAttribTypeEnum
{
	/// <summary>
	/// These three values are powers of two and share the numbers 1, 2 and 4 with SITEMATTR_HP,
	/// SITEMATTR_PHYATK and SITEMATTR_PHYDEF, so a stored int alone does not show which group it
	/// came from.
	/// </summary>
	public const int SItemAttribType_HpBonus = 1, SItemAttribType_AttackBonus = 2, SItemAttribType_DenfenceBonus = 4;
	public const int SITEMATTR_NULL=0;
	public const int SITEMATTR_HP=1;
	public const int SITEMATTR_PHYATK=2;
	public const int SITEMATTR_MAGICATK=3;
	public const int SITEMATTR_PHYDEF=4;
	public const int SITEMATTR_MAGICDEF=5;
	public const int SITEMATTR_HURT=6;
	public const int SITEMATTR_DODGE=7;
	public const int SITEMATTR_ATKCRITICAL=8;
	public const int SITEMATTR_EXP=9;
	public const int SITEMATTR_AP=10;
	public const int SITEMATTR_HOMEPOSX=11;
	public const int SITEMATTR_HOMEPOSY=12;
	public const int SITEMATTR_TIME=13;
	public const int SITEMATTR_SKIN=14;
	public const int SITEMATTR_DURABILITY=15;
	/// <summary>
	/// SITEMATTR_MAX is one more than the highest listed id, 15.
	/// </summary>
	public const int SITEMATTR_MAX=16;

    private int _value;

    public SItemAttribTypeEnum() 
	{ 
		_value = 0; 
	}
    public SItemAttribTypeEnum(int v) 
	{ 
		_value = v; 
	}

    public static void Write(Packet ins, SItemAttribTypeEnum v) 
	{ 
		ins.WriteInt(v._value); 
	}
    public static void Read(Packet os, out SItemAttribTypeEnum v)
    {
        v = new SItemAttribTypeEnum();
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
/// attrID is a byte (0 to 255) and attrVal a ushort (0 to 65535), so values outside those ranges
/// cannot be held; every SITEMATTR id fits in the byte.
/// </summary>
public class SItemAttributeInfo
{
    public	byte	attrID;
    public	ushort	attrVal;
    public	SItemAttributeInfo() 
	{
		attrID=0;
		attrVal=0;
    }

    public static void Write(Packet os, SItemAttributeInfo v)
    {
        os.WriteByte(v.attrID); 		
        os.WriteUshort(v.attrVal); 
    }
    public static void Read(Packet ins, out SItemAttributeInfo v)
    {
        v = new SItemAttributeInfo();
        v.attrID = ins.ReadByte(); 		
        v.attrVal = ins.ReadUshort(); 	
    }
}
/// <summary>
/// Each element is written as its byte and ushort after the int count; zero elements write only the
/// count.
/// </summary>
public class vectorSItemAttributeInfos : ArrayList
{
    public static void Write(Packet os, vectorSItemAttributeInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SItemAttributeInfo p in v)
        {
            SItemAttributeInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorSItemAttributeInfos v)
    {
        v = new vectorSItemAttributeInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SItemAttributeInfo p;
            SItemAttributeInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// count and level default to 1; guid and both attribute lists stay null until assigned or read,
/// and Write passes them on as they are.
/// </summary>
public class SItemInfo
{
    public	int	ID;
    public	ItemGuid	guid;
    public	int	slot;
    public	int	count;
    public	byte	level;
    public	ushort	flag;
    public	long	validTime;
    public	uint	durability;
    public	vectorSItemAttributeInfos	property;
    public	vectorSItemAttributeInfos	specialproperty;
    public	SItemInfo() 
	{
		ID=0;
		
		slot=0;
		count=1;
		level=1;
		flag=0;
		
		
		durability=0;
		
		
    }

    public static void Write(Packet os, SItemInfo v)
    {
        os.WriteInt(v.ID); 		
        // The guid is written inline with no count or marker, between ID and slot.
        ItemGuid.Write(os, v.guid); 		
        os.WriteInt(v.slot); 		
        os.WriteInt(v.count); 		
        os.WriteByte(v.level); 		
        os.WriteUshort(v.flag); 		
        os.WriteLong(v.validTime); 		
        os.WriteUint(v.durability); 		
        // Each list carries its own count; for example, two attributes in property and none in
        // specialproperty give 2, then two byte and ushort pairs, then 0.
        vectorSItemAttributeInfos.Write(os, v.property); 		
        vectorSItemAttributeInfos.Write(os, v.specialproperty); 
    }
    public static void Read(Packet ins, out SItemInfo v)
    {
        v = new SItemInfo();
        v.ID = ins.ReadInt(); 		
        ItemGuid.Read(ins, out v.guid); 		
        v.slot = ins.ReadInt(); 		
        v.count = ins.ReadInt(); 		
        v.level = ins.ReadByte(); 		
        v.flag = ins.ReadUshort(); 		
        v.validTime = ins.ReadLong(); 		
        v.durability = ins.ReadUint(); 		
        vectorSItemAttributeInfos.Read(ins, out v.property); 		
        vectorSItemAttributeInfos.Read(ins, out v.specialproperty); 	
    }
}
/// <summary>
/// Uses the usual count then elements layout; every element must be an SItemInfo or the foreach
/// cast throws.
/// </summary>
public class vectorItemInfos : ArrayList
{
    public static void Write(Packet os, vectorItemInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SItemInfo p in v)
        {
            SItemInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorItemInfos v)
    {
        v = new vectorItemInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SItemInfo p;
            SItemInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// Holds a subset of SItemInfo's fields, but here flag comes before level, whereas SItemInfo writes
/// level first, so the two layouts differ.
/// </summary>
public class SItemShowInfo
{
    public	int	ID;
    public	ushort	flag;
    public	byte	level;
    public	vectorSItemAttributeInfos	property;
    public	vectorSItemAttributeInfos	specialproperty;
    public	SItemShowInfo() 
	{
		ID=0;
		
		flag=0;
		level=1;
		
    }

    public static void Write(Packet os, SItemShowInfo v)
    {
        os.WriteInt(v.ID); 		
        os.WriteUshort(v.flag); 		
        os.WriteByte(v.level); 		
        vectorSItemAttributeInfos.Write(os, v.property); 		
        vectorSItemAttributeInfos.Write(os, v.specialproperty); 
    }
    public static void Read(Packet ins, out SItemShowInfo v)
    {
        v = new SItemShowInfo();
        v.ID = ins.ReadInt(); 		
        v.flag = ins.ReadUshort(); 		
        v.level = ins.ReadByte(); 		
        vectorSItemAttributeInfos.Read(ins, out v.property); 		
        vectorSItemAttributeInfos.Read(ins, out v.specialproperty); 	
    }
}
/// <summary>
/// Holds four fields: an int mapID, an int lefttime, a bool and a long lastplaytime.
/// </summary>
public class SMapCDTimeInfo
{
    public	int	mapID;
    public	int	lefttime;
    public	bool	usegold;
    public	long	lastplaytime;
    public	SMapCDTimeInfo() 
	{
		mapID=0;
		
		usegold=false;
		
    }

    public static void Write(Packet os, SMapCDTimeInfo v)
    {
        os.WriteInt(v.mapID); 		
        os.WriteInt(v.lefttime); 		
        os.WriteBool(v.usegold); 		
        os.WriteLong(v.lastplaytime); 
    }
    public static void Read(Packet ins, out SMapCDTimeInfo v)
    {
        v = new SMapCDTimeInfo();
        v.mapID = ins.ReadInt(); 		
        v.lefttime = ins.ReadInt(); 		
        v.usegold = ins.ReadBool(); 		
        v.lastplaytime = ins.ReadLong(); 	
    }
}
/// <summary>
/// Keys are ints written before each record and are not compared with the record's mapID.
/// </summary>
public class mapMapCDTimeInfo : Dictionary<int,SMapCDTimeInfo>
{
    public static void Write(Packet os, mapMapCDTimeInfo v)
    {
        os.WriteInt(v.Count);
        foreach (KeyValuePair<int,SMapCDTimeInfo>  pair in v)
        {
            os.WriteInt(pair.Key);//write out the key
            SMapCDTimeInfo.Write(os, pair.Value);
        }
    }
    public static void Read(Packet ins, out mapMapCDTimeInfo v)
    {
        v = new mapMapCDTimeInfo();
        int count = ins.ReadInt();
        for (int i = 0; i < count; ++i)
        {
            int key=ins.ReadInt();//read the key
            SMapCDTimeInfo t;
            SMapCDTimeInfo.Read(ins, out t);
            v.Add(key, t);
        }
    }
}//end struct SMapCDTimeInfo


/// <summary>
/// capacity is written and read as its own uint and is not compared with the number of items in
/// iteminfos.
/// </summary>
public class SBagInfo
{
    public	byte	bagID;
    public	uint	capacity;
    public	vectorItemInfos	iteminfos;
    public	SBagInfo() 
	{
		bagID=0;
		capacity=0;
		
    }

    public static void Write(Packet os, SBagInfo v)
    {
        os.WriteByte(v.bagID); 		
        os.WriteUint(v.capacity); 		
        vectorItemInfos.Write(os, v.iteminfos); 
    }
    public static void Read(Packet ins, out SBagInfo v)
    {
        v = new SBagInfo();
        v.bagID = ins.ReadByte(); 		
        v.capacity = ins.ReadUint(); 		
        vectorItemInfos.Read(ins, out v.iteminfos); 	
    }
}
/// <summary>
/// Each bag is written in full, including its own item count, so the list is count, then bag,
/// items, bag, items and so on.
/// </summary>
public class vectorBagInfos : ArrayList
{
    public static void Write(Packet os, vectorBagInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SBagInfo p in v)
        {
            SBagInfo.Write(os, p);
        }
    }
    public static void Read(Packet ins, out vectorBagInfos v)
    {
        v = new vectorBagInfos();
        int vcount = ins.ReadInt();
        for (int i = 0; i < vcount; ++i)
        {
            SBagInfo p;
            SBagInfo.Read(ins, out p);
            v.Add(p);
        }
    }
}
/// <summary>
/// Has no explicit constructor, so all four bags are null until assigned or read; they are always
/// written and read in the order equip, base 1, base 2, home.
/// </summary>
public class SBagGroup
{
    public	SBagInfo	equipbag;
    public	SBagInfo	basebag1;
    public	SBagInfo	basebag2;
    public	SBagInfo	homebag;

    public static void Write(Packet os, SBagGroup v)
    {
        SBagInfo.Write(os, v.equipbag); 		
        SBagInfo.Write(os, v.basebag1); 		
        SBagInfo.Write(os, v.basebag2); 		
        SBagInfo.Write(os, v.homebag); 
    }
    public static void Read(Packet ins, out SBagGroup v)
    {
        v = new SBagGroup();
        SBagInfo.Read(ins, out v.equipbag); 		
        SBagInfo.Read(ins, out v.basebag1); 		
        SBagInfo.Read(ins, out v.basebag2); 		
        SBagInfo.Read(ins, out v.homebag); 	
    }
}
/// <summary>
/// Mixes plain ints, a string and nested records; only the equip and home bags are included, not
/// the base bags.
/// </summary>
public class SPlayerHomeInfo
{
    public	int	ID;
    public	string	nickname = string.Empty;
    public	int	avatar;
    public	int	level;
    public	int	pvpRank;
    public	int	win;
    public	int	lose;
    public	int	runaway;
    public	int	fightpower;
    public	vectorSCharacterAttributeInfos	characterAttribute;
    public	SCharacterLeaderboardInfo	leaderboardinfo;
    public	SBagInfo	equipbag;
    public	SBagInfo	homebag;
    public	int	guildID;
    public	SPlayerHomeInfo() 
	{
		// Sets ID, avatar and pvpRank to 0 and level to 1; every reference field except nickname
		// stays null.
		ID=0;
		
		avatar=0;
		level=1;
		pvpRank=0;
		
		
		
		
		
		
		
    }

    public static void Write(Packet os, SPlayerHomeInfo v)
    {
        os.WriteInt(v.ID); 		
        os.WriteString(v.nickname); 		
        os.WriteInt(v.avatar); 		
        os.WriteInt(v.level); 		
        os.WriteInt(v.pvpRank); 		
        os.WriteInt(v.win); 		
        os.WriteInt(v.lose); 		
        os.WriteInt(v.runaway); 		
        os.WriteInt(v.fightpower); 		
        // The wire form of characterAttribute and leaderboardinfo comes from their own types'
        // Write methods, called at this position.
        vectorSCharacterAttributeInfos.Write(os, v.characterAttribute); 		
        SCharacterLeaderboardInfo.Write(os, v.leaderboardinfo); 		
        SBagInfo.Write(os, v.equipbag); 		
        SBagInfo.Write(os, v.homebag); 		
        // guildID is written last, after both bags, so Read can only reach it once both bags have
        // been read in full.
        os.WriteInt(v.guildID); 
    }
    public static void Read(Packet ins, out SPlayerHomeInfo v)
    {
        v = new SPlayerHomeInfo();
        v.ID = ins.ReadInt(); 		
        v.nickname = ins.ReadString(); 		
        v.avatar = ins.ReadInt(); 		
        v.level = ins.ReadInt(); 		
        v.pvpRank = ins.ReadInt(); 		
        v.win = ins.ReadInt(); 		
        v.lose = ins.ReadInt(); 		
        v.runaway = ins.ReadInt(); 		
        v.fightpower = ins.ReadInt(); 		
        vectorSCharacterAttributeInfos.Read(ins, out v.characterAttribute); 		
        SCharacterLeaderboardInfo.Read(ins, out v.leaderboardinfo); 		
        SBagInfo.Read(ins, out v.equipbag); 		
        SBagInfo.Read(ins, out v.homebag); 		
        v.guildID = ins.ReadInt(); 	
    }
}
/// <summary>
/// Wraps an int with constants 0 to 2 and uses the same Get, Set and GetString pattern as the other
/// enum wrappers.
/// </summary>
public class EMailType
{
	public const int eMailType_System=0;
	public const int eMailType_User=1;
	public const int eMailType_Return=2;

    private int _value;

    public EMailType() 
	{ 
		_value = 0; 
	}
    public EMailType(int v) 
	{ 
		_value = v; 
	}

    public static void Write(Packet ins, EMailType v) 
	{ 
		ins.WriteInt(v._value); 
	}
    /// <summary>
    /// Any int in the stream is accepted as is, including values that match none of the three
    /// constants.
    /// </summary>
    public static void Read(Packet os, out EMailType v)
    {
        v = new EMailType();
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
