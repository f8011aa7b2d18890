/// <summary>
/// Serializes game records such as mail, mission progress, character data, channels, market
/// listings and server lists to and from a Packet, each type through a static Write and a matching
/// static Read. The int-backed wrapper classes act as enums and travel as a single int. Record
/// classes call their fields' serializers one after another. The list and map classes, built on
/// ArrayList and Dictionary, write an int count first, and maps write each key before its value.
/// Every Read creates a new object and consumes the Packet in exactly the order Write produced it,
/// so adding, removing or reordering a field on one side without the other shifts and misreads
/// every value after it.
/// </summary>
public class EMailState
	{
		/// <summary>
		/// These constants are the raw ints an EMailState carries, but _value is never checked
		/// against them, so Set or Read can store any int.
		/// </summary>
		public const int eMailState_Unread = 0;
		public const int eMailState_Read = 1;
		public const int eMailState_RecvMoney = 2;
		public const int eMailState_Deleted = 3;
		/// <summary>
		/// MAIL_NEW is an alias with the same value, 0, as eMailState_Unread, so comparing against
		/// either name treats a new mail as unread.
		/// </summary>
		public const int MAIL_NEW = eMailState_Unread;
		/// <summary>
		/// The parameterless constructor starts at 0, which is eMailState_Unread; Read uses it only
		/// to obtain an instance and then overwrites the value.
		/// </summary>
		public EMailState(){ _value = 0; }
		public EMailState(int v){ _value = v; }
		/// <summary>
		/// Writes the wrapped value as one int; v must not be null, because reading v._value on
		/// null throws NullReferenceException.
		/// </summary>
		public static void Write(Packet ins,EMailState v){ins.WriteInt(v._value);}
		/// <summary>
		/// Always hands back a fresh instance through the out parameter, replacing whatever the
		/// caller's variable referred to.
		/// </summary>
		public static void Read(Packet os, out EMailState v)
		{
			v = new EMailState();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		/// <summary>
		/// Returns the decimal number, for example "2" for eMailState_RecvMoney, not the constant's
		/// name.
		/// </summary>
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// Carries a result code in the same single-int encoding as EMailState and is used as SMailInfo's
/// reason field; 0, eMailReason_OK, is also the default-constructed value.
/// </summary>
public class EMailReason
	{
		public const int eMailReason_OK = 0;
		public const int eMailReason_PlayerNotExist = 1;
		public const int eMailReason_InBlack = 2;
		public const int eMailReason_RecvFull = 3;
		public const int eMailReason_SendFull = 4;
		public EMailReason(){ _value = 0; }
		public EMailReason(int v){ _value = v; }
		public static void Write(Packet ins,EMailReason v){ins.WriteInt(v._value);}
		public static void Read(Packet os, out EMailReason v)
		{
			v = new EMailReason();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// One mail record; Write emits id, type, state, the four strings, coin, gold, time, the item list
/// and reason in that order, and Read must consume them identically.
/// </summary>
public class SMailInfo
	{
		/// <summary>
		/// State mirrors three EMailState constants (0, 1, 2); eMailState_Deleted (3) has no named
		/// member, so casting 3 to State gives an unnamed enum value.
		/// </summary>
		public enum State { Unread = EMailState.eMailState_Unread, Read = EMailState.eMailState_Read, FinishCoinGold = EMailState.eMailState_RecvMoney }
		/// <summary>
		/// The strings start empty instead of null, so a freshly built record never passes null to
		/// WriteString.
		/// </summary>
		public string senderName = string.Empty;
		public string recvName = string.Empty;
		public string title = string.Empty;
		public string content = string.Empty;
		public int id;
		/// <summary>
		/// type, state, itemVec and reason are not set by the constructor and stay null; state and
		/// reason at least must be assigned before Write, since EMailState.Write and
		/// EMailReason.Write dereference their argument.
		/// </summary>
		public EMailType type;
		public EMailState state;
		public int coin;
		public int gold;
		public int time;
		public vectorItemInfos itemVec;
		public EMailReason reason;
		public SMailInfo()
		{
			id = 0;
			coin = 0;
			gold = 0;
			time = 0;
		}
		public static void Write(Packet os,SMailInfo v)
		{
			os.WriteInt(v.id);
			EMailType.Write(os,v.type);
			EMailState.Write(os,v.state);
			os.WriteString(v.senderName);
			os.WriteString(v.recvName);
			os.WriteString(v.title);
			os.WriteString(v.content);
			os.WriteInt(v.coin);
			os.WriteInt(v.gold);
			os.WriteInt(v.time);
			vectorItemInfos.Write(os,v.itemVec);
			EMailReason.Write(os,v.reason);

		}
		public static void Read(Packet ins, out SMailInfo v)
		{
			 v = new SMailInfo();
			 // The read order must match Write exactly: swapping title and content here, for
			 // instance, would silently swap them on every mail.
			 v.id = ins.ReadInt();
			EMailType.Read(ins,out v.type);
			EMailState.Read(ins,out v.state);
			v.senderName = ins.ReadString();
			v.recvName = ins.ReadString();
			v.title = ins.ReadString();
			v.content = ins.ReadString();
			v.coin = ins.ReadInt();
			v.gold = ins.ReadInt();
			v.time = ins.ReadInt();
			vectorItemInfos.Read(ins,out v.itemVec);
			EMailReason.Read(ins,out v.reason);

		}
	}
/// <summary>
/// Maps an int key to a mail; on the wire this is the count followed by key/value pairs in the
/// dictionary's enumeration order.
/// </summary>
public class mapMailInfo : System.Collections.Generic.Dictionary<int, SMailInfo>
	{
		public static void Write(Packet os,mapMailInfo v){os.WriteInt(v.Count);foreach (System.Collections.Generic.KeyValuePair<int,SMailInfo> iter in v) {os.WriteInt(iter.Key); SMailInfo.Write(os,iter.Value);}}
		public static void Read(Packet ins, out mapMailInfo v)
		{
			v = new mapMailInfo();
			// A count of 0 or a negative count skips the loop and yields an empty map.
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				int temp_var_0;
				temp_var_0 = ins.ReadInt();
				SMailInfo temp_var_1;
				SMailInfo.Read(ins,out temp_var_1);
				// Dictionary.Add throws ArgumentException if a key repeats in the stream, so
				// duplicate keys abort the read instead of keeping the last value.
				v.Add(temp_var_0,temp_var_1);
			}
		}
	}
/// <summary>
/// Progress record serialized as int, bool, int, bool, bool, in the order the fields are declared.
/// </summary>
public class SMissionTrackInfo
	{
		public int id;
		public bool finish;
		public int nowcount;
		public bool reward;
		public bool newmission;
		public SMissionTrackInfo()
		{
			id = 0;
			nowcount = 0;
			// newmission is the only flag defaulting to true; finish and reward keep the bool
			// default of false.
			newmission = true;
		}
		public static void Write(Packet os,SMissionTrackInfo v)
		{
			os.WriteInt(v.id);
			os.WriteBool(v.finish);
			os.WriteInt(v.nowcount);
			os.WriteBool(v.reward);
			os.WriteBool(v.newmission);

		}
		public static void Read(Packet ins, out SMissionTrackInfo v)
		{
			 v = new SMissionTrackInfo();
			 v.id = ins.ReadInt();
			 v.finish = ins.ReadBool();
			 v.nowcount = ins.ReadInt();
			 v.reward = ins.ReadBool();
			 v.newmission = ins.ReadBool();

		}
	}
/// <summary>
/// An untyped ArrayList whose Write casts each element to SMissionTrackInfo in the foreach, so any
/// other object stored in it makes Write throw InvalidCastException.
/// </summary>
public class vectorMissionTrackInfos : System.Collections.ArrayList
	{
		public static void Write(Packet os,vectorMissionTrackInfos v){os.WriteInt(v.Count);foreach (SMissionTrackInfo iter in v) {SMissionTrackInfo.Write(os,iter);}}
		public static void Read(Packet ins, out vectorMissionTrackInfos v)
		{
			v = new vectorMissionTrackInfos();
			// The count comes first so Read knows how many records follow; each is appended in
			// stream order, so indexes match between writer and reader.
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				SMissionTrackInfo temp_var_0;
				SMissionTrackInfo.Read(ins,out temp_var_0);
				v.Add(temp_var_0);
			}

		}
	}
/// <summary>
/// A bool followed by an int list; the constructor does not create missionidlist, so it stays null
/// until assigned or read.
/// </summary>
public class SUniqueFinishMissionInfo
	{
		public bool newbeefinish;
		public vectorInt missionidlist;
		public SUniqueFinishMissionInfo()
		{
			newbeefinish = false;
		}
		public static void Write(Packet os,SUniqueFinishMissionInfo v)
		{
			os.WriteBool(v.newbeefinish);
			vectorInt.Write(os,v.missionidlist);

		}
		public static void Read(Packet ins, out SUniqueFinishMissionInfo v)
		{
			 v = new SUniqueFinishMissionInfo();
			 v.newbeefinish = ins.ReadBool();
			vectorInt.Read(ins,out v.missionidlist);

		}
	}
/// <summary>
/// Maps an int key to an int list; each pair is written key first, then the list through
/// vectorInt.Write.
/// </summary>
public class mapTodayFinishMissionInfo : System.Collections.Generic.Dictionary<int, vectorInt>
	{
		public static void Write(Packet os,mapTodayFinishMissionInfo v){os.WriteInt(v.Count);foreach (System.Collections.Generic.KeyValuePair<int,vectorInt> iter in v) {os.WriteInt(iter.Key); vectorInt.Write(os,iter.Value);}}
		public static void Read(Packet ins, out mapTodayFinishMissionInfo v)
		{
			v = new mapTodayFinishMissionInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				int temp_var_0;
				temp_var_0 = ins.ReadInt();
				vectorInt temp_var_1;
				vectorInt.Read(ins,out temp_var_1);
				// As in mapMailInfo, a key that appears twice makes Add throw.
				v.Add(temp_var_0,temp_var_1);
			}
		}
	}
/// <summary>
/// Has the map as its only field, so its wire form is exactly the map's; data is null until
/// assigned or read.
/// </summary>
public class STodayFinishMissionInfo
	{
		public mapTodayFinishMissionInfo data;
		public static void Write(Packet os,STodayFinishMissionInfo v)
		{
			mapTodayFinishMissionInfo.Write(os,v.data);

		}
		public static void Read(Packet ins, out STodayFinishMissionInfo v)
		{
			 v = new STodayFinishMissionInfo();
			mapTodayFinishMissionInfo.Read(ins,out v.data);

		}
	}
/// <summary>
/// Puts a 64-bit day value ahead of three nested structures; each nested Read must finish consuming
/// its part before the next begins.
/// </summary>
public class SDayMissionDataGroup
	{
		public long day;
		public vectorMissionTrackInfos daymissiontrackInfo;
		public SUniqueFinishMissionInfo uniquefinishMissioninfo;
		public STodayFinishMissionInfo todayfinishMissioninfo;
		public SDayMissionDataGroup()
		{
			day = 0;
		}
		public static void Write(Packet os,SDayMissionDataGroup v)
		{
			// day goes out through WriteLong, not WriteInt, so the reader must call ReadLong at
			// this position to stay aligned.
			os.WriteLong(v.day);
			vectorMissionTrackInfos.Write(os,v.daymissiontrackInfo);
			SUniqueFinishMissionInfo.Write(os,v.uniquefinishMissioninfo);
			STodayFinishMissionInfo.Write(os,v.todayfinishMissioninfo);

		}
		public static void Read(Packet ins, out SDayMissionDataGroup v)
		{
			 v = new SDayMissionDataGroup();
			 v.day = ins.ReadLong();
			vectorMissionTrackInfos.Read(ins,out v.daymissiontrackInfo);
			SUniqueFinishMissionInfo.Read(ins,out v.uniquefinishMissioninfo);
			STodayFinishMissionInfo.Read(ins,out v.todayfinishMissioninfo);

		}
	}
/// <summary>
/// Character snapshot made of eight nested values; with no constructor, every reference field is
/// null and coin is 0 until assigned or read.
/// </summary>
public class SCharacterDataGroup
	{
		public SCharacterInfoBasic characterInfo;
		public vectorSCharacterAttributeInfos characterAttribute;
		public SBagGroup bagData;
		public uint coin;
		public vectorInt dailyGotfreeItems;
		public SRelationInfo realationinfo;
		public mapMapCDTimeInfo mapCDTimeInfoMap;
		public SDayMissionDataGroup missiondata;
		public static void Write(Packet os,SCharacterDataGroup v)
		{
			SCharacterInfoBasic.Write(os,v.characterInfo);
			vectorSCharacterAttributeInfos.Write(os,v.characterAttribute);
			SBagGroup.Write(os,v.bagData);
			// coin is unsigned here and travels through WriteUint/ReadUint, unlike the signed int
			// coin in SMailInfo.
			os.WriteUint(v.coin);
			vectorInt.Write(os,v.dailyGotfreeItems);
			SRelationInfo.Write(os,v.realationinfo);
			mapMapCDTimeInfo.Write(os,v.mapCDTimeInfoMap);
			SDayMissionDataGroup.Write(os,v.missiondata);

		}
		public static void Read(Packet ins, out SCharacterDataGroup v)
		{
			 v = new SCharacterDataGroup();
			SCharacterInfoBasic.Read(ins,out v.characterInfo);
			vectorSCharacterAttributeInfos.Read(ins,out v.characterAttribute);
			SBagGroup.Read(ins,out v.bagData);
			 v.coin = ins.ReadUint();
			vectorInt.Read(ins,out v.dailyGotfreeItems);
			SRelationInfo.Read(ins,out v.realationinfo);
			mapMapCDTimeInfo.Read(ins,out v.mapCDTimeInfoMap);
			SDayMissionDataGroup.Read(ins,out v.missiondata);

		}
	}
public class SChannelInfo
	{
		public string instanceName = string.Empty;
		public string caption = string.Empty;
		public string specification = string.Empty;
		public int channelType;
		public int maxRoom;
		public int maxPlayer;
		public int playerMaxLevel;
		public int playerMinLevel;
		public int playerCount;
		public int robotCount;
		public int robotStartIndex;
		public int maxRobotInRoom;
		/// <summary>
		/// Fills placeholder strings and limits (20 rooms, 300 players, levels 1 to 100); Read
		/// replaces all of them, so these values only matter for objects built locally.
		/// </summary>
		public SChannelInfo()
		{
			channelType = 0;
			instanceName = "instanceName";
			caption = "caption";
			specification = "specification";
			maxRoom = 20;
			maxPlayer = 300;
			playerMaxLevel = 100;
			playerMinLevel = 1;
			playerCount = 0;
			robotCount = 0;
			robotStartIndex = 0;
			maxRobotInRoom = 0;
		}
		public static void Write(Packet os,SChannelInfo v)
		{
			// channelType is written first even though it is declared after the strings; the wire
			// order follows Write, not the field declarations.
			os.WriteInt(v.channelType);
			os.WriteString(v.instanceName);
			os.WriteString(v.caption);
			os.WriteString(v.specification);
			os.WriteInt(v.maxRoom);
			os.WriteInt(v.maxPlayer);
			os.WriteInt(v.playerMaxLevel);
			os.WriteInt(v.playerMinLevel);
			os.WriteInt(v.playerCount);
			os.WriteInt(v.robotCount);
			os.WriteInt(v.robotStartIndex);
			os.WriteInt(v.maxRobotInRoom);

		}
		public static void Read(Packet ins, out SChannelInfo v)
		{
			 v = new SChannelInfo();
			 v.channelType = ins.ReadInt();
			 v.instanceName = ins.ReadString();
			 v.caption = ins.ReadString();
			 v.specification = ins.ReadString();
			 v.maxRoom = ins.ReadInt();
			 v.maxPlayer = ins.ReadInt();
			 v.playerMaxLevel = ins.ReadInt();
			 v.playerMinLevel = ins.ReadInt();
			 v.playerCount = ins.ReadInt();
			 v.robotCount = ins.ReadInt();
			 v.robotStartIndex = ins.ReadInt();
			 v.maxRobotInRoom = ins.ReadInt();

		}
	}
/// <summary>
/// List of SChannelInfo with the same count-then-elements layout; Write casts every element to
/// SChannelInfo.
/// </summary>
public class vectorChannelServerInfos : System.Collections.ArrayList
	{
		public static void Write(Packet os,vectorChannelServerInfos v){os.WriteInt(v.Count);foreach (SChannelInfo iter in v) {SChannelInfo.Write(os,iter);}}
		public static void Read(Packet ins, out vectorChannelServerInfos v)
		{
			v = new vectorChannelServerInfos();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				SChannelInfo temp_var_0;
				SChannelInfo.Read(ins,out temp_var_0);
				v.Add(temp_var_0);
			}

		}
	}
