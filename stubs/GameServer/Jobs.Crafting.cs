// Stand-in game server: the furnace (upgrade and unbind, gem exchange, wings, epic items, enchant, extract), with the
// recipes read from the client's tables (Crafting, Unbind, GemDecompose, Enchant, WeaponCreate). Each request names
// the gems it spends as (bag slot, count) pairs; they are checked against the character's bag and the recipe.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Character
	{
		/// <summary>The character's wing (the item id of the last wing crafted; 0 = none).</summary>
		public int WingId;
	}

	public partial class StandInServer
	{
		/// <summary>The upgrade dice: 0-99, an upgrade succeeds below its rate. Tests may fix it.</summary>
		public Func<int> CraftRoll = () => Random.Shared.Next(100);

		/// <summary>Item flag bit 2: a set item (its enchant and extract prices differ); bit 32: an epic item.</summary>
		internal const ushort ItemSet = 2, ItemEpic = 32;
		const int SpecialGem = (int)ItemID.ID_CRAFTING_SPECIAL_GEM, UnbindRingRow = 101;
		static readonly int[] GreenAttrs = { SItemAttribTypeEnum.SITEMATTR_HP, SItemAttribTypeEnum.SITEMATTR_PHYATK,
			SItemAttribTypeEnum.SITEMATTR_PHYDEF, SItemAttribTypeEnum.SITEMATTR_DODGE, SItemAttribTypeEnum.SITEMATTR_ATKCRITICAL };

		partial void RegisterCrafting()
		{
			On(ProtocolGame_METHOD.uMethodID_CraftingItem, (c, r) => Upgrade(c, r, false));
			On(ProtocolGame_METHOD.uMethodID_UnbindItem, (c, r) => Upgrade(c, r, true));
			On(ProtocolGame_METHOD.uMethodID_DecomposeGem, DecomposeGem);
			On(ProtocolGame_METHOD.uMethodID_CraftingWing, (c, r) => CreateItem(c, true, 1, r));
			On(ProtocolGame_METHOD.uMethodID_CraftingEpic, (c, r) => CreateItem(c, false, r.ReadInt(), r));
			On(ProtocolGame_METHOD.uMethodID_EnchantingItem, Enchant);
			On(ProtocolGame_METHOD.uMethodID_DecomposeArmor, Extract);
		}

		/// <summary>
		/// Reads the gem list and totals it by bag slot; null when a slot of the personal bag is empty or holds fewer
		/// than named. byId gets the totals by item id.
		/// </summary>
		private static Dictionary<int, int> NamedGems(Character c, Packet r, out Dictionary<int, int> byId)
		{
			vectorSCraftingGeminfo list;
			vectorSCraftingGeminfo.Read(r, out list);
			Dictionary<int, int> bySlot = new Dictionary<int, int>();
			byId = new Dictionary<int, int>();
			foreach (SCraftingGeminfo g in list)
			{
				int n;
				bySlot.TryGetValue((int)g.slot, out n);
				bySlot[(int)g.slot] = n + (int)g.count;
			}
			foreach (KeyValuePair<int, int> s in bySlot)
			{
				SItemInfo item = ItemAt(c, 2, s.Key);
				if (item == null || s.Value <= 0 || item.count < s.Value) return null;
				int n;
				byId.TryGetValue(item.ID, out n);
				byId[item.ID] = n + s.Value;
			}
			return bySlot;
		}

		/// <summary>Whether the named gems are exactly the recipe's (item id, count) pairs (counts of 0 are unused).</summary>
		private static bool Matches(Dictionary<int, int> byId, params int[] recipe)
		{
			Dictionary<int, int> need = new Dictionary<int, int>();
			for (int i = 0; i + 1 < recipe.Length; i += 2)
				if (recipe[i + 1] > 0)
				{
					int n;
					need.TryGetValue(recipe[i], out n);
					need[recipe[i]] = n + recipe[i + 1];
				}
			if (need.Count != byId.Count) return false;
			foreach (KeyValuePair<int, int> g in need)
			{
				int n;
				if (!byId.TryGetValue(g.Key, out n) || n != g.Value) return false;
			}
			return true;
		}

		private static int[] Recipe(CraftingData d)
		{
			return new[] { d.Gem1, d.Gem1Count, d.Gem2, d.Gem2Count, d.Gem3, d.Gem3Count, d.Gem4, d.Gem4Count, d.Gem5, d.Gem5Count, d.SpecialGem, d.SpecialGemCount };
		}

		private static int[] Recipe(CraftExtendData d)
		{
			return new[] { d.Gem1, d.Gem1Count, d.Gem2, d.Gem2Count, d.Gem3, d.Gem3Count, d.Gem4, d.Gem4Count, d.Gem5, d.Gem5Count, d.Gem6, d.Gem6Count, d.Gem7, d.Gem7Count };
		}

		/// <summary>Takes the named gems and the coins (the caller has checked both) and pushes the changes.</summary>
		private void Spend(Connection client, Dictionary<int, int> bySlot, int coins)
		{
			Character c = client.Character;
			foreach (KeyValuePair<int, int> s in bySlot) TakeItem(client, c, 2, s.Key, s.Value);
			c.Coin -= (uint)coins;
			PushMoney(client);
		}

		/// <summary>
		/// Bag slot, gems. Upgrade: the weapon's Crafting row (schema * 1000 + next level) names the gems and coins,
		/// and up to as many spirit gems as lift the rate to its cap may be added (each adds Probability); below the
		/// rate the item becomes its next level, else the gems and coins are lost. Unbind: the Unbind row of the item's
		/// level (row 101 for rings) names the gems, spirit gems and coins, and the bound flag comes off.
		/// </summary>
		private void Upgrade(Connection client, Packet r, bool unbind)
		{
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			Dictionary<int, int> byId;
			Dictionary<int, int> bySlot = NamedGems(c, r, out byId);
			SItemInfo item = ItemAt(c, 2, slot);
			ItemData row = item == null ? null : ItemRow(item.ID);
			WeaponItemData weapon = null;
			CraftingData data = null;
			int error = EServerErrorType.eSuccess, special = 0;
			if (row == null || (!unbind && !ItemManager.Instance.WeaponItems.TryGetValue(item.ID, out weapon)))
				error = EServerErrorType.eItemCraftError_NoExist;
			else if (unbind && ((item.flag & ItemBound) == 0 || !DataManager.Instance.UnbindData.TryGetValue(row.Type == (int)ItemType.RING ? UnbindRingRow : item.level, out data)))
				error = EServerErrorType.eItemUnbindError_CraftFailure;
			else if (!unbind && (ItemRow(weapon.NextLevel) == null || !DataManager.Instance.CraftingData.TryGetValue(weapon.Schema * 1000 + item.level + 1, out data)))
				error = EServerErrorType.eItemCraftError_MaxLevel;
			else
			{
				if (!unbind && bySlot != null)
				{
					byId.TryGetValue(data.SpecialGem, out special);
					byId.Remove(data.SpecialGem);
				}
				int cap = data.Probability > 0 ? (data.MaxSuccessRate + 1 - data.BaseSuccessRate) / data.Probability : 0;
				if (bySlot == null || special > cap || !Matches(byId, Recipe(data)))
					error = unbind ? EServerErrorType.eItemUnbindError_GemError : EServerErrorType.eItemCraftError_GemError;
				else if (c.Coin < data.Coin)
					error = unbind ? EServerErrorType.eItemUnbindError_NotEnoughMoneny : EServerErrorType.eItemCraftError_NotEnoughMoneny;
			}
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(unbind ? ProtocolGame_METHOD.uMethodID_UnbindItemFailed : ProtocolGame_METHOD.uMethodID_CraftingItemFailed, p => Error(p, error));
				return;
			}
			Spend(client, bySlot, data.Coin);
			if (unbind)
			{
				item.flag &= unchecked((ushort)~ItemBound);
				client.Send(ProtocolGame_METHOD.uMethodID_UnbindItemOK, p => { p.WriteByte(2); SItemInfo.Write(p, item); });
				return;
			}
			if (CraftRoll() >= Math.Min(data.BaseSuccessRate + data.Probability * special, data.MaxSuccessRate))
			{
				client.Send(ProtocolGame_METHOD.uMethodID_CraftingItemFailed, p => Error(p, EServerErrorType.eItemCraftError_CraftFailure));
				return;
			}
			item.ID = weapon.NextLevel;
			item.level++;
			client.Send(ProtocolGame_METHOD.uMethodID_CraftingItemOK, p => { p.WriteByte(2); SItemInfo.Write(p, item); });
			// Everyone online hears of it (the client announces crafts of level 7 and up).
			SItemShowInfo show = new SItemShowInfo { ID = item.ID, flag = item.flag, level = item.level, property = item.property, specialproperty = item.specialproperty };
			List<Connection> all = Others(client);
			all.Add(client);
			foreach (Connection o in all)
				o.Send(ProtocolGame_METHOD.uMethodID_BroadCastCraftingItemOK, p => { p.WriteInt(c.Id); p.WriteString(c.Name); SItemShowInfo.Write(p, show); });
		}

		/// <summary>Bag, slot, count, GemDecompose row: count gems of the row's kind become count x Amount of its other gem, for Cost coins each.</summary>
		private void DecomposeGem(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint(), count = (int)r.ReadUint(), id = r.ReadInt();
			Character c = client.Character;
			SItemInfo gem = ItemAt(c, bagId, slot);
			GemDecomposeData row;
			int error = EServerErrorType.eSuccess;
			if (!DataManager.Instance.GemDecomposeData.TryGetValue(id, out row) || gem == null || gem.ID != row.Gem || count <= 0 || gem.count < count)
				error = EServerErrorType.eItemDecomposeError_NoExist;
			else if (!HasRoom(c, row.ChangeGem, count * row.Amount))
				error = EServerErrorType.eItemError_BagFull;
			else if (!Pay(c, EMoneyType.eMoney_Coin, (long)row.Cost * count))
				error = EServerErrorType.eItemDecomposeError_NotEnoughMoneny;
			else
			{
				TakeItem(client, c, bagId, slot, count);
				GiveItem(client, c, row.ChangeGem, count * row.Amount);
				PushMoney(client);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_DecomposeGemResult, p => Error(p, error));
		}

		/// <summary>
		/// (Epic id,) gems: a WeaponCreate row names the gems and coins. CraftingWing uses row 1 and makes one of the item
		/// table's wings, which becomes the character's wing; CraftingEpic rows 101 and 102 make the light or dark epic
		/// weapon (the weapon table's Epic 1 or 2), flagged epic.
		/// </summary>
		private void CreateItem(Connection client, bool wing, int recipeId, Packet r)
		{
			Character c = client.Character;
			Dictionary<int, int> byId;
			Dictionary<int, int> bySlot = NamedGems(c, r, out byId);
			CraftExtendData data;
			List<int> made = new List<int>();
			if (wing)
			{
				foreach (ItemData i in ItemManager.Instance.Items.Values)
					if (i.Type == (int)ItemType.WING) made.Add(i.Id);
			}
			else
				foreach (WeaponItemData w in ItemManager.Instance.WeaponItems.Values)
					if (w.Epic == recipeId - 100 && w.BaseLevel == w.Id && ItemRow(w.Id) != null) made.Add(w.Id);
			int error = EServerErrorType.eSuccess;
			if (!DataManager.Instance.WeaponCreateData.TryGetValue(recipeId, out data) || made.Count == 0) error = EServerErrorType.eItemCraftError_NoExist;
			else if (bySlot == null || !Matches(byId, Recipe(data))) error = EServerErrorType.eItemCraftError_GemError;
			else if (c.Coin < data.Coin) error = EServerErrorType.eItemCraftError_NotEnoughMoneny;
			else if (!HasRoom(c, made[0], 1)) error = EServerErrorType.eItemError_BagFull;
			if (error != EServerErrorType.eSuccess)
			{
				client.Send(wing ? ProtocolGame_METHOD.uMethodID_CraftingWingFailed : ProtocolGame_METHOD.uMethodID_CraftingEpicFailed, p => Error(p, error));
				return;
			}
			Spend(client, bySlot, data.Coin);
			SItemInfo item = GiveItem(client, c, made[Random.Shared.Next(made.Count)], 1, wing ? (ushort)0 : ItemEpic);
			client.Send(wing ? ProtocolGame_METHOD.uMethodID_CraftingWingOK : ProtocolGame_METHOD.uMethodID_CraftingEpicOK, p => { p.WriteByte(2); SItemInfo.Write(p, item); });
			if (wing)
			{
				c.WingId = item.ID;
				client.Send(ProtocolGame_METHOD.uMethodID_UpdateCharWing, p => p.WriteInt(c.WingId));
			}
		}

		/// <summary>
		/// Bag slot, gems: a weapon with fewer special (green) properties than its GreenNum gets one more (a random kind,
		/// 1-10 points); the Enchant row is the number it has (10 more for set items) and names the gems and coins.
		/// </summary>
		private void Enchant(Connection client, Packet r)
		{
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			Dictionary<int, int> byId;
			Dictionary<int, int> bySlot = NamedGems(c, r, out byId);
			SItemInfo item = ItemAt(c, 2, slot);
			WeaponItemData weapon = null;
			CraftExtendData data = null;
			int error = EServerErrorType.eSuccess;
			if (item == null || !ItemManager.Instance.WeaponItems.TryGetValue(item.ID, out weapon)) error = EServerErrorType.eItemCraftError_NoExist;
			else if (item.specialproperty.Count >= weapon.GreenNum
				|| !DataManager.Instance.EnchantData.TryGetValue(item.specialproperty.Count + ((item.flag & ItemSet) != 0 ? 10 : 0), out data))
				error = EServerErrorType.eItemEnchantingError_GreenFull;
			else if (bySlot == null || !Matches(byId, Recipe(data))) error = EServerErrorType.eItemEnchantingError_GemError;
			else if (c.Coin < data.Coin) error = EServerErrorType.eItemEnchantingError_NotEnoughMoneny;
			else
			{
				Spend(client, bySlot, data.Coin);
				SItemAttributeInfo green = new SItemAttributeInfo();
				green.attrID = (byte)GreenAttrs[Random.Shared.Next(GreenAttrs.Length)];
				green.attrVal = (ushort)Random.Shared.Next(1, 11);
				item.specialproperty.Add(green);
				PushItemUpdate(client, 2, item);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_EnchantingItemResult, p => Error(p, error));
		}

		/// <summary>
		/// The coins extracting costs, as the extract page shows them: set items 2000 per special property (6000 for
		/// none), others 1500, 3000, 5000 or 7000 for one to four.
		/// </summary>
		internal static int ExtractPrice(SItemInfo item)
		{
			int n = item.specialproperty.Count;
			if ((item.flag & ItemSet) != 0) return n > 0 ? n * 2000 : 6000;
			return n >= 1 && n <= 4 ? new[] { 1500, 3000, 5000, 7000 }[n - 1] : 0;
		}

		/// <summary>Bag, slot: takes a piece of equipment's special properties off for the extract price.</summary>
		private void Extract(Connection client, Packet r)
		{
			byte bagId = r.ReadByte();
			int slot = (int)r.ReadUint();
			Character c = client.Character;
			SItemInfo item = ItemAt(c, bagId, slot);
			ItemData row = item == null ? null : ItemRow(item.ID);
			int error = EServerErrorType.eSuccess;
			if (row == null || row.Type < (int)ItemType.WEAPON || row.Type > (int)ItemType.BELT || item.specialproperty.Count == 0)
				error = EServerErrorType.eItemDecomposeError_NoExist;
			else if (!Pay(c, EMoneyType.eMoney_Coin, ExtractPrice(item)))
				error = EServerErrorType.eItemDecomposeError_NotEnoughMoneny;
			else
			{
				item.specialproperty.Clear();
				PushItemUpdate(client, bagId, item);
				PushMoney(client);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_DecomposeArmorResult, p => Error(p, error));
		}
	}
}
