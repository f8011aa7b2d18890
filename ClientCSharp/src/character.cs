/*
 * Defines the wire records for characters, equipment, attributes, leaderboards and friend lists.
 * Each record has a static Write that appends its fields to a Packet and a static Read that builds
 * a fresh instance from one. Read must consume fields in exactly the order Write emits them, so
 * both sides have to agree field by field. Lists derived from ArrayList and maps derived from
 * Dictionary encode an int count followed by their elements, and nested records and collections
 * delegate to their own Write and Read. Small classes wrapping a single int hold named constants
 * and serialize as that one int.
 */
using System;

/// <summary>
/// Fixed-layout record of two ints followed by two ushorts, written and read in declaration order.
/// </summary>
public class SPlayerSimpleEquipment
{
    public int       part;
    public int       itemID;
    public ushort   itemflag;
    public ushort   itemSkin;

    /// <summary>
    /// Only itemSkin is set explicitly, and the other fields keep their zero defaults until the
    /// caller or Read fills them. Read overwrites every field regardless.
    /// </summary>
    public SPlayerSimpleEquipment ()
    {
        itemSkin = 0;
    }

    /// <summary>
    /// Emits part, itemID, itemflag and itemSkin in that order. v must not be null, because every
    /// field is read from it.
    /// </summary>
    public static void Write (Packet os, SPlayerSimpleEquipment v)
    {
        os.WriteInt(v.part);
        os.WriteInt(v.itemID);
        os.WriteUshort(v.itemflag);
        os.WriteUshort(v.itemSkin);
    }

    /// <summary>
    /// Always allocates a new instance and fills it in the same order Write used. Any change to the
    /// order in one method must be mirrored in the other, or every later field in the packet is
    /// misread.
    /// </summary>
    public static void Read (Packet ins, out SPlayerSimpleEquipment v)
    {
        v = new SPlayerSimpleEquipment();
        v.part = ins.ReadInt();
        v.itemID = ins.ReadInt();
        v.itemflag = ins.ReadUshort();
        v.itemSkin = ins.ReadUshort();
    }
}

/// <summary>
/// Untyped list whose elements are expected to be SPlayerSimpleEquipment. Write casts each element,
/// so adding an object of any other type makes Write throw InvalidCastException.
/// </summary>
public class vectorPlayerSimpleEquipment : System.Collections.ArrayList 
{
    public vectorPlayerSimpleEquipment ()
    {
    }

    /// <summary>
    /// Writes the count first so Read knows how many records follow. For example, two entries
    /// produce the int 2, then the four fields of the first entry, then those of the second.
    /// </summary>
    public static void Write (Packet os, vectorPlayerSimpleEquipment v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SPlayerSimpleEquipment e = (SPlayerSimpleEquipment)it.Current;
            SPlayerSimpleEquipment.Write(os, e);
        }
    }

    /// <summary>
    /// Reads the count, then that many records, appending them in stream order. A count of zero or
    /// a negative count yields an empty list, because the loop body never runs.
    /// </summary>
    public static void Read (Packet ins, out vectorPlayerSimpleEquipment v)
    {
        v = new vectorPlayerSimpleEquipment();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SPlayerSimpleEquipment e;
            SPlayerSimpleEquipment.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// Same shape as the simple equipment record, but the two ushorts are positionX and positionY. The
/// constructor sets nothing, so all fields start at zero.
/// </summary>
public class SPlayerHomeEquipment
{
    public int       part;
    public int       itemID;
    public ushort   positionX;
    public ushort   positionY;

    public SPlayerHomeEquipment ()
    {
    }

    /// <summary>
    /// Field order here is part, itemID, positionX, positionY, and Read below must match it.
    /// </summary>
    public static void Write (Packet os, SPlayerHomeEquipment v)
    {
        os.WriteInt(v.part);
        os.WriteInt(v.itemID);
        os.WriteUshort(v.positionX);
        os.WriteUshort(v.positionY);
    }

    /// <summary>
    /// Builds a new instance and reads the four fields in the order Write emitted them.
    /// </summary>
    public static void Read (Packet ins, out SPlayerHomeEquipment v)
    {
        v = new SPlayerHomeEquipment();
        v.part = ins.ReadInt();
        v.itemID = ins.ReadInt();
        v.positionX = ins.ReadUshort();
        v.positionY = ins.ReadUshort();
    }
}

/// <summary>
/// List of SPlayerHomeEquipment elements. Write casts each element, so other element types cause an
/// InvalidCastException.
/// </summary>
public class vectorPlayerHomeEquipment : System.Collections.ArrayList 
{
    public vectorPlayerHomeEquipment ()
    {
    }

    /// <summary>
    /// Count prefix, then each record through SPlayerHomeEquipment.Write in list order.
    /// </summary>
    public static void Write (Packet os, vectorPlayerHomeEquipment v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SPlayerHomeEquipment e = (SPlayerHomeEquipment)it.Current;
            SPlayerHomeEquipment.Write(os, e);
        }
    }

    /// <summary>
    /// A non-positive count leaves the returned list empty, and each record read is appended in
    /// stream order.
    /// </summary>
    public static void Read (Packet ins, out vectorPlayerHomeEquipment v)
    {
        v = new vectorPlayerHomeEquipment();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SPlayerHomeEquipment e;
            SPlayerHomeEquipment.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// Summary of a character: scalar fields followed by that character's equipment list as the last
/// item on the wire.
/// </summary>
public class SCharacterSimpleData
{
    public int            ID;
    public string       nickName = System.String.Empty;
    public int            avatar;
    public int            level;
    public int            pvprank;
    public bool        valid;
    public bool       retentiontimeover;
    public long        deltime;
    public int		  wingID;
    public int			  guildID;
    /// <summary>
    /// The constructor does not create this list, so it must be assigned before Write, which reads
    /// its Count. Read replaces it with a freshly read list.
    /// </summary>
    public vectorPlayerSimpleEquipment simpleEquipmentlist;

    /// <summary>
    /// pvprank starts at 10 rather than 0. These defaults only matter for instances built locally,
    /// since Read overwrites every field.
    /// </summary>
    public SCharacterSimpleData ()
    {
        ID = 0;
        pvprank = 10;
        wingID = 0;
        guildID = 0;
    }

    /// <summary>
    /// The string sits second, between ID and avatar, and the two bools come before the long
    /// deltime. Read must consume them in the same positions.
    /// </summary>
    public static void Write (Packet os, SCharacterSimpleData v)
    {
        os.WriteInt(v.ID);
        os.WriteString(v.nickName);
        os.WriteInt(v.avatar);
        os.WriteInt(v.level);
        os.WriteInt(v.pvprank);
        os.WriteBool(v.valid);
        os.WriteBool(v.retentiontimeover);
        os.WriteLong(v.deltime);
        os.WriteInt(v.wingID);
        os.WriteInt(v.guildID);
        vectorPlayerSimpleEquipment.Write(os, v.simpleEquipmentlist);
    }

    /// <summary>
    /// Starts from a constructed instance, so the default pvprank of 10 is overwritten by the value
    /// read from the packet.
    /// </summary>
    public static void Read (Packet ins, out SCharacterSimpleData v)
    {
        v = new SCharacterSimpleData();
        v.ID = ins.ReadInt();
        v.nickName = ins.ReadString();
        v.avatar = ins.ReadInt();
        v.level = ins.ReadInt();
        v.pvprank = ins.ReadInt();
        v.valid = ins.ReadBool();
        v.retentiontimeover  = ins.ReadBool();
        v.deltime = ins.ReadLong();
        v.wingID = ins.ReadInt();
        v.guildID = ins.ReadInt();
        // The equipment list is read last, so its count is only reached after all ten scalar
        // fields have been consumed.
        vectorPlayerSimpleEquipment.Read(ins, out v.simpleEquipmentlist);
    }
}

/// <summary>
/// List of SCharacterSimpleData. Each element's own Write also writes its nested equipment list, so
/// entries vary in encoded length.
/// </summary>
public class vectorCharSimpleData : System.Collections.ArrayList 
{
    public vectorCharSimpleData ()
    {
    }

    /// <summary>
    /// Writes the count, then each character record in turn, including that record's nested
    /// equipment list.
    /// </summary>
    public static void Write (Packet os, vectorCharSimpleData v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SCharacterSimpleData e = (SCharacterSimpleData)it.Current;
            SCharacterSimpleData.Write(os, e);
        }
    }

    /// <summary>
    /// Because each record carries its own length-prefixed equipment list, a misread count in any
    /// nested list shifts every character read after it.
    /// </summary>
    public static void Read (Packet ins, out vectorCharSimpleData v)
    {
        v = new vectorCharSimpleData();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SCharacterSimpleData e;
            SCharacterSimpleData.Read(ins, out e);
            v.Add(e);
        }
    }
}
 

