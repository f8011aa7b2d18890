/*
 * Shared helpers and the basic item tests: seeding and logging in a character, putting items
 * straight into the server's bags, finding icons and dialogs on screen, and opening the store or
 * the bag from the lobby. ItemJobTests calls Enter, Put, InBag and Shown directly and OpenStore,
 * OpenBag and Icon by name. Each test drives the UI, steps frames until the client's
 * PlayerInfomation shows the result, then compares it with the server's Character under the
 * state's lock.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Store, inventory and item jobs: buy, rent, gift, bag, equipment, use, sell, skins, repair, chests, home decoration.</summary>
public class ItemTests
{
	/// <summary>Adds alice with a level-10 character that setup fills (money, bags) and enters the world with it.</summary>
	internal static Character Enter(JobHarness run, Action<Character> setup = null)
	{
		ServerState state = run.Server.State;
		state.AddAccount("alice", "secret");
		Character c;
		// The character is built and filled under the server state's lock, so the seeded money and
		// items are in place before the login reads them.
		lock (state)
		{
			// Slot 0 of alice's account, level 10; that level gives the 200 HP one test expects.
			c = state.AddCharacter(state.Accounts["alice"], "Heroalice", 0, 10);
			if (setup != null) setup(c);
		}
		// Logs in and plays the first character, ending in the lobby that OpenStore and OpenBag
		// start from.
		LoginTests.LogIn(run, "alice", "secret");
		AccountTests.ChooseAndPlay(run, 0);
		return c;
	}

	internal static SItemInfo Put(JobHarness run, Character c, byte bag, int slot, int itemId, int count = 1)
	{
		// The new item carries its slot and replaces whatever that bag slot held; callers change
		// the returned item's flags or attributes inside setup, before login sends it to the
		// client.
		SItemInfo item = run.Server.State.NewItem(itemId, count, slot);
		c.Bag(bag)[slot] = item;
		return item;
	}

	internal static bool InBag(int itemId)
	{
		// Searches the client's ordinary bag only, so an equipped or used-up item reads false.
		foreach (SItemInfo i in PlayerInfomation.Instance.PlayerBagItemDict.Values)
			if (i.ID == itemId) return true;
		return false;
	}

	internal static bool Shown(string dialog)
	{
		return GameObject.Find(dialog) != null;	// the live dialog, on screen (GetDialog would create it)
	}

	static GUI_Store OpenStore(JobHarness run)
	{
		// Starts from the lobby's arena panel; its shop button switches to Store_Panel, and three
		// more frames let the item list fill.
		GUI_Arena arena = PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel");
		JobHarness.Click(JobHarness.Field<XUIButton>(arena, "m_GoShop"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Store_Panel", "the store");
		run.Steps(3);
		return PanelManagerCtrl.GetPanelComponent<GUI_Store>("Store_Panel");
	}

	[Fact]
	public void BuyingInTheStoreGivesTheItemAndTakesTheCoins()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ch.Coin = 1000);
			GUI_Store store = OpenStore(run);
			// The categories and each category's sub-tabs are radio groups: to the VIP boosters and back to the weapons.
			Func<string, NGUICheckbox> tab = f => JobHarness.Field<NGUICheckbox>(store, f);
			JobHarness.Click(tab("m_AccesoriesCatButton"));
			JobHarness.Click(tab("m_BoosterVIPBtn"));
			// Checking the VIP booster sub-tab unchecks its sibling and the weapons category.
			Assert.True(tab("m_BoosterVIPBtn").isChecked && !tab("m_BoosterBtn").isChecked && !tab("m_WeaponsCatButton").isChecked);
			JobHarness.Click(tab("m_WeaponsCatButton"));
			run.Steps(2);
			// Going back to weapons selects its rent sub-tab and unchecks accessories.
			Assert.True(tab("m_RentWeaponBtn").isChecked && !tab("m_AccesoriesCatButton").isChecked);
			// Each search starts from the whole tab: a narrow one, then an empty one that matches all again.
			Func<int> found = () => ((List<ShopItem>)typeof(GUI_Store).GetField("m_CurrentList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Count;
			int all = found();
			JobHarness.Field<UITextField>(store, "m_SearchField").Text = "bazooka";
			AccountTests.Tap(JobHarness.Field<UIButton>(store, "m_SearchButton"));
			// The narrow search matches at least one item but fewer than the whole tab.
			Assert.InRange(found(), 1, all - 1);
			JobHarness.Field<UITextField>(store, "m_SearchField").Text = string.Empty;
			AccountTests.Tap(JobHarness.Field<UIButton>(store, "m_SearchButton"));
			Assert.Equal(all, found());
			List<GUI_StoreItem> items = JobHarness.Field<List<GUI_StoreItem>>(store, "m_StoreItemList");
			// Normal rather than Rent, since the bazooka can be listed both ways.
			GUI_StoreItem bazooka = items.Find(i => i.ShopItem != null && i.ShopItem.Id == 201101 && i.ShopItem.ItemType == ShopItem.ShopItemType.Normal);
			uint before = c.Coin;
			JobHarness.Click(JobHarness.Field<XUIButton>(bazooka, "m_BuyButton"));
			run.Steps(2);
			GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
			AccountTests.Tap(JobHarness.Field<UIButton>(JobHarness.Field<GUI_NumberField>(buy, "m_NumberText"), "m_AddButton"));	// two of them
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_BuyButton"));
			// buy == null relies on Unity's == for destroyed objects.
			run.StepUntil(() => InBag(201101) && buy == null, "the bought item, the buy dialog closed");
			Assert.True(Shown("BuySuccess_Dlg"));
			// The first of the success dialog's post buttons.
			JobHarness.Click(JobHarness.Field<List<XUIButton>>(PanelManagerCtrl.GetDialogComponent<GUI_BuySuccess>("BuySuccess_Dlg"), "m_PostButton")[0]);
			Assert.Contains("get_state(2, " + PlayerInfomation.Instance.NickName + ", Bazooka, 0)", EngineHost.PageCalls);	// posted to the host page
			// Two bazookas at 500 each: 1000 coins.
			Assert.Equal(before - 1000, c.Coin);
			Assert.Equal(c.Coin, PlayerInfomation.Instance.MoneyInfo.coin);
			run.StepUntil(() => new List<SItemInfo>(PlayerInfomation.Instance.PlayerBagItemDict.Values).FindAll(i => i.ID == 201101 && i.count == 1).Count == 2, "a bag slot each");	// a weapon doesn't stack
		}
	}

	/// <summary>From the lobby to the home panel's bag view (PlayerInv_Dlg).</summary>
	static void OpenBag(JobHarness run, int tab = 1)
	{
		// Starts from the lobby's arena panel and takes its home button.
		GUI_Arena arena = PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel");
		JobHarness.Click(JobHarness.Field<XUIButton>(arena, "m_GoHome"));
		// Both the home panel and its bag dialog have to be up before the tab switch.
		run.StepUntil(() => JobHarness.CurrentPanelName == "PlayerHome_Panel" && Shown("PlayerInv_Dlg"), "the bag");
		run.Steps(3);
		PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg").SwitchTo(tab);	// the tab's button
		run.Steps(2);
	}

	/// <summary>The icon of an item in the bag view (a bag slot or, with equipped, an equipment slot).</summary>
	static GUI_DraggableItem Icon(int itemId, bool equipped = false)
	{
		// Scans every live draggable icon and keeps the first that shows the item, is active in
		// the hierarchy and sits in a GUI_ItemEquipSlot whose IsEquipSlot matches equipped; icons
		// in a hidden tab or in another kind of slot never match, and null comes back when none
		// does.
		foreach (GUI_DraggableItem d in UnityEngine.Object.FindObjectsOfType(typeof(GUI_DraggableItem)))
			if (d.ItemInfo != null && d.ItemInfo.ID == itemId && d.Slot != null && d.gameObject.activeInHierarchy
				&& d.Slot.GetComponent<GUI_ItemEquipSlot>() != null && d.Slot.GetComponent<GUI_ItemEquipSlot>().IsEquipSlot == equipped)
				return d;
		return null;
	}

	[Fact]
	public void DoubleClickingAWeaponAsksToBindThenEquipsIt()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => Put(run, ch, 2, 0, 201101));
			OpenBag(run);
			Icon(201101).OnDoubleClick();
			run.StepUntil(() => AccountTests.PopupText == Localization.instance.Get("Confirm_Bind"), "the bind question");
			AccountTests.ClosePopup(true);
			run.StepUntil(() => PlayerInfomation.Instance.EquipmentDict.ContainsKey(0), "the equipped weapon");
			// Bit 1 of flag marks the item bound once the bind is confirmed.
			run.StepUntil(() => (PlayerInfomation.Instance.EquipmentDict[0].flag & 1) != 0, "the bind");
			Assert.Equal(201101, PlayerInfomation.Instance.MainWeaponId);
			Assert.False(InBag(201101));
			// The server moves it into part 0 of equipment bag 1.
			lock (run.Server.State) Assert.Equal(201101, c.Bag(1)[0].ID);

			Icon(201101, true).OnDoubleClick();	// unequip
			run.StepUntil(() => InBag(201101), "the weapon back in the bag");
			Assert.False(PlayerInfomation.Instance.EquipmentDict.ContainsKey(0));
		}
	}

	[Fact]
	public void TheBagPanelShowsTheServersHpAfterEquippingAWeapon()
	{
		using (JobHarness run = new JobHarness())
		{
			Enter(run, ch => Put(run, ch, 2, 0, 201102).flag = 1);	// a bound Bazooka +1: 20 HP
			OpenBag(run);
			SpriteText hp = JobHarness.Field<SpriteText>(PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg"), "m_HpValText");
			Assert.Equal("200", hp.Text);	// 100 + 10 a level
			Assert.NotEqual(Vector3.down * 1500f, JobHarness.Field<GUI_HelpBox>(PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg"), "m_HelpBox").transform.localPosition);	// the bag's hint, not yet dismissed
			// Already bound, so no bind question comes before equipping.
			Icon(201102).OnDoubleClick();
			// The 200 base plus the weapon's 20 shows as 220 once the server's reply arrives.
			run.StepUntil(() => hp.Text == "220", "the server's HP");
			Assert.Equal(Color.green, hp.Color);
		}
	}

	[Fact]
	public void BuyingWithoutEnoughMoneyShowsTheFailureDialog()
	{
		using (JobHarness run = new JobHarness())
		{
			// No money is seeded, so the 500-coin bazooka cannot be paid for.
			Character c = Enter(run);
			GUI_Store store = OpenStore(run);
			GUI_StoreItem bazooka = JobHarness.Field<List<GUI_StoreItem>>(store, "m_StoreItemList").Find(i => i.ShopItem != null && i.ShopItem.Id == 201101);
			uint before = c.Coin;
			JobHarness.Click(JobHarness.Field<XUIButton>(bazooka, "m_BuyButton"));
			run.Steps(2);
			AccountTests.Tap(JobHarness.Field<UIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg"), "m_BuyButton"));
			GUI_BuyFailure failure = PanelManagerCtrl.GetDialogComponent<GUI_BuyFailure>("BuyFailure_Dlg");
			// The failure dialog is fetched at once but its label is filled later, so the wait is
			// on the text.
			run.StepUntil(() => JobHarness.Field<NGUILabel>(failure, "m_FailureReasonText").text.Length > 0, "the failure dialog");
			Assert.Equal(Localization.instance.Get("eItemError_BuyNotEnoughMoneny"), JobHarness.Field<NGUILabel>(failure, "m_FailureReasonText").text);
			Assert.False(InBag(201101));
			// Nothing is charged for the failed buy.
			Assert.Equal(before, c.Coin);
		}
	}

	[Fact]
	public void RentingForSevenDaysGivesARentedItem()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ch.Coin = 1000);
			GUI_Store store = OpenStore(run);
			// The first rent entry; the bag later holds 201101, so it is the bazooka's.
			GUI_StoreItem rent = JobHarness.Field<List<GUI_StoreItem>>(store, "m_StoreItemList").Find(i => i.ShopItem != null && i.ShopItem.ItemType == ShopItem.ShopItemType.Rent);
			uint before = c.Coin;
			JobHarness.Click(JobHarness.Field<XUIButton>(rent, "m_BuyButton"));
			run.Steps(2);
			GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
			// Ticks the seven-day box, which sets the total below.
			AccountTests.Tap(JobHarness.Field<UIButton>(JobHarness.Field<GUI_CheckBox>(buy, "m_Day7Box"), "m_Button"));
			Assert.Equal("60", JobHarness.Field<NGUILabel>(buy, "m_TotalCost").text);	// (20 + 0) x 6, half price at level 1
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_BuyButton"));
			run.StepUntil(() => InBag(201101), "the rented item");
			SItemInfo item = new List<SItemInfo>(PlayerInfomation.Instance.PlayerBagItemDict.Values).Find(i => i.ID == 201101);
			// Bit 4 of flag marks a rental.
			Assert.Equal(4, item.flag & 4);
			Assert.InRange(SyncTime.GetLeftTime(item.validTime).TotalDays, 6.9, 7.01);
			// The 60 shown as the total is what the server takes.
			Assert.Equal(before - 60, c.Coin);
		}
	}

	[Fact]
	public void ExtendingTheBagAddsEightSlotsForCoins()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ch.Coin = 5000);
			OpenBag(run);
			uint before = c.Coin;
			// The upgrade button opens Buy_Dlg for the bag extension.
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Inventory>("PlayerInv_Dlg"), "m_UpgradeBtn"));
			run.Steps(2);
			AccountTests.Tap(JobHarness.Field<UIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg"), "m_BuyButton"));
			// Eight more slots bring the bag to 72.
			run.StepUntil(() => PlayerInfomation.Instance.BagCapacity == 72, "the bigger bag");
			Assert.True(Shown("BuySuccess_Dlg"));
			// The extension costs 3000 coins.
			Assert.Equal(before - 3000, c.Coin);
		}
	}

	[Fact]
	public void UsingACloverAddsEnergy()
	{
		using (JobHarness run = new JobHarness())
		{
			// Energy 50 and a stack of two clovers in slot 0.
			Character c = Enter(run, ch => { ch.Energy = 50; Put(run, ch, 2, 0, 830001, 2); });
			OpenBag(run, 4);
			Icon(830001).OnDoubleClick();
			// One clover adds 5: 50 becomes 55.
			run.StepUntil(() => PlayerInfomation.Instance.Energy == 55, "the energy");
			// The stack drops from 2 to 1 and stays in slot 0.
			Assert.Equal(1, PlayerInfomation.Instance.PlayerBagItemDict[0].count);
		}
	}

	[Fact]
	public void OpeningAChestLootsOneThenTakesTheRest()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => Put(run, ch, 2, 0, 800009));
			OpenBag(run, 4);
			Icon(800009).OnDoubleClick();
			GUI_TreasureChest chest = PanelManagerCtrl.GetDialogComponent<GUI_TreasureChest>("TreasureBox_Dlg");
			run.StepUntil(() => JobHarness.Field<int>(chest, "m_CurrentCount") == 3, "the open chest (coins and two items)");
			uint before = c.Coin;
			JobHarness.Click(JobHarness.Field<XUIButton>(chest, "m_Loot1Button"));	// the coins come first
			// The chest's coins add 100 to the client's count.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == before + 100, "the chest's coins");
			JobHarness.Click(JobHarness.Field<XUIButton>(chest, "m_TakeAllButton"));
			// Taking all destroys the dialog, which Unity's == then reports as null.
			run.StepUntil(() => chest == null, "the chest closing");
			// Both of the chest's items are now in the bag and the chest itself is gone.
			Assert.True(InBag(600001) && InBag(700001));
			Assert.False(InBag(800009));
		}
	}
}
