// Stand-in game server: store, bags, equipment and items (buy, rent, gift, extend the bag, equip,
// use, sell, skins, repair, treasure chests, home decoration), with item data from the client's tables.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>FirstBuy bits: 1 the starter pack, 2 the other one-time pack was bought.</summary>
		public uint FirstBuy;
	}

	public partial class Character
	{
		/// <summary>The open treasure box: its coins (0 once taken) and items (null once taken; the array is null when no box is open).</summary>
		public int BoxCoins;
		public SItemInfo[] BoxItems;

		/// <summary>
		/// The attributes (AttribTypeEnum ids) and fight power, by one rule: HP 100 + 10 a level + the weapons' TotalHp (as
		/// its fighter's), attack and defence the weapons' TotalAttack and TotalDefence (the weapons of Weapons()), fight
		/// power HP + attack + defence. Base values: the level's HP, no attack or defence.
		/// </summary>
		public vectorSCharacterAttributeInfos Attributes(out int power)
		{
			int hp = 100 + 10 * Level, attack = 0, defence = 0;
			foreach (int w in Weapons())
			{
				WeaponItemData d = ItemManager.Instance.WeaponItems[w];
				hp += d.TotalHp; attack += d.TotalAttack; defence += d.TotalDefence;
			}
			power = hp + attack + defence;
			vectorSCharacterAttributeInfos list = new vectorSCharacterAttributeInfos();
			foreach (int[] a in new[] { new[] { AttribTypeEnum.ATTR_MAXHP, 100 + 10 * Level, hp }, new[] { AttribTypeEnum.ATTR_PHYATK, 0, attack }, new[] { AttribTypeEnum.ATTR_PHYDEF, 0, defence } })
				list.Add(new SCharacterAttributeInfo { attrID = (byte)a[0], baseattrVal = (uint)a[1], finalattrVal = (uint)a[2] });
			return list;
		}
	}

	public partial class StandInServer
	{
		// ---------------- helpers other areas may call (all under lock (State)) ----------------

		/// <summary>Item flag bits: 1 bound, 4 rented (validTime is its end).</summary>
		internal const ushort ItemBound = 1, ItemRented = 4;
		internal const int DecoBagCapacity = 32;

		/// <summary>The item's table row, or null for an id the tables don't know.</summary>
		internal static ItemData ItemRow(int itemId)
		{
			ItemData data;
			return ItemManager.Instance.Items.TryGetValue(itemId, out data) ? data : null;
		}

		/// <summary>Decorations (wallpaper, floor, home items and sets) go to the home bag 3, the rest to bag 2.</summary>
		internal static byte BagFor(int itemId)
		{
			ItemData data = ItemRow(itemId);
			return data != null && data.Type >= (int)ItemType.WALLPAPER && data.Type <= (int)ItemType.HOMESET ? (byte)3 : (byte)2;
		}

		/// <summary>Cards, gems, boosters, skins, materials and energy stack in one slot.</summary>
		internal static bool Stacks(int itemId)
		{
			ItemData data = ItemRow(itemId);
			if (data == null) return false;
			switch ((ItemType)data.Type)
			{
			case ItemType.CARD: case ItemType.GEM: case ItemType.BOOSTER: case ItemType.ITEMSKIN:
			case ItemType.MATERIAL: case ItemType.ENERGY: return true;
			}
			return false;
		}

		internal static int Capacity(Character c, byte bagId)
		{
			return bagId == 2 ? c.BagCapacity : bagId == 3 ? DecoBagCapacity : 0;
		}

		/// <summary>The first free slot of a bag, or -1 when it is full.</summary>
		internal static int FreeSlot(Character c, byte bagId)
		{
			SortedDictionary<int, SItemInfo> bag = c.Bag(bagId);
			for (int i = 0; i < Capacity(c, bagId); i++)
				if (!bag.ContainsKey(i)) return i;
			return -1;
		}

		/// <summary>Whether count of the item fit in its bag (stacking onto what is there; an item that doesn't stack takes a slot each).</summary>
		internal static bool HasRoom(Character c, int itemId, int count)
		{
			byte bagId = BagFor(itemId);
			if (Stacks(itemId))
			{
				foreach (SItemInfo i in c.Bag(bagId).Values)
					if (i.ID == itemId && i.flag == 0) return true;
				count = 1;
			}
			return Capacity(c, bagId) - c.Bag(bagId).Count >= count;
		}

		/// <summary>
		/// Puts count of an item in the character's bag (bag 3 for decorations, else bag 2), stacking where the
		/// item stacks (else one a slot), and pushes NotifyItemUpdate when client is given. Returns the bag's item
		/// (the last one), or null when the bag is full or the id is unknown.
		/// </summary>
		internal SItemInfo GiveItem(Connection client, Character c, int itemId, int count, ushort flag = 0, long validTime = 0)
		{
			if (ItemRow(itemId) == null || count <= 0) return null;
			byte bagId = BagFor(itemId);
			SItemInfo item = null;
			if (Stacks(itemId) && flag == 0)
				foreach (SItemInfo i in c.Bag(bagId).Values)
					if (i.ID == itemId && i.flag == 0) { item = i; break; }
			if (item != null)
			{
				item.count += count;
				if (client != null) PushItemUpdate(client, bagId, item);
				return item;
			}
			int slots = Stacks(itemId) ? 1 : count;
			if (Capacity(c, bagId) - c.Bag(bagId).Count < slots) return null;
			for (int n = 0; n < slots; n++)
			{
				int slot = FreeSlot(c, bagId);
				item = State.NewItem(itemId, count / slots, slot);
				item.flag = flag;
				item.validTime = validTime;
				item.durability = Durability(itemId);
				c.Bag(bagId)[slot] = item;
				if (client != null) PushItemUpdate(client, bagId, item);
			}
			return item;
		}

		/// <summary>Full durability: 100 for what is worn (weapons, rings, necklaces, belts), else 0.</summary>
		internal static uint Durability(int itemId)
		{
			ItemData data = ItemRow(itemId);
			return data != null && data.Type >= (int)ItemType.WEAPON && data.Type <= (int)ItemType.BELT ? 100u : 0u;
		}

		/// <summary>The item in a bag slot, or null.</summary>
		internal static SItemInfo ItemAt(Character c, byte bagId, int slot)
		{
			SItemInfo item;
			return c.Bag(bagId).TryGetValue(slot, out item) ? item : null;
		}

		/// <summary>
		/// Takes count from a bag slot (all of it when count &lt;= 0 or more than there is) and pushes the update
		/// or the destroy when client is given. Returns the item as it was, or null for an empty slot.
		/// </summary>
		internal SItemInfo TakeItem(Connection client, Character c, byte bagId, int slot, int count = 0)
		{
			SItemInfo item = ItemAt(c, bagId, slot);
			if (item == null) return null;
			if (count > 0 && count < item.count)
			{
				item.count -= count;
				if (client != null) PushItemUpdate(client, bagId, item);
				return item;
			}
			c.Bag(bagId).Remove(slot);
			if (client != null) PushItemDestroy(client, bagId, slot);
			return item;
		}

		internal static void PushItemUpdate(Connection client, byte bagId, SItemInfo item)
		{
			client.Send(ProtocolGame_METHOD.uMethodID_NotifyItemUpdate, p => { p.WriteByte(bagId); SItemInfo.Write(p, item); });
		}

		internal static void PushItemDestroy(Connection client, byte bagId, int slot)
		{
			client.Send(ProtocolGame_METHOD.uMethodID_NotifyItemDestroy, p => { p.WriteByte(bagId); p.WriteUint((uint)slot); });
		}

		internal static void PushItemSwap(Connection client, byte srcBag, int srcSlot, byte dstBag, int dstSlot)
		{
			client.Send(ProtocolGame_METHOD.uMethodID_NotifyItemSwap, p => { p.WriteByte(srcBag); p.WriteUint((uint)srcSlot); p.WriteByte(dstBag); p.WriteUint((uint)dstSlot); });
		}

		/// <summary>Pushes the character's fight power and attributes (UpdateCharacterAttribute).</summary>
		internal static void PushAttributes(Connection client)
		{
			int power;
			vectorSCharacterAttributeInfos list = client.Character.Attributes(out power);
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharacterAttribute, p => { p.WriteInt(power); vectorSCharacterAttributeInfos.Write(p, list); });
		}

		/// <summary>Pushes the character's coins and the account's gold (UpdateMoneyInfo).</summary>
		internal static void PushMoney(Connection client)
		{
			SMoneyInfo money = new SMoneyInfo();
			money.coin = client.Character.Coin;
			money.gold = client.Character.Owner != null ? client.Character.Owner.Gold : 0;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateMoneyInfo, p => SMoneyInfo.Write(p, money));
		}

		/// <summary>Takes a price in coins (currency 1) or the account's gold (2); false when short.</summary>
		internal static bool Pay(Character c, int currencyType, long price)
		{
			if (price < 0) return false;
			if (currencyType == EMoneyType.eMoney_Coin)
			{
				if (c.Coin < price) return false;
				c.Coin -= (uint)price;
				return true;
			}
			if (currencyType == EMoneyType.eMoney_Gold && c.Owner != null)
			{
				if (c.Owner.Gold < price) return false;
				c.Owner.Gold -= (uint)price;
				return true;
			}
			return false;
		}

		internal static void PushEnergy(Connection client)
		{
			Character c = client.Character;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharEnergy, p => { p.WriteUint(c.Energy); p.WriteUint(c.MaxEnergy); p.WriteLong(DateTimeOffset.UtcNow.ToUnixTimeSeconds()); });
		}

		internal static SCharacterVIPData VipData(Character c)
		{
			SCharacterVIPData vip = new SCharacterVIPData();
			vip.viplevel = c.VipLevel;
			vip.vaildtime = c.VipUntil;
			return vip;
		}

		internal static void PushVip(Connection client)
		{
			SCharacterVIPData vip = VipData(client.Character);
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharVIP, p => SCharacterVIPData.Write(p, vip));
		}

		internal static void PushSpirit(Connection client)
		{
			uint spirit = (uint)client.Character.Spirit;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharSpirit, p => p.WriteUint(spirit));
		}

		// ---------------- the jobs ----------------

		partial void RegisterItems()
		{
			On(ProtocolGame_METHOD.uMethodID_BuyItem, (c, r) => { SBuyitemInfo info; SBuyitemInfo.Read(r, out info); BuyItem(c, -1, info); });
			On(ProtocolGame_METHOD.uMethodID_GiftBuyItem, (c, r) => { int to = r.ReadInt(); SBuyitemInfo info; SBuyitemInfo.Read(r, out info); BuyItem(c, to, info); });
			On(ProtocolGame_METHOD.uMethodID_RentItem, (c, r) => RentItem(c, -1, r));
			On(ProtocolGame_METHOD.uMethodID_GiftRentItem, (c, r) => RentItem(c, r.ReadInt(), r));
			On(ProtocolGame_METHOD.uMethodID_ExtendBag, ExtendBag);
			On(ProtocolGame_METHOD.uMethodID_EquipItem, EquipItem);
			On(ProtocolGame_METHOD.uMethodID_UnequipItem, UnequipItem);
			On(ProtocolGame_METHOD.uMethodID_SwapItem, SwapItem);
			On(ProtocolGame_METHOD.uMethodID_UseItem, UseItem);
			On(ProtocolGame_METHOD.uMethodID_RenewItem, RenewItem);
			On(ProtocolGame_METHOD.uMethodID_SaleItem, SaleItem);
			On(ProtocolGame_METHOD.uMethodID_ChangeItemSkin, ChangeItemSkin);
			On(ProtocolGame_METHOD.uMethodID_RepairItem, RepairItem);
			On(ProtocolGame_METHOD.uMethodID_RepairEquipBag, RepairEquipBag);
			On(ProtocolGame_METHOD.uMethodID_OpenTreasureBox, OpenTreasureBox);
			On(ProtocolGame_METHOD.uMethodID_MoveItemFromBox, MoveItemFromBox);
			On(ProtocolGame_METHOD.uMethodID_MoveAllItemFromBox, MoveAllItemFromBox);
			On(ProtocolGame_METHOD.uMethodID_CloseTreasureBox, CloseTreasureBox);
			On(ProtocolGame_METHOD.uMethodID_EquipHomeItem, EquipHomeItem);
			On(ProtocolGame_METHOD.uMethodID_UnequipHomeItem, UnequipHomeItem);
			On(ProtocolGame_METHOD.uMethodID_SetHomeItemPosition, SetHomeItemPosition);
		}

		/// <summary>The one-time packs and their FirstBuy bits (as the store lists them).</summary>
		private static int FirstBuyBit(int itemId)
		{
			return itemId == 801005 ? 1 : itemId == 802006 ? 2 : 0;
		}

		/// <summary>A character by id among all accounts.</summary>
		private Character FindCharacter(int id)
		{
			foreach (Account a in State.Accounts.Values)
				foreach (Character c in a.Characters)
					if (c.Id == id) return c;
			return null;
		}

		/// <summary>The logged-in connection playing a character, or null.</summary>
		private Connection ConnectionOf(Character c)
		{
			lock (m_Connections)
				return m_Connections.Find(x => x.Character == c);
		}

		/// <summary>Checks an order against the store row, the buyer's level and purse and the receiver's bag.</summary>
		private int CheckOrder(Character buyer, Character to, int itemId, int count, int currency, long price, int levelLimit)
		{
			if (ItemRow(itemId) == null || count <= 0) return EServerErrorType.eItemError_BuyCantFindItem;
			if (levelLimit > buyer.Level) return EServerErrorType.eItemError_LevelLimit;
			int bit = FirstBuyBit(itemId);
			if (bit != 0 && (count > 1 || (to.Owner.FirstBuy & bit) != 0)) return EServerErrorType.eItemError_BuyCountBeyondLimit;
			if (!HasRoom(to, itemId, count)) return EServerErrorType.eItemError_BagFull;
			if (!Pay(buyer, currency, price)) return EServerErrorType.eItemError_BuyNotEnoughMoneny;
			if (bit != 0) to.Owner.FirstBuy |= (uint)bit;
			return EServerErrorType.eSuccess;
		}

		/// <summary>Buy (to = -1) or gift a store item: price from the store row times the count, in the row's currency.</summary>
		private void BuyItem(Connection client, int to, SBuyitemInfo info)
		{
			Character c = client.Character;
			Character receiver = to < 0 ? c : FindCharacter(to);
			ShopItemData row;
			int error;
			if (!ItemManager.Instance.ShopItems.TryGetValue(info.itemID, out row)) error = EServerErrorType.eItemError_BuyCantFindItem;
			else if (receiver == null) error = EServerErrorType.eGS_InvalidPlayer;
			else if (info.currencyType != row.CurrencyType) error = EServerErrorType.eGS_MoneyTypeError;
			else error = CheckOrder(c, receiver, row.Id, (int)info.count, row.CurrencyType, (long)(row.CurrencyType == 1 ? row.Coin : row.Gold) * info.count, row.LevelLimit);
			if (error == EServerErrorType.eSuccess)
			{
				Connection rc = ConnectionOf(receiver);
				PushMoney(client);
				GiveItem(rc, receiver, row.Id, (int)info.count);
				int bit = FirstBuyBit(row.Id);
				if (bit != 0 && rc != null)
				{
					uint firstBuy = receiver.Owner.FirstBuy;
					rc.Send(ProtocolGame_METHOD.uMethodID_UpdateFirstBuy, p => p.WriteUint(firstBuy));
				}
			}
			if (to >= 0)
				client.Send(ProtocolGame_METHOD.uMethodID_GiftBuyItemResult, p => { Error(p, error); p.WriteInt(to); SBuyitemInfo.Write(p, info); });
			else if (error != EServerErrorType.eSuccess)
				client.Send(ProtocolGame_METHOD.uMethodID_BuyItemFailed, p => Error(p, error));
		}

		private static readonly int[] RentDays = { 1, 7, 15 };

		/// <summary>
		/// Rent (to = -1) or gift a rental: rent id, added level, attribute count, set, days type (0/1/2 = 1/7/15 days).
		/// Price as the buy dialog shows it: (base + set cost) times the period's factor, and half the price more per
		/// level above 2 (boosters have no levels); the item is the rent block's id at that level.
		/// </summary>
		private void RentItem(Connection client, int to, Packet r)
		{
			int rentId = r.ReadInt(), addLevel = r.ReadInt();
			r.ReadByte(); r.ReadBool();
			byte daysType = r.ReadByte();
			Character c = client.Character;
			Character receiver = to < 0 ? c : FindCharacter(to);
			ShopItemRentData row;
			int error;
			int itemId = rentId;
			if (!ItemManager.Instance.ShopRentItems.TryGetValue(rentId, out row) || daysType > 2) error = EServerErrorType.eItemError_BuyCantFindItem;
			else if (receiver == null) error = EServerErrorType.eGS_InvalidPlayer;
			else
			{
				int cost = row.BaseCost + row.SetCost;
				cost *= daysType == 2 ? row.fifteendaysTime : daysType == 1 ? row.sevendaysTime : row.onedaysTime;
				ItemData data = ItemRow(rentId);
				if (data != null && data.Type != (int)ItemType.BOOSTER)
				{
					cost = (int)(cost * (1 + addLevel * 0.5f));
					itemId = rentId / 100 * 100 + addLevel + 2;
				}
				error = CheckOrder(c, receiver, itemId, 1, row.CurrencyType, cost, 0);
			}
			if (error == EServerErrorType.eSuccess)
			{
				PushMoney(client);
				GiveItem(ConnectionOf(receiver), receiver, itemId, 1, ItemRented, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + RentDays[daysType] * 86400L);
			}
			if (to >= 0)
				client.Send(ProtocolGame_METHOD.uMethodID_GiftRentItemResult, p => { Error(p, error); p.WriteInt(to); p.WriteInt(rentId); });
			else if (error != EServerErrorType.eSuccess)
				client.Send(ProtocolGame_METHOD.uMethodID_RentItemFailed, p => Error(p, error));
		}

		internal const int BagStep = 8, BagMax = 128, BagStepPrice = 3000;

		/// <summary>Bag id, count: each step adds 8 slots for 3000 coins, up to 128 slots.</summary>
		private void ExtendBag(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			uint count = r.ReadUint();
			Character c = client.Character;
			int error = EServerErrorType.eSuccess;
			if (bagId != 2 || count == 0 || c.BagCapacity + BagStep * (long)count > BagMax) error = EServerErrorType.eItemError_Extend_Limit;
			else if (!Pay(c, EMoneyType.eMoney_Coin, BagStepPrice * (long)count)) error = EServerErrorType.eItemError_Extend_NotEnoughMoneny;
			else
			{
				c.BagCapacity += BagStep * (int)count;
				PushMoney(client);
			}
			uint capacity = (uint)c.BagCapacity;
			client.Send(ProtocolGame_METHOD.uMethodID_ExtendBagResult, p => { Error(p, error); p.WriteByte(bagId); p.WriteUint(capacity); });
		}

		/// <summary>Equipment slots by item type (as the inventory places them): first and last.</summary>
		private static bool PartFits(int type, int part)
		{
			switch ((ItemType)type)
			{
			case ItemType.WEAPON: return part == 0 || part == 1;
			case ItemType.RING: return part == 2 || part == 3;
			case ItemType.NECKLACE: return part == 4;
			case ItemType.BELT: return part == 5;
			case ItemType.AVATAR: return part == 6;
			case ItemType.WING: return part == 7;
			case ItemType.CARD: return part >= 11 && part <= 15;
			}
			return false;
		}

		private static bool Expired(SItemInfo item)
		{
			return (item.flag & ItemRented) != 0 && item.validTime < DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Part, bag, slot: the bag item takes the part (and is bound), what was there goes to its bag slot.</summary>
		private void EquipItem(Connection client, Packet r)
		{
			byte part = r.ReadByte(), bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, bagId, slot);
			ItemData data = item == null ? null : ItemRow(item.ID);
			int error = EServerErrorType.eSuccess;
			if (bagId != 2 || data == null) error = EServerErrorType.eItemError_NoExist;
			else if (!PartFits(data.Type, part)) error = EServerErrorType.eItemError_CantBeEquiped;
			else if (data.LevelRequirement > c.Level) error = EServerErrorType.eItemError_LevelLimit;
			else if (Expired(item)) error = EServerErrorType.eItemError_RentTimeover;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_EquipErrorFailed, p => Error(p, error));
				return;
			}
			SItemInfo old = ItemAt(c, 1, part);
			c.Bag(2).Remove(slot);
			if (old != null) { old.slot = slot; c.Bag(2)[slot] = old; }
			item.slot = part;
			c.Bag(1)[part] = item;
			PushItemSwap(client, 2, slot, 1, part);
			if ((item.flag & ItemBound) == 0 && (data.Type != (int)ItemType.CARD))
			{
				item.flag |= ItemBound;
				PushItemUpdate(client, 1, item);
			}
			PushAttributes(client);
		}

		/// <summary>Part, bag, slot (65535: the first free one).</summary>
		private void UnequipItem(Connection client, Packet r)
		{
			byte part = r.ReadByte(), bagId = r.ReadByte();
			uint slot = r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, 1, part);
			int free = slot == 65535 ? FreeSlot(c, 2) : ItemAt(c, 2, (int)slot) == null && slot < c.BagCapacity ? (int)slot : -1;
			int error = item == null ? EServerErrorType.eItemError_NoExist : bagId != 2 || free < 0 ? EServerErrorType.eItemError_BagFull : EServerErrorType.eSuccess;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UnEquipErrorFailed, p => Error(p, error));
				return;
			}
			c.Bag(1).Remove(part);
			item.slot = free;
			c.Bag(2)[free] = item;
			PushItemSwap(client, 1, part, 2, free);
			PushAttributes(client);
		}

		/// <summary>Bag, two slots of it: swaps the main and secondary weapon (equipment) or two bag slots.</summary>
		private void SwapItem(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int a = (int)r.ReadUint(), b = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo x = ItemAt(c, bagId, a), y = ItemAt(c, bagId, b);
			bool fits = bagId == 1 ? (x == null || PartFits(ItemRow(x.ID).Type, b)) && (y == null || PartFits(ItemRow(y.ID).Type, a))
				: bagId == 2 && Math.Max(a, b) < c.BagCapacity;
			if (x == null || a == b || !fits)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_SwapItemFailed, p => Error(p, EServerErrorType.eItemError_CantBeSwapped));
				return;
			}
			c.Bag(bagId).Remove(a);
			c.Bag(bagId).Remove(b);
			x.slot = b; c.Bag(bagId)[b] = x;
			if (y != null) { y.slot = a; c.Bag(bagId)[a] = y; }
			PushItemSwap(client, bagId, a, bagId, b);
		}

		/// <summary>
		/// Bag, slot: energy items add their Param to the energy (not past the maximum), VIP items give the item's
		/// level for Param days (added to a running term), boosters go to the booster slots 17-21 (replacing one of
		/// the same kind).
		/// </summary>
		private void UseItem(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, bagId, slot);
			ItemData data = item == null ? null : ItemRow(item.ID);
			int error = data == null ? EServerErrorType.eItemError_NoExist : EServerErrorType.eSuccess;
			if (data != null && data.Type == (int)ItemType.ENERGY)
			{
				if (c.Energy >= c.MaxEnergy) error = EServerErrorType.eItemError_CantUseItem;
				else
				{
					c.Energy = Math.Min(c.MaxEnergy, c.Energy + (uint)data.Param);
					TakeItem(client, c, bagId, slot, 1);
					PushEnergy(client);
				}
			}
			else if (data != null && data.Type == (int)ItemType.VIP)
			{
				long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				c.VipLevel = Math.Max(c.VipLevel, data.Level);
				c.VipUntil = Math.Max(now, c.VipUntil) + (long)(data.Param * 86400);
				TakeItem(client, c, bagId, slot, 1);
				PushVip(client);
			}
			else if (data != null && data.Type == (int)ItemType.BOOSTER)
			{
				int part = -1;
				for (int i = 21; i >= 17; i--)
				{
					SItemInfo on = ItemAt(c, 1, i);
					if (on == null) part = part < 0 || ItemAt(c, 1, part) != null ? i : Math.Min(part, i);
					else if (ItemRow(on.ID).SubType == data.SubType) { part = i; break; }
				}
				if (part < 0) error = EServerErrorType.eItemError_NotEnoughSlot;
				else
				{
					SItemInfo used = State.NewItem(item.ID, 1, part);
					used.validTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
					c.Bag(1)[part] = used;
					TakeItem(client, c, bagId, slot, 1);
					PushItemUpdate(client, 1, used);
				}
			}
			else if (data != null) error = EServerErrorType.eItemError_CantUseItem;
			if (error != EServerErrorType.eSuccess)
				client.Send(ProtocolGame_METHOD.uMethodID_UseItemFailed, p => Error(p, error));
		}

		/// <summary>Bag, slot, days type (0: one day at the one-day price, 1: seven days at the seven-day price).</summary>
		private void RenewItem(Connection client, Packet r)
		{
			int bagId = r.ReadInt(), slot = r.ReadInt();
			byte daysType = r.ReadByte();
			Character c = client.Character;
			SItemInfo item = bagId == 1 || bagId == 2 ? ItemAt(c, (byte)bagId, slot) : null;
			ShopItemRentData row = null;
			int error = EServerErrorType.eSuccess;
			if (item == null || (item.flag & ItemRented) == 0 || !ItemManager.Instance.ShopRentItems.TryGetValue(item.ID / 100 * 100 + 1, out row))
				error = EServerErrorType.eItemError_NotRent;
			else if (daysType > 1 || !Pay(c, row.CurrencyType, (long)row.BaseCost * (daysType == 1 ? row.sevendaysTime : row.onedaysTime)))
				error = EServerErrorType.eItemError_NotEnoughMoneny;
			else
			{
				item.validTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), item.validTime) + (daysType == 1 ? 7 : 1) * 86400L;
				PushItemUpdate(client, (byte)bagId, item);
				PushMoney(client);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_RenewItemResult, p => { Error(p, error); p.WriteInt(bagId); p.WriteInt(slot); p.WriteByte(daysType); });
		}

		/// <summary>Bag, slot, count: coins for the item's CoinSell each; rentals can't be sold.</summary>
		private void SaleItem(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			int count = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo item = bagId == 2 || bagId == 3 ? ItemAt(c, bagId, slot) : null;
			if (item == null || (item.flag & ItemRented) != 0 || count <= 0 || count > item.count)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_SaleItemFailed, p => Error(p, item == null ? EServerErrorType.eItemError_NoExist : EServerErrorType.eItemError_CantSellItem));
				return;
			}
			c.Coin += (uint)(ItemRow(item.ID).CoinSell * count);
			TakeItem(client, c, bagId, slot, count);
			PushMoney(client);
		}

		/// <summary>Attribute 14 of a weapon is its skin (1-6: a skin item's sub type; sub type 7 takes it off).</summary>
		internal const byte SkinAttr = 14, WearAttr = 15, AttackAttr = 2, PosXAttr = 11, PosYAttr = 12;

		internal static SItemAttributeInfo Attr(SItemInfo item, byte id)
		{
			foreach (SItemAttributeInfo a in item.property)
				if (a.attrID == id) return a;
			return null;
		}

		internal static void SetAttr(SItemInfo item, byte id, int value)
		{
			SItemAttributeInfo a = Attr(item, id);
			if (value < 0) { if (a != null) item.property.Remove(a); return; }
			if (a == null) { a = new SItemAttributeInfo(); a.attrID = id; item.property.Add(a); }
			a.attrVal = (ushort)value;
		}

		/// <summary>Weapon slot (personal bag, else equipment), skin item slot (personal bag).</summary>
		private void ChangeItemSkin(Connection client, Packet r)
		{
			int weaponSlot = (int)r.ReadUint(), skinSlot = (int)r.ReadUint();
			Character c = client.Character;
			byte bagId = 2;
			SItemInfo weapon = ItemAt(c, 2, weaponSlot);
			if (weapon == null || ItemRow(weapon.ID).Type != (int)ItemType.WEAPON) { bagId = 1; weapon = ItemAt(c, 1, weaponSlot); }
			SItemInfo skin = ItemAt(c, 2, skinSlot);
			ItemData skinData = skin == null ? null : ItemRow(skin.ID);
			int error = EServerErrorType.eSuccess;
			if (weapon == null || ItemRow(weapon.ID).Type != (int)ItemType.WEAPON || skinData == null || skinData.Type != (int)ItemType.ITEMSKIN)
				error = EServerErrorType.eItemError_NoExist;
			else
			{
				SetAttr(weapon, SkinAttr, skinData.SubType >= 1 && skinData.SubType <= 6 ? skinData.SubType : -1);
				TakeItem(client, c, 2, skinSlot, 1);
				PushItemUpdate(client, bagId, weapon);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_ChangeItemSkinResult, p => Error(p, error));
		}

		/// <summary>
		/// Coins to mend an item's wear, as the repair button prices it: attribute 15 is what is left of its
		/// durability (none: unworn); weapons cost 20 per attack point (attribute 2) times the worn share, gear one
		/// coin per point; VIPs pay 80%.
		/// </summary>
		internal static int RepairPrice(Character c, SItemInfo item)
		{
			SItemAttributeInfo left = Attr(item, WearAttr);
			ItemData data = ItemRow(item.ID);
			if (left == null || data == null || item.durability == 0) return 0;
			float price = 0f;
			if (data.Type == (int)ItemType.WEAPON)
			{
				SItemAttributeInfo atk = Attr(item, AttackAttr);
				if (atk != null) price = atk.attrVal * 20f * ((long)item.durability - left.attrVal) / item.durability;
			}
			else if (data.Type >= (int)ItemType.RING && data.Type <= (int)ItemType.BELT)
				price = (long)item.durability - left.attrVal;
			if (c.VipLevel > 0 && c.VipUntil > DateTimeOffset.UtcNow.ToUnixTimeSeconds()) price *= 0.8f;
			return (int)price;
		}

		private int Repair(Connection client, List<KeyValuePair<byte, SItemInfo>> items)
		{
			Character c = client.Character;
			long total = 0;
			foreach (KeyValuePair<byte, SItemInfo> i in items) total += RepairPrice(c, i.Value);
			if (total <= 0) return EServerErrorType.eItemError_Repair_NoWearOut;
			if (!Pay(c, EMoneyType.eMoney_Coin, total)) return EServerErrorType.eItemError_NotEnoughMoneny;
			foreach (KeyValuePair<byte, SItemInfo> i in items)
				if (RepairPrice(c, i.Value) > 0 || Attr(i.Value, WearAttr) != null)
				{
					SetAttr(i.Value, WearAttr, -1);
					PushItemUpdate(client, i.Key, i.Value);
				}
			PushMoney(client);
			return EServerErrorType.eSuccess;
		}

		private void RepairItem(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			SItemInfo item = bagId == 1 || bagId == 2 ? ItemAt(client.Character, bagId, slot) : null;
			List<KeyValuePair<byte, SItemInfo>> list = new List<KeyValuePair<byte, SItemInfo>>();
			if (item != null) list.Add(new KeyValuePair<byte, SItemInfo>(bagId, item));
			int error = item == null ? EServerErrorType.eItemError_NoExist : Repair(client, list);
			client.Send(ProtocolGame_METHOD.uMethodID_RepairItemResult, p => Error(p, error));
		}

		private void RepairEquipBag(Connection client, Packet r)
		{
			List<KeyValuePair<byte, SItemInfo>> list = new List<KeyValuePair<byte, SItemInfo>>();
			foreach (SItemInfo item in client.Character.Bag(1).Values) list.Add(new KeyValuePair<byte, SItemInfo>(1, item));
			int error = Repair(client, list);
			client.Send(ProtocolGame_METHOD.uMethodID_RepairEquipBagResult, p => Error(p, error));
		}

		/// <summary>What each chest holds: coins, then item id and count pairs (the stand-in's loot table).</summary>
		private static readonly Dictionary<int, int[]> ChestLoot = new Dictionary<int, int[]>
		{
			{ 800009, new[] { 100, 600001, 2, 700001, 1 } },	// Battle Chest
			{ 800019, new[] { 500 } },							// Coin Bag
			{ 801005, new[] { 200, 201101, 1, 301001, 1, 830001, 2 } },	// Starter Pack
			{ 802006, new[] { 200, 202101, 1, 302001, 1 } },	// Amazon Pack
		};

		/// <summary>Bag, slot of a chest: it is used up and its coins and items wait in the open box (slot 5 = the coins).</summary>
		private void OpenTreasureBox(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo chest = ItemAt(c, bagId, slot);
			int[] loot;
			if (chest == null || !ChestLoot.TryGetValue(chest.ID, out loot))
			{
				client.Send(ProtocolGame_METHOD.uMethodID_OpenTreasureBoxFailed, p => Error(p, EServerErrorType.eItemError_NotOpenBox));
				return;
			}
			TakeItem(client, c, bagId, slot, 1);
			c.BoxCoins = loot[0];
			c.BoxItems = new SItemInfo[(loot.Length - 1) / 2];
			for (int i = 0; i < c.BoxItems.Length; i++)
				c.BoxItems[i] = State.NewItem(loot[1 + 2 * i], loot[2 + 2 * i], i);
			vectorItemInfos items = new vectorItemInfos();
			foreach (SItemInfo i in c.BoxItems) items.Add(i);
			int coins = c.BoxCoins;
			client.Send(ProtocolGame_METHOD.uMethodID_OpenTreasureBoxOK, p => { p.WriteInt(coins); vectorItemInfos.Write(p, items); });
		}

		/// <summary>Moves one entry of the open box (5: the coins) into the bag; false when it can't.</summary>
		private bool LootBox(Connection client, int slot)
		{
			Character c = client.Character;
			if (slot == 5 && c.BoxCoins > 0)
			{
				c.Coin += (uint)c.BoxCoins;
				c.BoxCoins = 0;
				PushMoney(client);
			}
			else if (c.BoxItems != null && slot >= 0 && slot < c.BoxItems.Length && c.BoxItems[slot] != null)
			{
				if (GiveItem(client, c, c.BoxItems[slot].ID, c.BoxItems[slot].count) == null) return false;
				c.BoxItems[slot] = null;
			}
			else return false;
			client.Send(ProtocolGame_METHOD.uMethodID_DestroyItemInBox, p => p.WriteUint((uint)slot));
			return true;
		}

		private void MoveItemFromBox(Connection client, Packet r)
		{
			int slot = (int)r.ReadUint();
			r.ReadByte();
			Character c = client.Character;
			if (c.BoxItems == null)
				client.Send(ProtocolGame_METHOD.uMethodID_MoveItemFromBoxFailed, p => Error(p, EServerErrorType.eItemError_NotOpenBox));
			else if (!LootBox(client, slot))
				client.Send(ProtocolGame_METHOD.uMethodID_MoveItemFromBoxFailed, p => Error(p, EServerErrorType.eItemError_BagFull));
		}

		private void MoveAllItemFromBox(Connection client, Packet r)
		{
			Character c = client.Character;
			int error = c.BoxItems == null ? EServerErrorType.eItemError_NotOpenBox : EServerErrorType.eSuccess;
			if (error == EServerErrorType.eSuccess)
			{
				if (c.BoxCoins > 0) LootBox(client, 5);
				for (int i = 0; i < c.BoxItems.Length; i++)
					if (c.BoxItems[i] != null && !LootBox(client, i)) error = EServerErrorType.eItemError_BagFull;
			}
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_MoveAllItemFromBoxFailed, p => Error(p, error));
				return;
			}
			c.BoxItems = null;
			client.Send(ProtocolGame_METHOD.uMethodID_MoveAllItemFromBoxOK, null);
		}

		/// <summary>Closes the open box; what is left in it is thrown away.</summary>
		private void CloseTreasureBox(Connection client, Packet r)
		{
			Character c = client.Character;
			int error = c.BoxItems == null ? EServerErrorType.eItemError_NotOpenBox : EServerErrorType.eSuccess;
			c.BoxItems = null;
			c.BoxCoins = 0;
			client.Send(ProtocolGame_METHOD.uMethodID_CloseTreasureBoxResult, p => Error(p, error));
		}

		/// <summary>Which home slots a decoration may take: 0 wallpaper or set, 1 floor, 2-11 free items.</summary>
		private static bool HomePartFits(int type, int part)
		{
			switch ((ItemType)type)
			{
			case ItemType.WALLPAPER: case ItemType.HOMESET: return part == 0;
			case ItemType.FLOOR: return part == 1;
			case ItemType.HOMEITEM: return part >= 2 && part <= 11;
			}
			return false;
		}

		/// <summary>Part, x, y, bag (3: the home bag), slot: places the item; what held the part goes back to the bag slot.</summary>
		private void EquipHomeItem(Connection client, Packet r)
		{
			byte part = r.ReadByte();
			ushort x = r.ReadUshort(), y = r.ReadUshort();
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, bagId, slot);
			if (bagId != 3 || item == null || !HomePartFits(ItemRow(item.ID).Type, part))
			{
				client.Send(ProtocolGame_METHOD.uMethodID_EquipErrorFailed, p => Error(p, EServerErrorType.eItemError_CantBeEquiped));
				return;
			}
			SItemInfo old = ItemAt(c, 4, part);
			c.Bag(3).Remove(slot);
			if (old != null) { old.slot = slot; c.Bag(3)[slot] = old; PushItemUpdate(client, 3, old); }
			else PushItemDestroy(client, 3, slot);
			item.slot = part;
			if (part >= 2) { SetAttr(item, PosXAttr, x); SetAttr(item, PosYAttr, y); }
			c.Bag(4)[part] = item;
			PushItemUpdate(client, 4, item);
		}

		/// <summary>Part, bag, slot (65535: the first free one): takes a placed decoration back to the home bag.</summary>
		private void UnequipHomeItem(Connection client, Packet r)
		{
			byte part = r.ReadByte(), bagId = r.ReadByte();
			r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, 4, part);
			int free = FreeSlot(c, 3);
			if (item == null || bagId != 3 || free < 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UnEquipErrorFailed, p => Error(p, item == null ? EServerErrorType.eItemError_NoExist : EServerErrorType.eItemError_BagFull));
				return;
			}
			c.Bag(4).Remove(part);
			SetAttr(item, PosXAttr, -1);
			SetAttr(item, PosYAttr, -1);
			item.slot = free;
			c.Bag(3)[free] = item;
			PushItemSwap(client, 4, part, 3, free);
		}

		/// <summary>Part, x, y: moves a placed free item (the client keeps its own copy; no reply).</summary>
		private void SetHomeItemPosition(Connection client, Packet r)
		{
			byte part = r.ReadByte();
			ushort x = r.ReadUshort(), y = r.ReadUshort();
			SItemInfo item = ItemAt(client.Character, 4, part);
			if (item == null || part < 2) return;
			SetAttr(item, PosXAttr, x);
			SetAttr(item, PosYAttr, y);
		}

		private static SBagInfo BagInfo(Character c, byte bagId)
		{
			SBagInfo info = new SBagInfo();
			info.bagID = bagId;
			info.capacity = (uint)Capacity(c, bagId);
			info.iteminfos = new vectorItemInfos();
			foreach (SItemInfo item in c.Bag(bagId).Values)
				info.iteminfos.Add(item);
			return info;
		}

		/// <summary>On entering the world: the bags, money, energy, VIP and attributes.</summary>
		partial void EnterWorldItems(Connection client)
		{
			Character c = client.Character;
			SBagGroup group = new SBagGroup();
			group.equipbag = BagInfo(c, 1);
			group.basebag1 = BagInfo(c, 2);
			group.basebag2 = BagInfo(c, 3);
			group.homebag = BagInfo(c, 4);
			client.Send(ProtocolGame_METHOD.uMethodID_SendBagInfo, p => SBagGroup.Write(p, group));
			PushMoney(client);
			PushEnergy(client);
			PushVip(client);
			PushAttributes(client);
		}
	}
}
