/// <summary>
/// Values are spaced rather than sequential, so a Quality cannot be used as an array index; only
/// the ordering of the numbers can be compared, e.g. Poor (190) sorts below Low (200).
/// </summary>
public enum Quality
{
	Lowest = 100,
	Poor = 190,
	Low = 200,
	Medium = 210,
	High = 300,
	Highest = 500,
}

/// <summary>
/// 物品属性
/// </summary>
public enum ItemType{
	WEAPON = 1,//武器
	RING = 2,//指环
	NECKLACE = 3,//项链
	BELT = 4,//腰带
	CARD = 5,//卡牌
	GEM = 6,//符文
	BOOSTER = 7,//强化石
	ITEMSKIN = 8,//道具皮肤
	TREASURE = 10,//宝箱
	WALLPAPER = 11, //壁纸
	FLOOR = 12,//地板
	HOMEITEM = 13,//家具
	HOMESET = 14,//家具套装
	WING = 16,//翅膀
	MATERIAL = 17,//材料
	AVATAR = 20,//服装
	VIP = 32,//VIP
	ENERGY = 33,  //伽姆四叶草
	/// <summary>
	/// ANY is -1 so it can never collide with the positive item type codes.
	/// </summary>
	ANY = -1
}

public enum ScreenPosition
{
	UpperLeft = 0,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight,
	None
};

public enum FirstBuyFlag
{
	FirstBuyFlag_FirstBuy		= 1,	//首冲标记
	FirstBuyFlag_OnlyAmzon 		= 2,	//仅允许亚马逊购买标记
};

public enum GameType
{
	FREEFORALL,
	TEAM,
	practice = FREEFORALL, Melee = FREEFORALL
}

/// <summary>
/// Bit flags: values combine with bitwise OR, so test a single flag with a mask (flags &amp;
/// ItemFlag_Rent) != 0 rather than with ==. Bits 0x40 and 0x80 are not assigned.
/// </summary>
[System.Flags]
public enum ItemFlag
{
    ItemFlag_Bind      = 0x00000001,
	ItemFlag_Set       = 0x00000002,
	ItemFlag_Rent      = 0x00000004,
	ItemFlag_Special   = 0x00000008,    //0自身列表 1邮件列表
	ItemFlag_SellZero  = 0x00000010,    //出售价格为0
    ItemFlag_Epic      = 0x00000020,    //传奇装备
    ItemFlag_Blue      = 0x00000100,    //蓝色装备
    FLAG_DISPLAY       = ItemFlag_Set,
}
public enum ToolTipDataType
{
	Text, 
	Item,
	StoreItem, 
	Character,
	ItemID,
};

public enum ToolTipType
{
	TEXT,
	WEAPON,
	TREASURE,
	CHARAINFO,
};

public enum QualityGroupRequire
{
	MIN,
	MAX
}
