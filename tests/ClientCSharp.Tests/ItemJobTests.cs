/*
 * Drives whole item jobs through the game's UI against the server that JobHarness starts, and
 * checks both the client's PlayerInfomation view and the server's Character state. Each test seeds
 * a character in Enter's setup callback before login, walks panels with OpenBag or the store,
 * clicks or drags icons, and steps frames until a condition holds. On the server, bag 1 holds
 * equipment by part, bag 2 the ordinary bag, bag 3 the home bag and bag 4 placed decorations.
 * Server-side reads take the state's lock, as Enter's setup does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>More item jobs: gifts, one-time packs, weapon swap, use, renew, sell, skins, repair, chest discard, home decoration.</summary>
public class ItemJobTests
{
	/// <summary>Runs one of ItemTests' own steps (OpenBag, OpenStore, Icon).</summary>
	static object Step(string name, params object[] args)
	{
		// Looks up a non-public static method of ItemTests by name and invokes it; a misspelt name
		// makes GetMethod return null and the call throw. Invoke does not fill in optional
		// parameters, which is why the wrappers below pass every argument, including OpenBag's tab
		// and Icon's equipped.
		return typeof(ItemTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
	}

	/// <summary>
	/// Seeds and logs in through ItemTests.Enter, which runs setup under the server state's lock
	/// before the login.
	/// </summary>
	static Character Enter(JobHarness run, Action<Character> setup) { return ItemTests.Enter(run, setup); }

	/// <summary>
	/// Leaves the lobby for the home panel and shows the given bag tab; these tests use tab 1 for
	/// weapons and rings and tab 4 for boosters, chests, clovers and skins.
	/// </summary>
	static void OpenBag(JobHarness run, int tab) { Step("OpenBag", run, tab); }

	/// <summary>
	/// Returns null when no visible icon matches, so a wrong tab surfaces as a
	/// NullReferenceException at the caller.
	/// </summary>
	static GUI_DraggableItem Icon(int itemId, bool equipped = false) { return (GUI_DraggableItem)Step("Icon", itemId, equipped); }

	/// <summary>
	/// Fetched afresh on each read rather than cached, so it follows whichever PlayerInv_Dlg is
	/// current.
	/// </summary>
	static GUI_Inventory Inventory { get { return PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg"); } }

	/// <summary>
	/// Reads the client's equipment by part (0 main weapon, 1 secondary, 2 ring, 17 booster in
	/// these tests); null for an empty part, which the StepUntil conditions rely on.
	/// </summary>
	static SItemInfo Equipped(int part)
	{
		SItemInfo item;
		return PlayerInfomation.Instance.EquipmentDict.TryGetValue(part, out item) ? item : null;
	}

	/// <summary>
	/// Waits until any popup text is set and returns it. It only checks for non-null, so a popup
	/// left open would satisfy it at once with stale text; every test therefore closes each popup,
	/// confirming with ClosePopup(true), before the action that raises the next.
	/// </summary>
	static string AwaitPopup(JobHarness run)
	{
		run.StepUntil(() => AccountTests.PopupText != null, "a popup");
		return AccountTests.PopupText;
	}

	[Fact]
	public void TheSwapButtonTradesTheMainAndSecondaryWeapons()
	{
		using (JobHarness run = new JobHarness())
		{
			// Main weapon in part 0 and secondary in part 1 of the server's equipment bag.
			Character c = Enter(run, ch => { ItemTests.Put(run, ch, 1, 0, 201101); ItemTests.Put(run, ch, 1, 1, 202101); });
			OpenBag(run, 1);
			AccountTests.Tap(JobHarness.Field<UIButton>(Inventory, "m_SwapWeaponsButton"));
			// Waiting on part 0 is enough: the other part and the server's equipment bag are then
			// asserted without stepping.
			run.StepUntil(() => Equipped(0) != null && Equipped(0).ID == 202101, "the swapped weapons");
			Assert.Equal(201101, Equipped(1).ID);
			lock (run.Server.State) Assert.Equal(202101, c.Bag(1)[0].ID);
		}
	}

	[Fact]
	public void UsingBoostersAndAVipCard()
	{
		using (JobHarness run = new JobHarness())
		{
			// Two boosters of the same kind, the second stronger, and a VIP card in the first
			// three slots of the ordinary bag.
			Character c = Enter(run, ch => { ItemTests.Put(run, ch, 2, 0, 810001); ItemTests.Put(run, ch, 2, 1, 810002); ItemTests.Put(run, ch, 2, 2, 840001); });
			OpenBag(run, 4);
			Icon(810001).OnDoubleClick();
			// Using a booster moves it into equipment part 17 and out of the bag.
			run.StepUntil(() => Equipped(17) != null, "the booster in its slot");
			Assert.Equal(810001, Equipped(17).ID);
			Assert.False(ItemTests.InBag(810001));

			Icon(810002).OnDoubleClick();	// the same kind, stronger: asks before replacing
			Assert.Equal(Localization.instance.Get("Confirm_BoosterReplace"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			run.StepUntil(() => Equipped(17).ID == 810002, "the stronger booster");

			Icon(840001).OnDoubleClick();
			// The VIP card sets level 1 with about seven days left; the range 6.9 to 7.01 days
			// absorbs the time the test itself takes.
			run.StepUntil(() => PlayerInfomation.Instance.VipData.viplevel == 1, "the VIP level");
			Assert.InRange(SyncTime.GetLeftTime(PlayerInfomation.Instance.VipData.vaildtime).TotalDays, 6.9, 7.01);
			Assert.False(ItemTests.InBag(840001));
		}
	}

	[Fact]
	public void AnExpiredRentalIsRenewedForSevenDays()
	{
		using (JobHarness run = new JobHarness())
		{
			SItemInfo rented = null;
			Character c = Enter(run, ch =>
			{
				// Enough coins for the 120-coin renewal.
				ch.Coin = 1000;
				rented = ItemTests.Put(run, ch, 2, 0, 201101);
				rented.flag = 4;	// rented
				// One minute in the past, so the rental has already expired when the bag opens.
				rented.validTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60;
			});
			OpenBag(run, 1);
			uint before = c.Coin;
			Icon(201101).OnDoubleClick();	// expired: renew instead of equipping
			AwaitPopup(run);
			AccountTests.ClosePopup(true);	// the seven-day button
			// Slot 0 of the client's bag is where Put placed the rental; renewing leaves it there
			// instead of equipping it, as the empty part 0 then confirms.
			run.StepUntil(() => SyncTime.GetLeftTime(PlayerInfomation.Instance.PlayerBagItemDict[0].validTime).TotalDays > 6.9, "the renewed rental");
			// 20 x 6 = 120 coins, so 1000 becomes 880.
			Assert.Equal(before - 20 * 6, c.Coin);	// the seven-day price
			Assert.Null(Equipped(0));
		}
	}

	[Fact]
	public void DiscardingAnOpenChestThrowsAwayWhatIsLeft()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ItemTests.Put(run, ch, 2, 0, 800009));
			OpenBag(run, 4);
			Icon(800009).OnDoubleClick();
			GUI_TreasureChest chest = PanelManagerCtrl.GetDialogComponent<GUI_TreasureChest>("TreasureBox_Dlg");
			// The chest dialog counts three entries once open: the coins and two items.
			run.StepUntil(() => JobHarness.Field<int>(chest, "m_CurrentCount") == 3, "the open chest");
			uint before = c.Coin;
			JobHarness.Click(JobHarness.Field<XUIButton>(chest, "m_DiscardButton"));
			Assert.Equal(Localization.instance.Get("Confirm_ChestSell"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			// Unity's == makes a destroyed component compare equal to null, so this waits for the
			// dialog to be destroyed.
			run.StepUntil(() => chest == null, "the chest closing");
			// Discarding clears the server's record of what was left in the chest.
			lock (run.Server.State) Assert.Null(c.BoxItems);
			// Discarding pays nothing for the leftover contents.
			Assert.Equal(before, c.Coin);
			// Neither one of the chest's items nor the chest itself is left in the bag.
			Assert.False(ItemTests.InBag(600001) || ItemTests.InBag(800009));
		}
	}

	/// <summary>
	/// Opens the store afresh and finds the Normal entry (bought, not rented) for the item; returns
	/// null if the current page does not list it.
	/// </summary>
	static GUI_StoreItem StoreItem(JobHarness run, int itemId)
	{
		GUI_Store store = (GUI_Store)Step("OpenStore", run);
		return JobHarness.Field<List<GUI_StoreItem>>(store, "m_StoreItemList").Find(i => i.ShopItem != null && i.ShopItem.Id == itemId && i.ShopItem.ItemType == ShopItem.ShopItemType.Normal);
	}

	[Fact]
	public void AGiftGoesToTheChosenFriendAndThePurseOfTheGiver()
	{
		using (JobHarness run = new JobHarness())
		{
			// A second player has to exist for alice to have him as a friend.
			Character bob = LobbyTests.AddPlayer(run, "bob");
			// The friend is added before login so he arrives with the friends list the next line
			// waits for.
			Character c = Enter(run, ch => { ch.Coin = 1000; ch.Friends.Add(new Relation { Id = bob.Id }); });
			run.StepUntil(() => RelationsManager.Instance.FriendsList.Count == 1, "the friends list");
			GUI_StoreItem bazooka = StoreItem(run, 201101);
			JobHarness.Click(JobHarness.Field<XUIButton>(bazooka, "m_GiftButton"));
			// Two frames let Buy_Dlg be built before it is fetched.
			run.Steps(2);
			GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_SelectFriendButton"));	// no friend picked: the gift is dropped
			// Buy_Dlg is destroyed here, so the second gift click builds a new one, which is
			// fetched again below.
			run.StepUntil(() => buy == null, "the dialog closing");

			JobHarness.Click(JobHarness.Field<XUIButton>(bazooka, "m_GiftButton"));
			run.Steps(2);
			buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
			// The first row of the friend picker inside the buy dialog; with one friend it is bob.
			GUI_FriendItem row = JobHarness.Field<List<GUI_FriendItem>>(JobHarness.Field<GUI_Friends>(buy, "m_GiftFriends"), "m_Items")[0];
			// Rows bind their friend data some frames after the dialog opens.
			run.StepUntil(() => row.FriendInfo != null, "the friend rows");
			JobHarness.Click(row.GetComponent<XUIButton>());
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_SelectFriendButton"));
			uint before = c.Coin;
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_BuyButton"));
			run.StepUntil(() => buy == null && ItemTests.Shown("BuySuccess_Dlg"), "the success dialog");
			// One bazooka at 500 coins: 1000 becomes 500, and the client's purse must match the
			// server's.
			Assert.Equal(before - 500, c.Coin);
			Assert.Equal(c.Coin, PlayerInfomation.Instance.MoneyInfo.coin);
			// The gift lands in bob's ordinary bag and not in the giver's.
			lock (run.Server.State) Assert.Contains(bob.Bag(2).Values, i => i.ID == 201101);
			Assert.False(ItemTests.InBag(201101));
		}
	}

	[Fact]
	public void TheStarterPackSellsOnceThenLeavesTheStore()
	{
		using (JobHarness run = new JobHarness())
		{
			// The pack is priced in gold, which is kept on the account (Owner) rather than the
			// character.
			Character c = Enter(run, ch => ch.Owner.Gold = 100);
			GUI_Store store = (GUI_Store)Step("OpenStore", run);
			// Checking this box shows the other-chests page; two frames let the page's item list
			// refill.
			JobHarness.Field<NGUICheckbox>(store, "m_OtherChestBtn").isChecked = true;
			run.Steps(2);
			List<GUI_StoreItem> page = JobHarness.Field<List<GUI_StoreItem>>(store, "m_StoreItemList");
			GUI_StoreItem pack = page.Find(i => i.ShopItem != null && i.ShopItem.Id == 801005);
			JobHarness.Click(JobHarness.Field<XUIButton>(pack, "m_BuyButton"));
			run.Steps(2);
			AccountTests.Tap(JobHarness.Field<UIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg"), "m_BuyButton"));
			// Bit 0 of FirstBuy records that the one-time pack has been bought.
			run.StepUntil(() => (PlayerInfomation.Instance.FirstBuy & 1) != 0, "the first-buy bit");
			Assert.True(ItemTests.InBag(801005));
			// The pack's entry is gone from the page whose buy button was used.
			Assert.DoesNotContain(page, i => i.ShopItem != null && i.ShopItem.Id == 801005);
			// 100 gold less the pack's price of 5.
			lock (run.Server.State) Assert.Equal(95u, c.Owner.Gold);
		}
	}

	[Fact]
	public void AnEquipmentPartTakesADroppedItemOfItsOwnTypeOnly()
	{
		using (JobHarness run = new JobHarness())
		{
			Enter(run, ch => ItemTests.Put(run, ch, 2, 0, 202101));
			OpenBag(run, 1);
			List<GUI_ItemEquipSlot> parts = JobHarness.Field<List<GUI_ItemEquipSlot>>(Inventory, "m_EquipmentSlotsList");
			Icon(202101).GetComponent<UIButton>().DragDrop(parts[2].gameObject);	// a ring's part: refused
			// Three frames give a refusal time to show; no popup means the drop was ignored rather
			// than asked about.
			run.Steps(3);
			Assert.Null(AccountTests.PopupText);
			Icon(202101).GetComponent<UIButton>().DragDrop(parts[0].gameObject);	// the main weapon's part
			Assert.Equal(Localization.instance.Get("Confirm_Bind"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			// Waits for both the client's part 0 and an icon in an equipment slot.
			run.StepUntil(() => Equipped(0) != null && Equipped(0).ID == 202101 && Icon(202101, true) != null, "the crossbow worn");
			// Any engine exception raised in these frames fails the run when JobHarness is
			// disposed.
			run.Steps(20);	// the avatar holds it (a bow's clips)
		}
	}

	[Fact]
	public void DroppingAnItemOnTheSellSlotSellsItForItsPrice()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ItemTests.Put(run, ch, 2, 0, 201101));
			OpenBag(run, 1);
			uint before = c.Coin;
			// The sell slot is a child of the inventory dialog; dropping an icon on it asks for
			// confirmation with the price.
			Icon(201101).GetComponent<UIButton>().DragDrop(Inventory.GetComponentInChildren<GUI_SellItemSlot>().gameObject);
			Assert.Equal("Sell Bazooka for 50 coins?", AwaitPopup(run));
			AccountTests.ClosePopup(true);
			// The client's coin count must rise by the 50 named in the prompt.
			run.StepUntil(() => !ItemTests.InBag(201101) && PlayerInfomation.Instance.MoneyInfo.coin == before + 50, "the sale");
			// The server's ordinary bag ends empty.
			lock (run.Server.State) Assert.Empty(c.Bag(2));
		}
	}

	/// <summary>Gives an item full durability 100 with left of it remaining (attribute 15) and, for a weapon, an attack (attribute 2).</summary>
	static void Wear(SItemInfo item, int left, int attack = 0)
	{
		// Durability is 100 and attribute 15 holds the points left, so 100 minus left is the wear:
		// left 70 means 30 points worn.
		item.durability = 100;
		item.property.Add(new SItemAttributeInfo { attrID = 15, attrVal = (ushort)left });
		if (attack > 0) item.property.Add(new SItemAttributeInfo { attrID = 2, attrVal = (ushort)attack });
	}

	static SItemAttributeInfo Attr(SItemInfo item, int id)
	{
		// Returns the first attribute with that ID, or null when the item has none.
		foreach (SItemAttributeInfo a in item.property) if (a.attrID == id) return a;
		return null;
	}

	/// <summary>
	/// An item counts as worn while attribute 15 is present; the repair test waits for it to
	/// disappear.
	/// </summary>
	static bool Worn(SItemInfo item) { return Attr(item, 15) != null; }

	[Fact]
	public void RepairingOneItemThenAllEquipmentAtTheVipDiscount()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch =>
			{
				ch.Coin = 1000;
				// VIP level 1, valid one more day, gives the discount seen in the prices below.
				ch.VipLevel = 1;
				ch.VipUntil = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
				Wear(ItemTests.Put(run, ch, 2, 0, 201101), 50, 10);	// half worn, attack 10: 10 x 20 / 2 = 100
				Wear(ItemTests.Put(run, ch, 1, 2, 301001), 70);	// 30 points worn
			});
			OpenBag(run, 1);
			uint before = c.Coin;
			GUI_Inventory bag = Inventory;
			// Clicking the repair button turns the next item click into a repair request.
			JobHarness.Click(bag.GetComponentInChildren<GUI_RepairButton>());	// the repair cursor
			Icon(201101).OnClick();
			// The full price of 100 worked out in the setup is asked as 80 at VIP level 1.
			Assert.Equal("Repair for 80 coins?", AwaitPopup(run));
			AccountTests.ClosePopup(true);
			// A repair drops attribute 15 from the client's copy in slot 0.
			run.StepUntil(() => !Worn(PlayerInfomation.Instance.PlayerBagItemDict[0]), "the repaired weapon");
			Assert.Equal(Localization.instance.Get("eSuccess"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			Assert.Equal(before - 80, c.Coin);

			// Repair-all covers the equipped items, where only the ring in part 2 is still worn.
			JobHarness.Click(bag.GetComponentInChildren<GUI_RepairAllButton>());
			// 24 coins for the ring's 30 worn points.
			Assert.Equal("Repair for 24 coins?", AwaitPopup(run));
			AccountTests.ClosePopup(true);
			run.StepUntil(() => !Worn(Equipped(2)), "the repaired ring");
			// 80 + 24 = 104 coins in all.
			Assert.Equal(before - 104, c.Coin);

			// The success popup of repair-all has to be closed before the next click.
			AwaitPopup(run);
			AccountTests.ClosePopup(true);
			JobHarness.Click(bag.GetComponentInChildren<GUI_RepairAllButton>());	// nothing worn now
			Assert.Equal(Localization.instance.Get("eItemError_Repair_NoWearOut"), AwaitPopup(run));
		}
	}

	/// <summary>
	/// Attribute 14 holds the weapon's skin; Skin reads 0 when it is absent.
	/// </summary>
	static int Skin(SItemInfo weapon) { return Attr(weapon, 14) == null ? 0 : Attr(weapon, 14).attrVal; }

	[Fact]
	public void ASkinGoesOnAWeaponAndTheRemoverTakesItOff()
	{
		using (JobHarness run = new JobHarness())
		{
			// The weapon in slot 0, a skin in slot 1 and the remover (820007) in slot 2.
			Character c = Enter(run, ch => { ItemTests.Put(run, ch, 2, 0, 201101); ItemTests.Put(run, ch, 2, 1, 820001); ItemTests.Put(run, ch, 2, 2, 820007); });
			OpenBag(run, 4);
			// The first pass applies the skin, the second takes it off with the remover.
			foreach (int skin in new[] { 820001, 820007 })
			{
				// The skin dialog leaves the bag on the weapons tab, which lets Icon find the
				// weapon below; each pass first switches back to tab 4 so the skin icons are
				// visible.
				Inventory.SwitchTo(4);
				Icon(skin).OnDoubleClick();	// opens the skin dialog on the weapons tab
				run.Steps(2);
				GUI_WeaponSkinSlot dialog = PanelManagerCtrl.GetDialogComponent<GUI_WeaponSkinSlot>("WeaponSkin_Dlg");
				// Dropping the weapon on the dialog loads it as the dialog's item.
				Icon(201101).GetComponent<UIButton>().DragDrop(dialog.gameObject);
				Assert.Equal(201101, dialog.ItemInfo.ID);
				JobHarness.Click(JobHarness.Field<XUIButton>(dialog, "m_OKBtn"));
				// Only the remover asks to confirm deleting the skin.
				if (skin == 820007)
				{
					Assert.Equal(Localization.instance.Get("Confirm_DeleteWeaponSkin"), AwaitPopup(run));
					AccountTests.ClosePopup(true);
				}
				run.StepUntil(() => dialog == null, "the skin dialog closing");
				// Both the skin and the remover are used up.
				Assert.False(ItemTests.InBag(skin));
				AwaitPopup(run);	// the server's answer
				AccountTests.ClosePopup(true);
				// After the skin attribute 14 reads 1; after the remover it reads 0.
				Assert.Equal(skin == 820001 ? 1 : 0, Skin(PlayerInfomation.Instance.PlayerBagItemDict[0]));
			}
		}
	}

	/// <summary>Drags a home-bag item of the decoration page's grid onto the room (at an offset from its centre).</summary>
	static void Place(JobHarness run, GUI_HomeDecoration deco, GUI_HomeDecoDisplay room, int itemId, Vector3 offset)
	{
		GUI_DraggableItem icon = null;
		// The grid fills some frames after its page's checkbox changes, so this waits for the
		// icon; the assignment inside the lambda keeps the one found.
		run.StepUntil(() => (icon = Array.Find(deco.GetComponentsInChildren<GUI_DraggableItem>(), d => d.ItemInfo != null && d.ItemInfo.ID == itemId)) != null, "the item in the grid");
		// The drop lands at the room's world position plus the offset.
		icon.GetComponent<UIButton>().DragDrop(room.gameObject, room.transform.position + offset);
	}

	static SItemInfo Placed(int part)
	{
		SItemInfo item;
		// The client's placed decorations by part: 0 wallpaper, 1 floor, 2 the chair here.
		return PlayerInfomation.Instance.DecoHomeItemDict.TryGetValue(part, out item) ? item : null;
	}

	[Fact]
	public void DecoratingTheHomePlacesMovesAndRemovesItems()
	{
		using (JobHarness run = new JobHarness())
		{
			// Wallpaper, floor and chair in the server's home bag 3.
			Character c = Enter(run, ch => { ItemTests.Put(run, ch, 3, 0, 901001); ItemTests.Put(run, ch, 3, 1, 902001); ItemTests.Put(run, ch, 3, 2, 903001); });
			// The decoration button is on the home panel, which OpenBag brings up.
			OpenBag(run, 1);
			GUI_Home home = PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel");
			AccountTests.Tap(JobHarness.Field<UIButton>(home, "m_DecoBtn"));
			GUI_HomeDecoration deco = GUI_HomeDecoration.Instance;
			GUI_HomeDecoDisplay room = JobHarness.Field<GUI_HomeDecoDisplay>(deco, "m_HomeDecoDisplay");
			run.Steps(2);

			// Each page checkbox fills the grid with its kind of item before Place looks for it.
			JobHarness.Field<NGUICheckbox>(deco, "m_ShowWallpaperBtn").isChecked = true;
			Place(run, deco, room, 901001, Vector3.zero);
			run.StepUntil(() => Placed(0) != null && Placed(0).ID == 901001, "the wallpaper");
			JobHarness.Field<NGUICheckbox>(deco, "m_ShowFloorBtn").isChecked = true;
			Place(run, deco, room, 902001, Vector3.zero);
			run.StepUntil(() => Placed(1) != null && Placed(1).ID == 902001, "the floor");
			// Once placed, the wallpaper picture in the room is no longer hidden.
			Assert.False(JobHarness.Field<bool>(JobHarness.Field<UIPicture>(room, "m_WallPaper"), "m_hidden"));
			Assert.Single(PlayerInfomation.Instance.DecoBagItemDict.Values);	// the chair

			JobHarness.Field<NGUICheckbox>(deco, "m_ShowItemBtn").isChecked = true;
			Place(run, deco, room, 903001, new Vector3(7, 0, 0));	// a quarter of the room right of the centre
			GUI_HomeDecoItem chair = null;
			run.StepUntil(() => (chair = room.GetComponentInChildren<GUI_HomeDecoItem>()) != null, "the chair in the room");
			// The chair's local x matches the 7-unit offset to two decimal places.
			Assert.Equal(7f, chair.transform.localPosition.x, 2);
			SItemInfo onServer;
			// The placed chair is on the server in bag 4, slot 2.
			lock (run.Server.State) onServer = c.Bag(4)[2];
			// The server keeps the chair's position in attribute 11; 49150 is the value for the +7
			// offset, and 16383 below for -7.
			Assert.Equal(49150, Attr(onServer, 11).attrVal);

			chair.GetComponent<UIPicture>().DragDrop(room.gameObject, room.transform.position + new Vector3(-7, 0, 0));	// moved,
			AccountTests.Tap(JobHarness.Field<UIButton>(home, "m_InventoryBtn"));	// then saved when the page closes
			// The server's value changes only after the page closes, and it is read under the
			// state's lock.
			run.StepUntil(() => { lock (run.Server.State) return Attr(onServer, 11).attrVal == 16383; }, "the new position");

			// Reopening the decoration page to drag the chair again.
			AccountTests.Tap(JobHarness.Field<UIButton>(home, "m_DecoBtn"));
			chair.GetComponent<UIPicture>().DragDrop(room.gameObject, room.transform.position + new Vector3(20, 0, 0));	// out of the room
			// Dropped outside the room, the chair leaves part 2 and is again the client's only
			// home-bag item.
			run.StepUntil(() => Placed(2) == null && PlayerInfomation.Instance.DecoBagItemDict.Count == 1, "the chair back in the home bag");
			// On the server it goes back to slot 0 of bag 3.
			lock (run.Server.State) Assert.Equal(903001, c.Bag(3)[0].ID);
			Assert.Null(room.GetComponentInChildren<GUI_HomeDecoItem>());
		}
	}
}