/// <summary>
/// Wraps one int and names rarity values 0 through 4. _value is never checked against these
/// constants, so any int round-trips unchanged.
/// </summary>
public class EItemRarity
{
      							
	public const int		eItemRarity_White				= 0;
	public const int			eItemRarity_Green			    = 1;
	public const int			eItemRarity_Yellow				=2;
	public const int		eItemRarity_Epic			        = 3;
	public const int		eItemRarity_Blue				    = 4;
	/// <summary>
	/// ERARITY_0 through ERARITY_4 are aliases sharing the same values; for example, ERARITY_3
	/// equals eItemRarity_Epic, which is 3.
	/// </summary>
	public const int ERARITY_0 = eItemRarity_White, ERARITY_1 = eItemRarity_Green, ERARITY_2 = eItemRarity_Yellow, ERARITY_3 = eItemRarity_Epic, ERARITY_4 = eItemRarity_Blue;

    private int _value;

    public EItemRarity ()
    {
        _value = 0;
    }

    public EItemRarity (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Writes _value as a single int. Here the parameter named ins is the Packet being written to,
    /// while in Read the one named os is read from.
    /// </summary>
    public static void Write (Packet ins, EItemRarity v)
    {
        ins.WriteInt(v._value);
    }
    /// <summary>
    /// Creates a new wrapper and stores whatever int is read, with no range check.
    /// </summary>
    public static void Read (Packet os, out EItemRarity v)
    {
        v = new EItemRarity();
        v._value = os.ReadInt();
    }

    public int Get ()
    {
        return _value;
    }

    public void Set (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Returns the number in decimal form, not a constant name; a value of 4 gives "4".
    /// </summary>
    public string GetString ()
    {
        return this._value.ToString ();
    }
}

/// <summary>
/// Int wrapper naming home slots: wallpaper is 0, floor is 1, and item slots 1 through 10 take
/// values 2 through 11.
/// </summary>
public class EHomeSlot
{
      							
	public const int		EHomeSlot_WallPaper				= 0;
	public const int			EHomeSlot_Floor				    = 1;
	public const int			EHomeSlot_Item1					=2;
	public const int			EHomeSlot_Item2					=3;
	public const int			EHomeSlot_Item3					=4;
	public const int		EHomeSlot_Item4				        = 5;
	public const int		EHomeSlot_Item5					    = 6;
	public const int			EHomeSlot_Item6					=7;
	public const int			EHomeSlot_Item7				    = 8;
	public const int			EHomeSlot_Item8					=9;
	public const int		EHomeSlot_Item9					    = 10;
	public const int			EHomeSlot_Item10				    = 11;

    private int _value;

    public EHomeSlot ()
    {
        _value = 0;
    }

    public EHomeSlot (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Serialized as one int, the same way as the other wrapper classes in this file.
    /// </summary>
    public static void Write (Packet ins, EHomeSlot v)
    {
        ins.WriteInt(v._value);
    }
    public static void Read (Packet os, out EHomeSlot v)
    {
        v = new EHomeSlot();
        v._value = os.ReadInt();
    }

    public int Get ()
    {
        return _value;
    }

    public void Set (int v)
    {
        _value = v;
    }

    public string GetString ()
    {
        return this._value.ToString ();
    }
}

/// <summary>
/// Int wrapper naming equipment slots 0 through 21: weapons, rings, necklace, belt, suit, wing,
/// reserved slots, six card slots and five booster slots.
/// </summary>
public class EEquipmentSlot
{
      							
	public const int		EEquipSlot_Weapon1				= 0;
	public const int			EEquipSlot_Weapon2				    = 1;
	public const int			EEquipSlot_Ring1					=2;
	public const int			EEquipSlot_Ring2					=3;
	public const int			EEquipSlot_Necklace					=4;
	public const int		EEquipSlot_Belt				        = 5;
	public const int		EEquipSlot_Suit					    = 6;
	public const int			EEquipSlot_Wing					=7;
	/// <summary>
	/// Aliases for existing slot numbers: Weapon is 0, Head 2, Upper 3, Lower 4, Shoe 5, Character
	/// 6 and Wing 7. Code using either naming addresses the same numbers, and value 1 has no alias.
	/// </summary>
	public const int Weapon = EEquipSlot_Weapon1, Head = EEquipSlot_Ring1, Upper = EEquipSlot_Ring2, Lower = EEquipSlot_Necklace, Shoe = EEquipSlot_Belt, Character = EEquipSlot_Suit, Wing = EEquipSlot_Wing;
	/// <summary>
	/// Numbering resumes at 8 after the aliases, since the aliases add no new values.
	/// </summary>
	public const int			EEquipSlot_Reservation2                    = 8;
	public const int			EEquipSlot_Reservation3					=9;
	public const int		EEquipSlot_Reservation4					    = 10;
	public const int			EEquipSlot_Card1				    = 11;
	public const int			EEquipSlot_Card2					=12;
	public const int			EEquipSlot_Card3					=13;
	public const int			EEquipSlot_Card4					=14;
	public const int		EEquipSlot_Card5				        = 15;
	public const int		EEquipSlot_Card6					    = 16;
	public const int			EEquipSlot_Booster1				=17;
	public const int			EEquipSlot_Booster2				    = 18;
	public const int			EEquipSlot_Booster3				=19;
	public const int			EEquipSlot_Booster4					=20;
	public const int			EEquipSlot_Booster5					=21;

    private int _value;

    public EEquipmentSlot ()
    {
        _value = 0;
    }

    public EEquipmentSlot (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Writes the slot number as one int, so values outside 0 through 21 are sent unchanged.
    /// </summary>
    public static void Write (Packet ins, EEquipmentSlot v)
    {
        ins.WriteInt(v._value);
    }
    public static void Read (Packet os, out EEquipmentSlot v)
    {
        v = new EEquipmentSlot();
        v._value = os.ReadInt();
    }

    public int Get ()
    {
        return _value;
    }

    public void Set (int v)
    {
        _value = v;
    }

    public string GetString ()
    {
        return this._value.ToString ();
    }
}

/// <summary>
/// Int wrapper naming equipment parts 0 through 14. EEquipEnd is 15, one past the last part, so a
/// loop from EEquipNull up to but excluding EEquipEnd covers every part.
/// </summary>
public class EEquipmentPart
{
      							
	public const int		EEquipNull				= 0;
	public const int			EEquipWeapon				    = 1;
	public const int			EEquipRing					=2;
	public const int		EEquipNecklace					    = 3;
	public const int			EEquipBelt					=4;
	public const int			EEquipCard					=5;
	public const int			EEquipSuit					=6;
	public const int		EEquipBooster				        = 7;
	public const int		EEquipWing					    = 8;
	public const int			EEquipReservation3					=9;
	public const int		EEquipReservation4				        = 10;
	public const int			EEquipWallpaper				    = 11;
	public const int			EEquipFloor						=12;
	public const int			EEquipHomeItem					=13;
	public const int			EEquipHomeset				    = 14;
	public const int			EEquipEnd					=15;

    private int _value;

    public EEquipmentPart ()
    {
        _value = 0;
    }

    public EEquipmentPart (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Writes the part number as a single int with no range check.
    /// </summary>
    public static void Write (Packet ins, EEquipmentPart v)
    {
        ins.WriteInt(v._value);
    }
    public static void Read (Packet os, out EEquipmentPart v)
    {
        v = new EEquipmentPart();
        v._value = os.ReadInt();
    }

    public int Get ()
    {
        return _value;
    }

    public void Set (int v)
    {
        _value = v;
    }

    public string GetString ()
    {
        return this._value.ToString ();
    }
}

/// <summary>
/// Int wrapper naming attribute kinds. ATTR_MAX is 17, equal to the number of attribute constants
/// before it (0 through 16).
/// </summary>
public class AttribTypeEnum
{
      							
	public const int		ATTR_MAXHP				= 0;
	public const int			ATTR_PHYATK				    = 1;
	public const int			ATTR_MAGICATK					=2;
	public const int			ATTR_PHYDEF					=3;
	public const int			ATTR_MAGICDEF					=4;
	public const int		ATTR_HURT				        = 5;
	public const int		ATTR_DODGE					    = 6;
	public const int			ATTR_ATKCRITICAL					=7;
	public const int			ATTR_EXP				    = 8;
	public const int			ATTR_AP					=9;
	public const int			ATTR_PVPEXP					=10;
	public const int		ATTR_PERMAXHP					    = 11;
	public const int			ATTR_PERPHYATK					=12;
	public const int			ATTR_PERPHYDEF					=13;
	public const int			ATTR_PERAP					=14;
	public const int		ATTR_POWERUP				        = 15;
	public const int		ATTR_PROTECT					    = 16;
	public const int			ATTR_MAX					=17;
	/// <summary>
	/// Longer-named aliases for eleven of the constants; for example, SKILLPOINT equals ATTR_AP (9)
	/// and MAXATTRIBUTE equals ATTR_MAX (17). ATTR_PVPEXP, the ATTR_PER constants, ATTR_POWERUP and
	/// ATTR_PROTECT have no alias here.
	/// </summary>
	public static class Type { public const int MAXHP = ATTR_MAXHP, PHYSICALATTACK = ATTR_PHYATK, MAGICATTACK = ATTR_MAGICATK, PHYSICALDEFENSE = ATTR_PHYDEF, MAGICDEFENSE = ATTR_MAGICDEF, HURT = ATTR_HURT, DODGE = ATTR_DODGE, ATTACKCRITICAL = ATTR_ATKCRITICAL, EXPERIENCEINCREASE = ATTR_EXP, SKILLPOINT = ATTR_AP, MAXATTRIBUTE = ATTR_MAX; }

    private int _value;

    public AttribTypeEnum ()
    {
        _value = 0;
    }

    public AttribTypeEnum (int v)
    {
        _value = v;
    }

    /// <summary>
    /// Writes _value as a single int, like the other wrappers.
    /// </summary>
    public static void Write (Packet ins, AttribTypeEnum v)
    {
        ins.WriteInt(v._value);
    }
    public static void Read (Packet os, out AttribTypeEnum v)
    {
        v = new AttribTypeEnum();
        v._value = os.ReadInt();
    }

    public int Get ()
    {
        return _value;
    }

    public void Set (int v)
    {
        _value = v;
    }

    public string GetString ()
    {
        return this._value.ToString ();
    }
}

/// <summary>
/// One attribute entry: an id byte followed by two unsigned values, base then final.
/// </summary>
public class SCharacterAttributeInfo
{
    /// <summary>
    /// Sent as a single byte, so only ids 0 to 255 can be represented.
    /// </summary>
    public byte      attrID;
    public uint      baseattrVal;
    public uint      finalattrVal;

    public SCharacterAttributeInfo ()
    {
        attrID = 0;
        baseattrVal = 0;
        finalattrVal = 0;
    }

    /// <summary>
    /// Order is attrID, baseattrVal, finalattrVal, and Read must consume the same three fields in
    /// that order.
    /// </summary>
    public static void Write (Packet os, SCharacterAttributeInfo v)
    {
        os.WriteByte(v.attrID);
        os.WriteUint(v.baseattrVal);
        os.WriteUint(v.finalattrVal);
    }

    /// <summary>
    /// Builds a fresh entry and reads the byte and the two uints in the order Write used.
    /// </summary>
    public static void Read (Packet ins, out SCharacterAttributeInfo v)
    {
        v = new SCharacterAttributeInfo();
        v.attrID = ins.ReadByte();
        v.baseattrVal = ins.ReadUint();
        v.finalattrVal = ins.ReadUint();
    }
}

/// <summary>
/// List of SCharacterAttributeInfo entries. Other element types make Write throw
/// InvalidCastException.
/// </summary>
public class vectorSCharacterAttributeInfos : System.Collections.ArrayList 
{
    public vectorSCharacterAttributeInfos ()
    {
    }

    /// <summary>
    /// Count prefix, then each entry in list order.
    /// </summary>
    public static void Write (Packet os, vectorSCharacterAttributeInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SCharacterAttributeInfo e = (SCharacterAttributeInfo)it.Current;
            SCharacterAttributeInfo.Write(os, e);
        }
    }

    /// <summary>
    /// A non-positive count gives an empty list, and entries are appended in stream order.
    /// </summary>
    public static void Read (Packet ins, out vectorSCharacterAttributeInfos v)
    {
        v = new vectorSCharacterAttributeInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SCharacterAttributeInfo e;
            SCharacterAttributeInfo.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// Five leaderboard positions for one character, written as five ints in declaration order.
/// </summary>
public class SCharacterLeaderboardInfo
{				
    public int      rankAtk;
    public int		rankDef;
    public int		rankHp;
    public int		rankFPower;
    public int		rankWin;

    /// <summary>
    /// All ranks start at 1, not 0, for locally built instances; Read overwrites them.
    /// </summary>
    public SCharacterLeaderboardInfo ()
    {
        rankAtk = 1;
        rankDef = 1;
        rankHp = 1;
        rankFPower = 1;
        rankWin = 1;
    }

    /// <summary>
    /// Order is attack, defense, hp, fight power, win, and Read must keep the same sequence.
    /// </summary>
    public static void Write (Packet os, SCharacterLeaderboardInfo v)
    {
        os.WriteInt(v.rankAtk);
        os.WriteInt(v.rankDef);
        os.WriteInt(v.rankHp);
        os.WriteInt(v.rankFPower);
        os.WriteInt(v.rankWin);
    }

    public static void Read (Packet ins, out SCharacterLeaderboardInfo v)
    {
        v = new SCharacterLeaderboardInfo();
        v.rankAtk = ins.ReadInt();
        v.rankDef = ins.ReadInt();
        v.rankHp = ins.ReadInt();
        v.rankFPower = ins.ReadInt();
        v.rankWin = ins.ReadInt();
    }
}

/// <summary>
/// Pair of a long day value and an int count, written in that order.
/// </summary>
public class SDailyLoginRewardData
{
    public long    day				= 0;
    public int		    continuetime    = 0;			//连续登陆发奖励次数

    public SDailyLoginRewardData ()
    {			//上次领取奖励的时间
        this.day 		    = 0;		//日期
        this.continuetime 	    = 0;						//连续登录次数
    }

    /// <summary>
    /// The long is written before the int, and Read expects the same order.
    /// </summary>
    public static void Write (Packet os, SDailyLoginRewardData v)
    {
        os.WriteLong(v.day);
        os.WriteInt(v.continuetime);
    }

    public static void Read (Packet ins, out SDailyLoginRewardData v)
    {
        v = new SDailyLoginRewardData();
        v.day = ins.ReadLong();
        v.continuetime = ins.ReadInt();
    }
}

/// <summary>
/// VIP level as an int followed by a long time value.
/// </summary>
public class SCharacterVIPData
{
    public int viplevel;
    public long vaildtime;

    public SCharacterVIPData ()
    {
        viplevel = 0;
        vaildtime = 0;
    }

    /// <summary>
    /// The int level goes before the long, mirroring Read.
    /// </summary>
    public static void Write (Packet os, SCharacterVIPData v)
    {
        os.WriteInt(v.viplevel);
        os.WriteLong(v.vaildtime);
    }

    public static void Read (Packet ins, out SCharacterVIPData v)
    {
        v = new SCharacterVIPData();
        v.viplevel = ins.ReadInt();
        v.vaildtime = ins.ReadLong();
    }
}
 																							
/// <summary>
/// Full character state: scalar fields interleaved with three nested records (daily reward,
/// leaderboard ranks and VIP data). The nested records sit at fixed points in the stream.
/// </summary>
public class SCharacterInfoBasic
{										
    public int            ID;					// ID
    public string       nickname = System.String.Empty;				//角色昵称
    public int            avatar;			//头像
    public int            level;
    public int				exp;			// 当前经验
    public int				nextexp;			// 下级所需要经验
    /// <summary>
    /// Unsigned 64-bit value, sent with WriteUint64 rather than WriteLong.
    /// </summary>
    public ulong		pvpexp;			//对战经验值
    public int            pvpRank;			//军阶
    public int            status;			// ECharacterStatus
    public int            guildID;			//鬼怪ID
    public string       guildName = System.String.Empty;			// 鬼怪名字
    public bool        firstlogin;		//是否第一次登录
    public bool        valid;			//角色是否有效	
    public long        deltime;		//删除角色的时间
    public int						win;			//胜
    public int						lose;			//负
    public int						runaway;		//败
    public int						fightpower;		//战力
    public SDailyLoginRewardData	lastgetDayReward;
    public int						tutorial;
    public int						curMarketSlotNum;
    public SCharacterLeaderboardInfo leaderboardinfo;
    public int             tournamentScore;
    public int						exploreID;
    public long						exploreTime;
    public long						mutetime;
    public uint                spirit;     //灵力值
    public uint                energy;  //当前体力
    public long                lastupdateenergy;
    public SCharacterVIPData   vipdata;
                                              
    /// <summary>
    /// Only scalar fields get values here. lastgetDayReward, leaderboardinfo and vipdata stay null,
    /// and Write hands them straight to nested Write methods that read their fields, so they must
    /// be assigned before writing.
    /// </summary>
    public SCharacterInfoBasic ()
    {
        ID = 0;
        avatar = 0;
        level = 1;
        exp = 0;
        nextexp = 0;
        pvpexp = 0;
        pvpRank = 0;
        status = 0;
        guildID = 0;
        // firstlogin defaults to true for a locally built instance, while every other flag
        // defaults to false.
        firstlogin = true;
        win = 0;
        lose = 0;
        runaway = 0;
        fightpower = 0;
        tutorial = 0;
        curMarketSlotNum = 0;
        mutetime = 0;
        spirit = 0;
        energy = 0;
        lastupdateenergy = 0;
    }

    /// <summary>
    /// Writes twenty-nine fields. The daily reward record follows fightpower, the leaderboard
    /// record follows curMarketSlotNum, and the VIP record is last, so moving any call shifts every
    /// later field for the reader.
    /// </summary>
    public static void Write (Packet os, SCharacterInfoBasic v)
    {
        os.WriteInt(v.ID);
        os.WriteString(v.nickname);
        os.WriteInt(v.avatar);
        os.WriteInt(v.level);
        os.WriteInt(v.exp);
        os.WriteInt(v.nextexp);
        os.WriteUint64(v.pvpexp);
        os.WriteInt(v.pvpRank);
        os.WriteInt(v.status);
        os.WriteInt(v.guildID);
        os.WriteString(v.guildName);
        os.WriteBool(v.firstlogin);
        os.WriteBool(v.valid);
        os.WriteLong(v.deltime);
        os.WriteInt(v.win);
        os.WriteInt(v.lose);
        os.WriteInt(v.runaway);
        os.WriteInt(v.fightpower);
        // The nested record is written inline between fightpower and tutorial, so Read must read
        // it at the same point.
        SDailyLoginRewardData.Write(os, v.lastgetDayReward);
        os.WriteInt(v.tutorial);
        os.WriteInt(v.curMarketSlotNum);
        SCharacterLeaderboardInfo.Write(os, v.leaderboardinfo);
        os.WriteInt(v.tournamentScore);
        os.WriteInt(v.exploreID);
        os.WriteLong(v.exploreTime);
        os.WriteLong(v.mutetime);
        os.WriteUint(v.spirit);
        os.WriteUint(v.energy);
        os.WriteLong(v.lastupdateenergy);
        SCharacterVIPData.Write(os, v.vipdata);
    }

    /// <summary>
    /// Mirrors Write step by step. Each nested Read allocates its own record through its out
    /// parameter, so the three nested fields are always non-null after this returns.
    /// </summary>
    public static void Read (Packet ins, out SCharacterInfoBasic v)
    {
        v = new SCharacterInfoBasic();
        v.ID = ins.ReadInt();
        v.nickname = ins.ReadString();
        v.avatar = ins.ReadInt();
        v.level = ins.ReadInt();
        v.exp = ins.ReadInt();
        v.nextexp = ins.ReadInt();
        v.pvpexp = ins.ReadUint64();
        v.pvpRank = ins.ReadInt();
        v.status = ins.ReadInt();
        v.guildID = ins.ReadInt();
        v.guildName = ins.ReadString();
        v.firstlogin = ins.ReadBool();
        v.valid = ins.ReadBool();
        v.deltime = ins.ReadLong();
        v.win = ins.ReadInt();
        v.lose = ins.ReadInt();
        v.runaway = ins.ReadInt();
        v.fightpower = ins.ReadInt();
        // Reads the nested reward record here, matching where Write placed it.
        SDailyLoginRewardData.Read(ins, out v.lastgetDayReward);
        v.tutorial = ins.ReadInt();
        v.curMarketSlotNum = ins.ReadInt();
        SCharacterLeaderboardInfo.Read(ins, out v.leaderboardinfo);
        v.tournamentScore = ins.ReadInt();
        v.exploreID = ins.ReadInt();
        v.exploreTime = ins.ReadLong();
        v.mutetime = ins.ReadLong();
        v.spirit = ins.ReadUint();
        v.energy = ins.ReadUint();
        v.lastupdateenergy = ins.ReadLong();
        SCharacterVIPData.Read(ins, out v.vipdata);
    }
}

/// <summary>
/// Item location: a signed 8-bit bag id followed by an int slot id.
/// </summary>
public class SItemPos
{
    /// <summary>
    /// SByte covers -128 to 127 and is written with WriteInt8, so bag ids outside that range cannot
    /// be expressed.
    /// </summary>
    public SByte            bagID;
    public int				slotID;

    public SItemPos ()
    {
    }

    /// <summary>
    /// The one-byte bag id is written first, then the int slot, and Read below follows that order.
    /// </summary>
    public static void Write (Packet os, SItemPos v)
    {
        os.WriteInt8(v.bagID);
        os.WriteInt(v.slotID);
    }

    public static void Read (Packet ins, out SItemPos v)
    {
        v = new SItemPos();
        v.bagID = ins.ReadInt8();
        v.slotID = ins.ReadInt();
    }
}

/// <summary>
/// List of SItemPos entries, encoded as a count followed by each position.
/// </summary>
public class vectorItemPos : System.Collections.ArrayList 
{
    public vectorItemPos ()
    {
    }

    public static void Write (Packet os, vectorItemPos v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SItemPos e = (SItemPos)it.Current;
            SItemPos.Write(os, e);
        }
    }

    /// <summary>
    /// A non-positive count yields an empty list, and positions keep their stream order.
    /// </summary>
    public static void Read (Packet ins, out vectorItemPos v)
    {
        v = new vectorItemPos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SItemPos e;
            SItemPos.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// Int wrapper naming leaderboard kinds 0 through 6. TPScoreTop100 is an alias of
/// LEADERBOARD_TSCORE, so both equal 6.
/// </summary>
public class LeaderboardEnum 
{

    public const int LEADERBOARD_ATK = 0;
    public const int LEADERBOARD_DEF = 1;
    public const int LEADERBOARD_HP = 2;
    public const int LEADERBOARD_FPOWER = 3;
    public const int LEADERBOARD_WIN = 4;
    public const int LEADERBOARD_PVPRANK = 5;
    public const int LEADERBOARD_TSCORE = 6;
    public const int TPScoreTop100 = LEADERBOARD_TSCORE;

    private int _value ;

		
	public LeaderboardEnum(  ){
        _value = 0;
	}

    public LeaderboardEnum(int v) {
        _value = v;
    }

    /// <summary>
    /// Writes the leaderboard kind as one int. The parameter named ins is the destination.
    /// </summary>
    public static void Write( Packet ins, LeaderboardEnum v) {
        ins.WriteInt(v._value);
    }
    public static void Read( Packet os, out LeaderboardEnum v) {
            v = new LeaderboardEnum();
            v._value = os.ReadInt();
    }

    public int Get() {
        return _value;
    }

    public void Set(int v) {
        _value = v;
    }
    public string GetString() {
        return this._value.ToString ();
    }
};

/// <summary>
/// One leaderboard row: ID, nickname, position, level, pvprank and value, in that wire order.
/// </summary>
public class SLeaderboardInfo
{
    public int      ID;				// ID of character, unique
    public string nickname = System.String.Empty;			// Name of character, unique
    public int no;					//排名
    public int level;				//等级
    public int pvprank;
    public int value;

    /// <summary>
    /// level, pvprank and value start at 1 for locally built rows, while ID and no start at 0.
    /// </summary>
    public SLeaderboardInfo ()
    {
        ID = 0;
        no = 0;
        level = 1;
        pvprank = 1;
        value = 1;
    }

    /// <summary>
    /// The nickname string is second, right after ID, and Read must read it at the same position.
    /// </summary>
    public static void Write (Packet os, SLeaderboardInfo v)
    {
        os.WriteInt(v.ID);
        os.WriteString(v.nickname);
        os.WriteInt(v.no);
        os.WriteInt(v.level);
        os.WriteInt(v.pvprank);
        os.WriteInt(v.value);
    }

    public static void Read (Packet ins, out SLeaderboardInfo v)
    {
        v = new SLeaderboardInfo();
        v.ID = ins.ReadInt();
        v.nickname = ins.ReadString();
        v.no = ins.ReadInt();
        v.level = ins.ReadInt();
        v.pvprank = ins.ReadInt();
        v.value = ins.ReadInt();
    }
}

/// <summary>
/// List of SLeaderboardInfo rows, encoded as a count followed by each row.
/// </summary>
public class vectorLeaderboardInfos : System.Collections.ArrayList 
{
    public vectorLeaderboardInfos ()
    {
    }

    public static void Write (Packet os, vectorLeaderboardInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SLeaderboardInfo e = (SLeaderboardInfo)it.Current;
            SLeaderboardInfo.Write(os, e);
        }
    }

    /// <summary>
    /// Rows are appended in stream order, so the list keeps whatever order the sender wrote.
    /// </summary>
    public static void Read (Packet ins, out vectorLeaderboardInfos v)
    {
        v = new vectorLeaderboardInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SLeaderboardInfo e;
            SLeaderboardInfo.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// A long time value followed by the row list. leaderboardInfos stays null until assigned, and
/// Write reads its Count, so it must be set first.
/// </summary>
public class SLeaderboardTable
{
    public long lastupdatetime;
    public vectorLeaderboardInfos leaderboardInfos;

    public SLeaderboardTable ()
    {
        lastupdatetime = 0;
    }

    public static void Write (Packet os, SLeaderboardTable v)
    {
        os.WriteLong(v.lastupdatetime);
        vectorLeaderboardInfos.Write(os, v.leaderboardInfos);
    }

    /// <summary>
    /// Reads the long before the list, matching Write, and Read always supplies a new list.
    /// </summary>
    public static void Read (Packet ins, out SLeaderboardTable v)
    {
        v = new SLeaderboardTable();
        v.lastupdatetime = ins.ReadLong();
        vectorLeaderboardInfos.Read(ins, out v.leaderboardInfos);
    }
}

/// <summary>
/// Detailed view of a player: scalar stats, then an attribute list, then leaderboard ranks.
/// </summary>
public class SPlayerDetailsInfo
{
    public int                              ID;
    public string                         nickname = System.String.Empty;
    public int                              avatar;
    public int                              level;
    public int                          	pvpRank;
    public int								win;
    public int								lose;
    public int								runaway;
    public int								fightpower;
    public vectorSCharacterAttributeInfos   characterAttribute;
    public SCharacterLeaderboardInfo		leaderboardinfo;
                                              
    /// <summary>
    /// characterAttribute and leaderboardinfo are left null and must be assigned before Write,
    /// because Write passes them to nested Write methods that dereference them.
    /// </summary>
    public SPlayerDetailsInfo ()
    {
        ID = 0;
        avatar = 0;
        level = 1;
        pvpRank = 0;
    }

    /// <summary>
    /// The attribute list comes before the leaderboard record, and Read uses the same order.
    /// </summary>
    public static void Write (Packet os, SPlayerDetailsInfo v)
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
        vectorSCharacterAttributeInfos.Write(os, v.characterAttribute);
        SCharacterLeaderboardInfo.Write(os, v.leaderboardinfo);
    }

    public static void Read (Packet ins, out SPlayerDetailsInfo v)
    {
        v = new SPlayerDetailsInfo();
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
    }
}

/// <summary>
/// Friend entry. The wire order differs from the declaration order: see Write.
/// </summary>
public class SFriendInfo
{
    public int                     characterID;				// 角色ID
    public string                  nickname = System.String.Empty;					// 角色昵称
    public int                     level;					// 角色等级
    public int					   rank;					// 军阶
    public long					   addedtime;				// 加入时间
    public bool                    onlineflag;				// 健在在线
                                                         
    /// <summary>
    /// rank starts at 10 for locally built entries. Read overwrites all fields.
    /// </summary>
    public SFriendInfo ()
    {
        characterID = 0;
        level = 1;
        rank = 10;
        onlineflag = false;
    }

    /// <summary>
    /// characterID, level and rank are written before nickname. Read follows this same order, so
    /// reordering the field declarations is harmless, but reordering these calls breaks
    /// compatibility with the other side.
    /// </summary>
    public static void Write (Packet os, SFriendInfo v)
    {
        os.WriteInt(v.characterID);
        os.WriteInt(v.level);
        os.WriteInt(v.rank);
        os.WriteString(v.nickname);
        os.WriteLong(v.addedtime);
        os.WriteBool(v.onlineflag);
    }

    public static void Read (Packet ins, out SFriendInfo v)
    {
        v = new SFriendInfo();
        v.characterID = ins.ReadInt();
        v.level = ins.ReadInt();
        v.rank = ins.ReadInt();
        v.nickname = ins.ReadString();
        v.addedtime = ins.ReadLong();
        v.onlineflag = ins.ReadBool();
    }
}

/// <summary>
/// Dictionary of SFriendInfo keyed by an int. Each entry is encoded as key then value, after a
/// count prefix.
/// </summary>
public class mapFriendInfos : System.Collections.Generic.Dictionary<int, SFriendInfo> 
{
    public mapFriendInfos ()
    {
    }

    /// <summary>
    /// Each key is written separately from the value's characterID, and nothing here checks that
    /// the two match. Entries come out in whatever order the dictionary enumerates its keys.
    /// </summary>
    public static void Write (Packet os, mapFriendInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.Generic.Dictionary<int, SFriendInfo>.KeyCollection keys = v.Keys;
        System.Collections.Generic.Dictionary<int, SFriendInfo>.KeyCollection.Enumerator it = keys.GetEnumerator();
        while (it.MoveNext())
        {
            int key = it.Current;
            os.WriteInt(key);
            SFriendInfo value = v[key];
            SFriendInfo.Write(os, value);
        }
    }

    /// <summary>
    /// Uses Add, so a key that appears twice in the stream throws ArgumentException and the read
    /// stops partway through.
    /// </summary>
    public static void Read (Packet ins, out mapFriendInfos v)
    {
        v = new mapFriendInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            int key = ins.ReadInt();
            SFriendInfo value;
            SFriendInfo.Read(ins, out value);
            v.Add(key, value);
        }
    }
}

/// <summary>
/// Same SFriendInfo records as the map, but as a plain list without separate keys.
/// </summary>
public class vectorFriendInfos : System.Collections.ArrayList 
{
    public vectorFriendInfos ()
    {
    }

    /// <summary>
    /// Count prefix, then each friend record in list order.
    /// </summary>
    public static void Write (Packet os, vectorFriendInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.IEnumerator it = v.GetEnumerator();
        while (it.MoveNext())
        {
            SFriendInfo e = (SFriendInfo)it.Current;
            SFriendInfo.Write(os, e);
        }
    }

    public static void Read (Packet ins, out vectorFriendInfos v)
    {
        v = new vectorFriendInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            SFriendInfo e;
            SFriendInfo.Read(ins, out e);
            v.Add(e);
        }
    }
}

/// <summary>
/// Two maps of the same type, friends first and blacklist second. Both stay null until assigned,
/// and Write reads their Count, so both must be set before writing.
/// </summary>
public class SRelationInfo
{
    public mapFriendInfos          friendlist;
    public mapFriendInfos          blacklist;

    public SRelationInfo ()
    {
    }

    /// <summary>
    /// The friend map is written before the blacklist, and Read below takes them back in that
    /// order.
    /// </summary>
    public static void Write (Packet os, SRelationInfo v)
    {
        mapFriendInfos.Write(os, v.friendlist);
        mapFriendInfos.Write(os, v.blacklist);
    }

    public static void Read (Packet ins, out SRelationInfo v)
    {
        v = new SRelationInfo();
        mapFriendInfos.Read(ins, out v.friendlist);
        mapFriendInfos.Read(ins, out v.blacklist);
    }
}

/// <summary>
/// A long time value followed by an unsigned count.
/// </summary>
public class SDelCharProtectionInfo
{
    public long daytime;
    public uint count;

    public SDelCharProtectionInfo ()
    {
        daytime = 0;
        count = 0;
    }

    /// <summary>
    /// The long comes first, then the uint, matching Read.
    /// </summary>
    public static void Write (Packet os, SDelCharProtectionInfo v)
    {
        os.WriteLong(v.daytime);
        os.WriteUint(v.count);
    }

    public static void Read (Packet ins, out SDelCharProtectionInfo v)
    {
        v = new SDelCharProtectionInfo();
        v.daytime = ins.ReadLong();
        v.count = ins.ReadUint();
    }
}

/// <summary>
/// Int wrapper naming guild unlock kinds 0 through 2. As with the other wrappers, any int
/// round-trips.
/// </summary>
public class GuildUnlockTypeEnum
{
    public const int UnlockType_Item       = 0;
    public const int UnlockType_Ability    = 1;
    public const int UnlockType_PvEMap = 2;

    private int _value;

    public GuildUnlockTypeEnum()
    {
        _value = 0;
    }

    public GuildUnlockTypeEnum(int v)
    {
        _value = v;
    }

    public static void Write(Packet ins, GuildUnlockTypeEnum v)
    {
        ins.WriteInt(v._value);
    }
    public static void Read(Packet os, out GuildUnlockTypeEnum v)
    {
        v = new GuildUnlockTypeEnum();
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
        return this._value.ToString();
    }
}

/// <summary>
/// Item id paired with an unsigned limit, written as an int then a uint.
/// </summary>
public class SGuildUnlockItemInfo
{
    public int itemID;  //物品ID
    public uint limitCount;	//限制数量

    public SGuildUnlockItemInfo()
    {
        limitCount = 0;
    }

    /// <summary>
    /// itemID is written before limitCount, and Read must take them in the same order.
    /// </summary>
    public static void Write(Packet os, SGuildUnlockItemInfo v)
    {
        os.WriteInt(v.itemID);
        os.WriteUint(v.limitCount);
    }

    public static void Read(Packet ins, out SGuildUnlockItemInfo v)
    {
        v = new SGuildUnlockItemInfo();
        v.itemID = ins.ReadInt();
        v.limitCount = ins.ReadUint();
    }
}

/// <summary>
/// Dictionary of SGuildUnlockItemInfo keyed by an int, encoded as a count then key/value pairs.
/// </summary>
public class mapGuildUnlockItemInfos : System.Collections.Generic.Dictionary<int, SGuildUnlockItemInfo>
{
    public mapGuildUnlockItemInfos()
    {
    }

    /// <summary>
    /// Keys are written separately from each value's itemID, and no check ties the two together.
    /// </summary>
    public static void Write(Packet os, mapGuildUnlockItemInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.Generic.Dictionary<int, SGuildUnlockItemInfo>.KeyCollection keys = v.Keys;
        System.Collections.Generic.Dictionary<int, SGuildUnlockItemInfo>.KeyCollection.Enumerator it = keys.GetEnumerator();
        while (it.MoveNext())
        {
            int key = it.Current;
            os.WriteInt(key);
            SGuildUnlockItemInfo value = v[key];
            SGuildUnlockItemInfo.Write(os, value);
        }
    }

    /// <summary>
    /// Add throws ArgumentException if the stream repeats a key, so the read stops at the
    /// duplicate.
    /// </summary>
    public static void Read(Packet ins, out mapGuildUnlockItemInfos v)
    {
        v = new mapGuildUnlockItemInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            int key = ins.ReadInt();
            SGuildUnlockItemInfo value;
            SGuildUnlockItemInfo.Read(ins, out value);
            v.Add(key, value);
        }
    }
}

/// <summary>
/// Account-level friend entry: id, name, a bool, level and online flag, in that wire order.
/// </summary>
public class SAccountFriendInfo 
{
        public int                     accountID;				
        public string                  name = System.String.Empty;	
        public bool                    gender;	
        public int					   level;
        public bool                    onlineflag;							
                                                             
        public SAccountFriendInfo () 
	    {
		    accountID = 0;
		    onlineflag = false;
	    }

        /// <summary>
        /// The string is second and the two bools are separated by the int level, so Read must
        /// follow exactly this sequence.
        /// </summary>
        public static void Write(Packet os, SAccountFriendInfo v)
        {
            os.WriteInt(v.accountID);
            os.WriteString(v.name);
            os.WriteBool(v.gender);
            os.WriteInt(v.level);
            os.WriteBool(v.onlineflag);
        }

        public static void Read(Packet ins, out SAccountFriendInfo v)
        {
            v = new SAccountFriendInfo();
            v.accountID = ins.ReadInt();
            v.name = ins.ReadString();
            v.gender = ins.ReadBool();
            v.level = ins.ReadInt();
            v.onlineflag = ins.ReadBool();
        }
}

/// <summary>
/// Dictionary of SAccountFriendInfo keyed by an int, encoded as a count then key/value pairs.
/// </summary>
public class mapAccountFriendInfos : System.Collections.Generic.Dictionary<int, SAccountFriendInfo> 
{
    public mapAccountFriendInfos ()
    {
    }

    /// <summary>
    /// Entries come out in the dictionary's enumeration order, and each key precedes its record.
    /// </summary>
    public static void Write (Packet os, mapAccountFriendInfos v)
    {
        os.WriteInt(v.Count);
        System.Collections.Generic.Dictionary<int, SAccountFriendInfo>.KeyCollection keys = v.Keys;
        System.Collections.Generic.Dictionary<int, SAccountFriendInfo>.KeyCollection.Enumerator it = keys.GetEnumerator();
        while (it.MoveNext())
        {
            int key = it.Current;
            os.WriteInt(key);
            SAccountFriendInfo value = v[key];
            SAccountFriendInfo.Write(os, value);
        }
    }

    /// <summary>
    /// A repeated key in the stream makes Add throw ArgumentException. A non-positive count returns
    /// an empty map.
    /// </summary>
    public static void Read (Packet ins, out mapAccountFriendInfos v)
    {
        v = new mapAccountFriendInfos();
        int size = ins.ReadInt();
        for (int i = 0; i < size; ++i)
        {
            int key = ins.ReadInt();
            SAccountFriendInfo value;
            SAccountFriendInfo.Read(ins, out value);
            v.Add(key, value);
        }
    }
}