/// <summary>
/// Player entry written as name, three ints and two wrapper values; ID, level and rank default to
/// 0.
/// </summary>
public class SChannelPlayerInfo
	{
		public string roleName = string.Empty;
		public int ID;
		public int level;
		public int rank;
		public EUserType userType;
		public EClientType clientType;
		public SChannelPlayerInfo()
		{
			ID = 0;
			level = 0;
			rank = 0;
		}
		public static void Write(Packet os,SChannelPlayerInfo v)
		{
			os.WriteString(v.roleName);
			os.WriteInt(v.ID);
			os.WriteInt(v.level);
			os.WriteInt(v.rank);
			EUserType.Write(os,v.userType);
			EClientType.Write(os,v.clientType);

		}
		public static void Read(Packet ins, out SChannelPlayerInfo v)
		{
			 v = new SChannelPlayerInfo();
			 v.roleName = ins.ReadString();
			 v.ID = ins.ReadInt();
			 v.level = ins.ReadInt();
			 v.rank = ins.ReadInt();
			EUserType.Read(ins,out v.userType);
			EClientType.Read(ins,out v.clientType);

		}
	}
/// <summary>
/// List of SChannelPlayerInfo; every element must be that type, or the cast in Write's foreach
/// throws.
/// </summary>
public class vectorChannelPlayerInfo : System.Collections.ArrayList
	{
		public static void Write(Packet os,vectorChannelPlayerInfo v){os.WriteInt(v.Count);foreach (SChannelPlayerInfo iter in v) {SChannelPlayerInfo.Write(os,iter);}}
		public static void Read(Packet ins, out vectorChannelPlayerInfo v)
		{
			v = new vectorChannelPlayerInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				SChannelPlayerInfo temp_var_0;
				SChannelPlayerInfo.Read(ins,out temp_var_0);
				v.Add(temp_var_0);
			}

		}
	}
/// <summary>
/// Uses the single-int encoding; the five extra constants are aliases: EMAS_SELLING is 0,
/// EMAS_TIMEOUT and _eMS_TIMEOUT are 1, and EMAS_CANCEL and _eMS_CANCEL are 2.
/// </summary>
public class EMarketState
	{
		public const int eMarketState_valid = 0;
		public const int eMarketState_timeout = 1;
		public const int eMarketState_cancel = 2;
		public const int EMAS_SELLING = eMarketState_valid, EMAS_TIMEOUT = eMarketState_timeout, EMAS_CANCEL = eMarketState_cancel, _eMS_TIMEOUT = eMarketState_timeout, _eMS_CANCEL = eMarketState_cancel;
		public EMarketState(){ _value = 0; }
		public EMarketState(int v){ _value = v; }
		public static void Write(Packet ins,EMarketState v){ins.WriteInt(v._value);}
		public static void Read(Packet os, out EMarketState v)
		{
			v = new EMarketState();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// eMarketTime_Invalid (0) is also the default-constructed value, and eMarketTime_Max (4) is one
/// past the last duration constant.
/// </summary>
public class EMarketTime
	{
		public const int eMarketTime_Invalid = 0;
		public const int eMarketTime_OneDay = 1;
		public const int eMarketTime_ThreeDays = 2;
		public const int eMarketTime_SevenDays = 3;
		public const int eMarketTime_Max = 4;
		/// <summary>
		/// EMATT_24H is 1, EMATT_3D is 2 and EMATT_6D is 3, the same value as
		/// eMarketTime_SevenDays.
		/// </summary>
		public const int EMATT_24H = eMarketTime_OneDay, EMATT_3D = eMarketTime_ThreeDays, EMATT_6D = eMarketTime_SevenDays;
		/// <summary>
		/// Every get returns a new EMarketTime holding 2, so calling Set on the result never
		/// changes what the next access returns.
		/// </summary>
		public static EMarketTime _eMKT_3DAY { get { return new EMarketTime(eMarketTime_ThreeDays); } }
		public EMarketTime(){ _value = 0; }
		public EMarketTime(int v){ _value = v; }
		public static void Write(Packet ins,EMarketTime v){ins.WriteInt(v._value);}
		public static void Read(Packet os, out EMarketTime v)
		{
			v = new EMarketTime();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// EMAKETST_UNKNOWN and EMAKETST_KEY both equal 0, the same as eMarketSortType_Name, so they cannot
/// be told apart once serialized; eMarketSortType_BeginTime (3) has no alias.
/// </summary>
public class EMarketSortType
	{
		public const int eMarketSortType_Name = 0;
		public const int eMarketSortType_Level = 1;
		public const int eMarketSortType_TimeLeft = 2;
		public const int eMarketSortType_BeginTime = 3;
		public const int eMarketSortType_Seller = 4;
		public const int eMarketSortType_Price = 5;
		public const int eMarketSortType_Max = 6;
		public const int EMAKETST_UNKNOWN = eMarketSortType_Name, EMAKETST_KEY = eMarketSortType_Name, EMAKETST_LEVEL = eMarketSortType_Level, EMAKETST_ENDTIME = eMarketSortType_TimeLeft, EMAKETST_SELLERNAME = eMarketSortType_Seller, EMAKETST_PRICE = eMarketSortType_Price;
		public EMarketSortType(){ _value = 0; }
		public EMarketSortType(int v){ _value = v; }
		public static void Write(Packet ins,EMarketSortType v){ins.WriteInt(v._value);}
		public static void Read(Packet os, out EMarketSortType v)
		{
			v = new EMarketSortType();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// Filter sent as a name, six ints, a money type, a sort key and a descending flag; the ranges
/// default to 0, while moneyType and orderBy stay null until set.
/// </summary>
public class SMarketSearch
	{
		public string itemName = string.Empty;
		public int itemPart;
		public int itemRarity;
		public int minLevel;
		public int maxLevel;
		public int minPrice;
		public int maxPrice;
		public EMoneyType moneyType;
		public EMarketSortType orderBy;
		public bool isDesc;
		public SMarketSearch()
		{
			itemPart = 0;
			itemRarity = 0;
			minLevel = 0;
			maxLevel = 0;
			minPrice = 0;
			maxPrice = 0;
		}
		public static void Write(Packet os,SMarketSearch v)
		{
			os.WriteString(v.itemName);
			os.WriteInt(v.itemPart);
			os.WriteInt(v.itemRarity);
			os.WriteInt(v.minLevel);
			os.WriteInt(v.maxLevel);
			os.WriteInt(v.minPrice);
			os.WriteInt(v.maxPrice);
			EMoneyType.Write(os,v.moneyType);
			// orderBy must not be null here, because EMarketSortType.Write reads its _value.
			EMarketSortType.Write(os,v.orderBy);
			os.WriteBool(v.isDesc);

		}
		public static void Read(Packet ins, out SMarketSearch v)
		{
			 v = new SMarketSearch();
			 v.itemName = ins.ReadString();
			 v.itemPart = ins.ReadInt();
			 v.itemRarity = ins.ReadInt();
			 v.minLevel = ins.ReadInt();
			 v.maxLevel = ins.ReadInt();
			 v.minPrice = ins.ReadInt();
			 v.maxPrice = ins.ReadInt();
			EMoneyType.Read(ins,out v.moneyType);
			EMarketSortType.Read(ins,out v.orderBy);
			 v.isDesc = ins.ReadBool();

		}
	}
/// <summary>
/// Listed-item record whose Write interleaves ids and names (sellerID, sellerName, slotID, buyerID,
/// buyerName, ...) in an order different from the field declarations, and Read mirrors that order.
/// </summary>
public class SMarketItemInfo
	{
		public string sellerName = string.Empty;
		public string buyerName = string.Empty;
		public string itemName = string.Empty;
		public int sellerID;
		public int slotID;
		public int buyerID;
		public int buyerPrice;
		public int itemLevel;
		/// <summary>
		/// sellTime and timeout are unsigned and use WriteUint/ReadUint; the other numeric fields
		/// are signed ints.
		/// </summary>
		public uint sellTime;
		public uint timeout;
		public EMoneyType moneyType;
		public int maxPrice;
		public int itemPart;
		public int itemRarity;
		public SItemInfo itemInfo;
		public int minPrice;
		public EMarketState state;
		public SMarketItemInfo()
		{
			sellerID = 0;
			slotID = 0;
			buyerID = 0;
			buyerPrice = 0;
			itemLevel = 0;
			sellTime = 0;
			timeout = 0;
			maxPrice = 0;
			itemPart = 0;
			itemRarity = 0;
			minPrice = 0;
		}
		public static void Write(Packet os,SMarketItemInfo v)
		{
			os.WriteInt(v.sellerID);
			os.WriteString(v.sellerName);
			os.WriteInt(v.slotID);
			os.WriteInt(v.buyerID);
			os.WriteString(v.buyerName);
			os.WriteInt(v.buyerPrice);
			os.WriteString(v.itemName);
			os.WriteInt(v.itemLevel);
			os.WriteUint(v.sellTime);
			os.WriteUint(v.timeout);
			EMoneyType.Write(os,v.moneyType);
			os.WriteInt(v.maxPrice);
			os.WriteInt(v.itemPart);
			os.WriteInt(v.itemRarity);
			SItemInfo.Write(os,v.itemInfo);
			os.WriteInt(v.minPrice);
			// state is left null by the constructor and must be assigned before Write, since
			// EMarketState.Write dereferences it.
			EMarketState.Write(os,v.state);

		}
		public static void Read(Packet ins, out SMarketItemInfo v)
		{
			 v = new SMarketItemInfo();
			 v.sellerID = ins.ReadInt();
			 v.sellerName = ins.ReadString();
			 v.slotID = ins.ReadInt();
			 v.buyerID = ins.ReadInt();
			 v.buyerName = ins.ReadString();
			 v.buyerPrice = ins.ReadInt();
			 v.itemName = ins.ReadString();
			 v.itemLevel = ins.ReadInt();
			 v.sellTime = ins.ReadUint();
			 v.timeout = ins.ReadUint();
			EMoneyType.Read(ins,out v.moneyType);
			 v.maxPrice = ins.ReadInt();
			 v.itemPart = ins.ReadInt();
			 v.itemRarity = ins.ReadInt();
			SItemInfo.Read(ins,out v.itemInfo);
			 v.minPrice = ins.ReadInt();
			EMarketState.Read(ins,out v.state);

		}
	}
/// <summary>
/// List of SMarketItemInfo; same count prefix, and Write casts each element to that type.
/// </summary>
public class vectorMarketItemInfo : System.Collections.ArrayList
	{
		public static void Write(Packet os,vectorMarketItemInfo v){os.WriteInt(v.Count);foreach (SMarketItemInfo iter in v) {SMarketItemInfo.Write(os,iter);}}
		public static void Read(Packet ins, out vectorMarketItemInfo v)
		{
			v = new vectorMarketItemInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				SMarketItemInfo temp_var_0;
				SMarketItemInfo.Read(ins,out temp_var_0);
				v.Add(temp_var_0);
			}

		}
	}
/// <summary>
/// Int-keyed map of listings; a repeated key in the stream makes Add throw during Read.
/// </summary>
public class mapMarketItemInfo : System.Collections.Generic.Dictionary<int, SMarketItemInfo>
	{
		public static void Write(Packet os,mapMarketItemInfo v){os.WriteInt(v.Count);foreach (System.Collections.Generic.KeyValuePair<int,SMarketItemInfo> iter in v) {os.WriteInt(iter.Key); SMarketItemInfo.Write(os,iter.Value);}}
		public static void Read(Packet ins, out mapMarketItemInfo v)
		{
			v = new mapMarketItemInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				int temp_var_0;
				temp_var_0 = ins.ReadInt();
				SMarketItemInfo temp_var_1;
				SMarketItemInfo.Read(ins,out temp_var_1);
				v.Add(temp_var_0,temp_var_1);
			}
		}
	}
/// <summary>
/// Three fields and no constructor; itemmoneyType is null until set, and both flags default to
/// false.
/// </summary>
public class SMarketMoneySearch
	{
		public EMoneyType itemmoneyType;
		public bool unitPrice;
		public bool isDesc;
		public static void Write(Packet os,SMarketMoneySearch v)
		{
			EMoneyType.Write(os,v.itemmoneyType);
			os.WriteBool(v.unitPrice);
			os.WriteBool(v.isDesc);

		}
		public static void Read(Packet ins, out SMarketMoneySearch v)
		{
			 v = new SMarketMoneySearch();
			EMoneyType.Read(ins,out v.itemmoneyType);
			 v.unitPrice = ins.ReadBool();
			 v.isDesc = ins.ReadBool();

		}
	}
public class SMarketMoneyInfo
	{
		public string sellerName = string.Empty;
		public int sellerID;
		public int slotID;
		public EMoneyType itemmoneyType;
		public uint itemCount;
		/// <summary>
		/// itemCount and exchangeRate are unsigned while price is a signed int, and each keeps its
		/// own width on the wire.
		/// </summary>
		public uint exchangeRate;
		public uint sellTime;
		public uint timeout;
		public EMoneyType moneyType;
		public int price;
		public EMarketState state;
		public SMarketMoneyInfo()
		{
			sellerID = 0;
			slotID = 0;
			itemCount = 0;
			exchangeRate = 0;
			sellTime = 0;
			timeout = 0;
			price = 0;
		}
		public static void Write(Packet os,SMarketMoneyInfo v)
		{
			os.WriteInt(v.sellerID);
			os.WriteString(v.sellerName);
			os.WriteInt(v.slotID);
			EMoneyType.Write(os,v.itemmoneyType);
			os.WriteUint(v.itemCount);
			os.WriteUint(v.exchangeRate);
			os.WriteUint(v.sellTime);
			os.WriteUint(v.timeout);
			EMoneyType.Write(os,v.moneyType);
			os.WriteInt(v.price);
			// As with SMarketItemInfo, state must be non-null before Write, because
			// EMarketState.Write reads its value.
			EMarketState.Write(os,v.state);

		}
		public static void Read(Packet ins, out SMarketMoneyInfo v)
		{
			 v = new SMarketMoneyInfo();
			 v.sellerID = ins.ReadInt();
			 v.sellerName = ins.ReadString();
			 v.slotID = ins.ReadInt();
			EMoneyType.Read(ins,out v.itemmoneyType);
			 v.itemCount = ins.ReadUint();
			 v.exchangeRate = ins.ReadUint();
			 v.sellTime = ins.ReadUint();
			 v.timeout = ins.ReadUint();
			EMoneyType.Read(ins,out v.moneyType);
			 v.price = ins.ReadInt();
			EMarketState.Read(ins,out v.state);

		}
	}
/// <summary>
/// List of SMarketMoneyInfo in count-then-elements form; any other element type fails the cast in
/// Write.
/// </summary>
public class vectorMarketMoneyInfo : System.Collections.ArrayList
	{
		public static void Write(Packet os,vectorMarketMoneyInfo v){os.WriteInt(v.Count);foreach (SMarketMoneyInfo iter in v) {SMarketMoneyInfo.Write(os,iter);}}
		public static void Read(Packet ins, out vectorMarketMoneyInfo v)
		{
			v = new vectorMarketMoneyInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				SMarketMoneyInfo temp_var_0;
				SMarketMoneyInfo.Read(ins,out temp_var_0);
				v.Add(temp_var_0);
			}

		}
	}
/// <summary>
/// Int-keyed map of money listings; duplicate keys in the stream make Add throw.
/// </summary>
public class mapMarketMoneyInfo : System.Collections.Generic.Dictionary<int, SMarketMoneyInfo>
	{
		public static void Write(Packet os,mapMarketMoneyInfo v){os.WriteInt(v.Count);foreach (System.Collections.Generic.KeyValuePair<int,SMarketMoneyInfo> iter in v) {os.WriteInt(iter.Key); SMarketMoneyInfo.Write(os,iter.Value);}}
		public static void Read(Packet ins, out mapMarketMoneyInfo v)
		{
			v = new mapMarketMoneyInfo();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				int temp_var_0;
				temp_var_0 = ins.ReadInt();
				SMarketMoneyInfo temp_var_1;
				SMarketMoneyInfo.Read(ins,out temp_var_1);
				v.Add(temp_var_0,temp_var_1);
			}
		}
	}
/// <summary>
/// ID is written before the two keys even though it is declared after them, and Read follows the
/// Write order.
/// </summary>
public class UserJoinGameInfo
	{
		public string lobbyKey = string.Empty;
		public string gatewayKey = string.Empty;
		public int ID;
		public static void Write(Packet os,UserJoinGameInfo v)
		{
			os.WriteInt(v.ID);
			os.WriteString(v.lobbyKey);
			os.WriteString(v.gatewayKey);

		}
		public static void Read(Packet ins, out UserJoinGameInfo v)
		{
			 v = new UserJoinGameInfo();
			 v.ID = ins.ReadInt();
			 v.lobbyKey = ins.ReadString();
			 v.gatewayKey = ins.ReadString();

		}
	}
/// <summary>
/// The constructor sets placeholder strings that Read overwrites; playerCount defaults to 0.
/// </summary>
public class GameServerInfo
	{
		public string instanceName = string.Empty;
		public string caption = string.Empty;
		public int playerCount;
		public GameServerInfo()
		{
			instanceName = "instanceName";
			caption = "caption";
		}
		public static void Write(Packet os,GameServerInfo v)
		{
			os.WriteString(v.instanceName);
			os.WriteString(v.caption);
			os.WriteInt(v.playerCount);

		}
		public static void Read(Packet ins, out GameServerInfo v)
		{
			 v = new GameServerInfo();
			 v.instanceName = ins.ReadString();
			 v.caption = ins.ReadString();
			 v.playerCount = ins.ReadInt();

		}
	}
/// <summary>
/// The only string-keyed map here: keys travel through WriteString/ReadString, and the default
/// string comparer is ordinal and case-sensitive, so keys that differ only in case stay distinct.
/// </summary>
public class mapGameServerInfos : System.Collections.Generic.Dictionary<System.String, GameServerInfo>
	{
		public static void Write(Packet os,mapGameServerInfos v){os.WriteInt(v.Count);foreach (System.Collections.Generic.KeyValuePair<System.String,GameServerInfo> iter in v) {os.WriteString(iter.Key); GameServerInfo.Write(os,iter.Value);}}
		public static void Read(Packet ins, out mapGameServerInfos v)
		{
			v = new mapGameServerInfos();
			int size = ins.ReadInt();
			for(int i=0;i<size;++i){
				System.String temp_var_0;
				temp_var_0 = ins.ReadString();
				GameServerInfo temp_var_1;
				GameServerInfo.Read(ins,out temp_var_1);
				v.Add(temp_var_0,temp_var_1);
			}
		}
	}
/// <summary>
/// Same single-int encoding; 0 (eTournamentMode_Invalid) is the default, and eTournamentMode_Max
/// (4) is one past the last mode.
/// </summary>
public class ETournamentMode
	{
		public const int eTournamentMode_Invalid = 0;
		public const int eTournamentMode_Normal = 1;
		public const int eTournamentMode_DemonRush = 2;
		public const int eTournamentMode_Angel = 3;
		public const int eTournamentMode_Max = 4;
		public ETournamentMode(){ _value = 0; }
		public ETournamentMode(int v){ _value = v; }
		public static void Write(Packet ins,ETournamentMode v){ins.WriteInt(v._value);}
		public static void Read(Packet os, out ETournamentMode v)
		{
			v = new ETournamentMode();
			v._value = os.ReadInt();
		}
		private int _value;
		public int Get(){ return _value; }
		public void Set(int v){ _value = v; }
		public string GetString(){ return _value.ToString(); }

	}
/// <summary>
/// Three signed ints written and read in declaration order (num, gold, score), all defaulting to 0.
/// </summary>
public class SActivityRewardInfo
	{
		public int num;
		public int gold;
		public int score;
		public SActivityRewardInfo()
		{
			num = 0;
			gold = 0;
			score = 0;
		}
		public static void Write(Packet os,SActivityRewardInfo v)
		{
			os.WriteInt(v.num);
			os.WriteInt(v.gold);
			os.WriteInt(v.score);

		}
		public static void Read(Packet ins, out SActivityRewardInfo v)
		{
			 v = new SActivityRewardInfo();
			 v.num = ins.ReadInt();
			 v.gold = ins.ReadInt();
			 v.score = ins.ReadInt();

		}
	}
