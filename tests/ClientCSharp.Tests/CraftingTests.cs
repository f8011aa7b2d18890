/*
 * Drives each furnace job end to end through a JobHarness that runs the client against its server.
 * Each test checks the result twice: on the server's Character, read under a lock on
 * run.Server.State, and in the client's PlayerInfomation bag. Open seeds coins and bag-2 items
 * while entering the world, then clicks through to the Crafting panel, and Page switches to one
 * job's sub-panel. Drop drags a bag item onto a slot, and Craft and Popup wait out the confirm and
 * result dialogs. Tests whose outcome depends on a roll fix Server.CraftRoll before opening.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Furnace jobs: upgrade, unbind, gem exchange, wings, epic items, enchant, extract, buying a missing gem.</summary>
public class CraftingTests
{
	/// <summary>Enters the world with the coins and the (item id, count) pairs in bag slots 0, 1 ...; ends on the furnace's upgrade page.</summary>
	static GUI_Crafting Open(JobHarness run, out Character c, uint coins, params int[] items)
	{
		// Passing null as the slot-0 modifier makes the other overload skip that step.
		return Open(run, out c, coins, null, items);
	}

	/// <summary>As Open, with the item in slot 0 changed by first before entering.</summary>
	static GUI_Crafting Open(JobHarness run, out Character c, uint coins, Action<SItemInfo> first, params int[] items)
	{
		// The lambda runs during entry, so the coins and items exist on the server before the
		// client first loads its bag.
		c = ItemTests.Enter(run, ch =>
		{
			ch.Coin = coins;
			// items is read in (id, count) pairs, with pair k going to bag-2 slot k. For example,
			// {201101, 1, 600001, 2} puts 201101 in slot 0 and two of 600001 in slot 1.
			for (int i = 0; i < items.Length; i += 2) ItemTests.Put(run, ch, 2, i / 2, items[i], items[i + 1]);
			// Runs after the Put loop, so slot 0 already holds the first pair's item when first
			// changes it.
			if (first != null) first(ch.Bag(2)[0]);
		});
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_GoFurnace"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Crafting_Panel", "the furnace");
		// Leaves three frames after the panel becomes current before its component is read.
		run.Steps(3);
		return PanelManagerCtrl.GetPanelComponent<GUI_Crafting>("Crafting_Panel");
	}

	/// <summary>Clicks a mode checkbox under the furnace's bag (m_ShowUnbindButton ...) and returns that page's class.</summary>
	static T Page<T>(JobHarness run, GUI_Crafting craft, string button, string panel) where T : Component
	{
		// The checkbox picks the mode; the panel field named by panel is then read, and its T
		// component is returned.
		JobHarness.Click(JobHarness.Field<NGUICheckbox>(craft, button));
		run.Steps(3);
		return JobHarness.Field<UIPanel>(craft, panel).GetComponent<T>();
	}

	/// <summary>Drags an item of the furnace's bag grid onto a drop target.</summary>
	static void Drop(JobHarness run, GUI_Crafting craft, int itemId, Component target)
	{
		GUI_Inventory bag = JobHarness.Field<GUI_Inventory>(craft, "m_Inventory");
		GUI_DraggableItem item = null;
		// Polls frame by frame until a draggable in the bag grid carries the id; the assignment
		// inside the lambda keeps the match for the drag. Array.Find takes the first match in
		// child order.
		run.StepUntil(() => (item = Array.Find(bag.GetComponentsInChildren<GUI_DraggableItem>(), d => d.ItemInfo != null && d.ItemInfo.ID == itemId)) != null, "the item in the bag grid");
		item.GetComponent<UIButton>().DragDrop(target.gameObject);
	}

	static uint Coins(JobHarness run, Character c)
	{
		lock (run.Server.State) return c.Coin;
	}

	static int Count(JobHarness run, Character c, int itemId)
	{
		int n = 0;
		lock (run.Server.State)
			foreach (SItemInfo i in c.Bag(2).Values) if (i.ID == itemId) n += i.count;
		return n;
	}

	/// <summary>Presses the upgrade/unbind button, confirms, and steps through the ten-second furnace animation.</summary>
	static void Craft(JobHarness run, GUI_Crafting craft, string confirm)
	{
		AccountTests.Tap(JobHarness.Field<UIButton>(craft, "m_CraftButton"));
		// The exact confirm text is asserted before ClosePopup(true) accepts it.
		Assert.Equal(confirm, AccountTests.PopupText);
		AccountTests.ClosePopup(true);
		// Waits for m_InCraft to turn on before waiting for it to turn off. Waiting only for false
		// would pass at once, before the animation starts.
		run.StepUntil(() => JobHarness.Field<bool>(craft, "m_InCraft"), "the furnace animation");
		// The extra argument of 20 lets this wait outlast the ten-second animation.
		run.StepUntil(() => !JobHarness.Field<bool>(craft, "m_InCraft"), "the craft result", 20);
	}

	static string Popup(JobHarness run, string what)
	{
		// Returns the first popup text that appears without closing the popup.
		run.StepUntil(() => AccountTests.PopupText != null, what);
		return AccountTests.PopupText;
	}

	[Fact]
	public void UpgradingAWeaponSpendsTheRecipeRaisesItsLevelAndIsAnnounced()
	{
		using (JobHarness run = new JobHarness())
		{
			// A roll of 43 is below the 44% rate, so this upgrade succeeds. The failing test below
			// uses 99 against 84%.
			run.Server.CraftRoll = () => 43;
			Character c;
			// Slot 0 holds 205106 at level 6, and slots 1 to 5 hold 7+4+3+2+1 = 17 gems.
			GUI_Crafting craft = Open(run, out c, 1000, i => i.level = 6, 205106, 1, 600001, 7, 600002, 4, 600003, 3, 600004, 2, 600005, 1);
			List<string> chat = new List<string>();
			// Subscribed before crafting so the system announcement is collected as "sender:text".
			MenuObject.Instance.onChatResponse += (type, sender, text) => chat.Add(sender + ":" + text);
			uint before = Coins(run, c);
			GUI_Inventory bag = JobHarness.Field<GUI_Inventory>(craft, "m_Inventory");
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(bag, "m_ShowGemBtn"));	// the bag's tabs: one at a time
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(bag, "m_ShowWeaponBtn"));
			// Checking the weapon tab must have unchecked the gem tab.
			Assert.False(JobHarness.Field<NGUICheckbox>(bag, "m_ShowGemBtn").isChecked);
			Drop(run, craft, 205106, JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot"));
			Craft(run, craft, string.Format(Localization.instance.Get("Confirm_Craft"), 44));	// Crafting row 7 (level 6 to 7): base rate 44%
			lock (run.Server.State)
			{
				Assert.Equal(205107, c.Bag(2)[0].ID);
				Assert.Equal(7, c.Bag(2)[0].level);
				Assert.Single(c.Bag(2));	// the row's 17 gems are spent
			}
			// The level-7 upgrade costs 700 of the 1000 coins.
			Assert.Equal(before - 700, Coins(run, c));
			// The client bag shows the new id too, so the client and server views agree.
			Assert.Equal(205107, PlayerInfomation.Instance.PlayerBagItemDict[0].ID);
			Assert.Single(PlayerInfomation.Instance.PlayerBagItemDict);
			Assert.StartsWith("Do you want to post this", AccountTests.PopupText);	// the success offers a post
			Assert.Contains("SysCraft: Heroalice has successfully crafted a Lv.7 Hunter Bow +6!", chat);
		}
	}

	[Fact]
	public void AFailedUpgradeLosesTheGemsButKeepsTheItem()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.CraftRoll = () => 99;
			Character c;
			// Two of 600001 plus one each of 600002 and 600003, which the confirm prices at 84%.
			GUI_Crafting craft = Open(run, out c, 1000, 201101, 1, 600001, 2, 600002, 1, 600003, 1);
			Drop(run, craft, 201101, JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot"));
			Craft(run, craft, string.Format(Localization.instance.Get("Confirm_Craft"), 84));
			Assert.Equal(Localization.instance.Get("Warn_CraftFailed"), AccountTests.PopupText);
			lock (run.Server.State) Assert.Equal(201101, c.Bag(2)[0].ID);
			// Both 600001 gems are spent although the item survives.
			Assert.Equal(0, Count(run, c, 600001));
			Assert.Equal(201101, PlayerInfomation.Instance.PlayerBagItemDict[0].ID);
		}
	}

	[Fact]
	public void MissingGemsStopTheUpgradeBeforeItIsSent()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			// Only one 600001 is given, so m_Gem1Slot lacks its second gem.
			GUI_Crafting craft = Open(run, out c, 1000, 201101, 1, 600001, 1);
			uint before = Coins(run, c);
			Drop(run, craft, 201101, JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot"));
			Assert.False(JobHarness.Field<GUI_CraftGemSlot>(craft, "m_Gem1Slot").isReady);	// one red gem of two
			AccountTests.Tap(JobHarness.Field<UIButton>(craft, "m_CraftButton"));
			Assert.Equal(Localization.instance.Get("eItemCraftError_GemError"), AccountTests.PopupText);
			// After five frames, no animation has started and the server's gems and coins are
			// unchanged.
			run.Steps(5);
			Assert.False(JobHarness.Field<bool>(craft, "m_InCraft"));
			Assert.Equal(1, Count(run, c, 600001));
			Assert.Equal(before, Coins(run, c));
		}
	}

	[Fact]
	public void BuyingAMissingGemFromTheFurnaceFillsItsSlot()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 1000, 201101, 1);
			Drop(run, craft, 201101, JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot"));
			// m_CurrentText shows how many of the slot's gem the bag holds; it starts at "0"
			// because none were given.
			NGUILabel have = JobHarness.Field<NGUILabel>(JobHarness.Field<GUI_CraftGemSlot>(craft, "m_Gem1Slot"), "m_CurrentText");
			Assert.Equal("0", have.text);
			JobHarness.Click(JobHarness.Field<XUIButton>(craft, "m_Gem1BuyButton"));
			run.Steps(2);
			// Coins are read after the buy dialog opens, so the difference measures only the
			// purchase.
			uint before = Coins(run, c);
			AccountTests.Tap(JobHarness.Field<UIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg"), "m_BuyButton"));
			// The label reaching "1" shows the furnace slot refreshed from the bag after buying.
			run.StepUntil(() => have.text == "1", "the bought red gem in the furnace");
			Assert.Equal(1, Count(run, c, 600001));
			// One 600001 costs 50 coins.
			Assert.Equal(before - 50, Coins(run, c));
		}
	}

	[Fact]
	public void UnbindingAnItemTakesItsBoundFlagOff()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			// flag 1 on slot 0 marks the item bound before entering.
			GUI_Crafting craft = Open(run, out c, 1000, i => i.flag = 1, 201101, 1, 600001, 2, 600007, 1);	// bound
			// Unbind reuses m_CraftPanel and GUI_Crafting, so Drop and Craft work on the same
			// fields as upgrading.
			Page<GUI_Crafting>(run, craft, "m_ShowUnbindButton", "m_CraftPanel");
			uint before = Coins(run, c);
			Drop(run, craft, 201101, JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot"));
			Craft(run, craft, Localization.instance.Get("Confirm_Unbind"));
			lock (run.Server.State) Assert.Equal(0, c.Bag(2)[0].flag);
			Assert.Equal(0, PlayerInfomation.Instance.PlayerBagItemDict[0].flag);
			Assert.Equal(before - 150, Coins(run, c));	// Unbind row 1: 150 coins, two red gems and a spirit gem
			Assert.Single(PlayerInfomation.Instance.PlayerBagItemDict);
			// The item slot is emptied once the job is done.
			Assert.Null(JobHarness.Field<GUI_CraftItemSlot>(craft, "m_ItemSlot").ItemInfo);
		}
	}

	[Fact]
	public void ExchangingGemsTurnsBlueIntoRed()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 1000, 600002, 3);
			GUI_GemCraft gems = Page<GUI_GemCraft>(run, craft, "m_ShowGemCraftButton", "m_GemCraftPanel");
			uint before = Coins(run, c);
			Drop(run, craft, 600002, JobHarness.Field<GUI_GemCraftSlot>(gems, "m_Slot"));
			// Index 0 of m_GemButton is the result option; its ID of 2 is the row checked below.
			GUI_GemCraftResultSlot red = JobHarness.Field<List<GUI_GemCraftResultSlot>>(gems, "m_GemButton")[0];
			Assert.Equal(2, red.ID);	// GemDecompose row 2: blue to red, 100 coins a gem
			JobHarness.Click(red.GetComponent<XUIButton>());
			// Two taps raise the amount from one gem to three, so the cost is 3 × 100 = 300.
			AccountTests.Tap(JobHarness.Field<UIButton>(gems, "m_UseAddBtn"));
			AccountTests.Tap(JobHarness.Field<UIButton>(gems, "m_UseAddBtn"));
			Assert.Equal("300", JobHarness.Field<NGUILabel>(gems, "m_CostText").text);
			AccountTests.Tap(JobHarness.Field<UIButton>(gems, "m_CraftButton"));
			AccountTests.ClosePopup(true);
			Assert.Equal(Localization.instance.Get("eSuccess"), Popup(run, "the exchange result"));
			Assert.Equal(3, Count(run, c, 600001));
			Assert.Equal(0, Count(run, c, 600002));
			Assert.Equal(before - 300, Coins(run, c));
			// InBag checks the client's bag, while Count above checks the server's.
			Assert.True(ItemTests.InBag(600001) && !ItemTests.InBag(600002));
		}
	}

	/// <summary>
	/// Seven (id, count) pairs, filling slots 0 to 6 with 19 items in total.
	/// </summary>
	static readonly int[] WingGems = { 600001, 3, 600002, 3, 600003, 3, 600004, 2, 600005, 2, 600007, 1, 170001, 5 };

	[Fact]
	public void CraftingWingsGivesAWingAndWearsIt()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 2000, WingGems);
			GUI_CraftWing wing = Page<GUI_CraftWing>(run, craft, "m_ShowWingButton", "m_WingPanel");
			uint before = Coins(run, c);
			// No drop step is needed; the wing job takes its materials straight from the bag.
			JobHarness.Click(JobHarness.Field<XUIButton>(wing, "m_CraftButton"));
			Assert.Equal(string.Format(Localization.instance.Get("Success_CraftWing"), "Feather Wings"), Popup(run, "the wing"));
			// wingID taking the new wing's id shows it is worn as well as added.
			Assert.Equal(160001, PlayerInfomation.Instance.wingID);
			Assert.True(ItemTests.InBag(160001));
			Assert.Equal(before - 1000, Coins(run, c));
			// All five 170001 are used up.
			Assert.Equal(0, Count(run, c, 170001));
		}
	}

	[Fact]
	public void CraftingTheLightEpicGivesTheEpicWeapon()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 5000, 600001, 5, 600002, 5, 600003, 5, 600004, 5, 600005, 5, 600007, 2, 170001, 10);
			GUI_CraftEpic epic = Page<GUI_CraftEpic>(run, craft, "m_ShowEpicButton", "m_EpicPanel");
			uint before = Coins(run, c);
			JobHarness.Click(JobHarness.Field<XUIButton>(epic, "m_CraftButton"));
			Assert.Equal(string.Format(Localization.instance.Get("Success_CraftWing"), "Dawn Cannon"), Popup(run, "the epic weapon"));
			// The epic is looked up by id because its slot isn't fixed.
			SItemInfo made = new List<SItemInfo>(PlayerInfomation.Instance.PlayerBagItemDict.Values).Find(i => i.ID == 203101);
			// The mask tests only bit 32 of flag, so other bits don't affect the check.
			Assert.Equal(32, made.flag & 32);
			Assert.Equal(before - 3000, Coins(run, c));
			// Every material is spent, leaving the epic as the only bag entry.
			Assert.Single(PlayerInfomation.Instance.PlayerBagItemDict);
		}
	}

	[Fact]
	public void EnchantingAddsASpecialProperty()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 1000, 201101, 1, 600001, 1, 600002, 1);
			GUI_WeaponEnchant enchant = Page<GUI_WeaponEnchant>(run, craft, "m_ShowEnchantButton", "m_EnchantPanel");
			uint before = Coins(run, c);
			Drop(run, craft, 201101, JobHarness.Field<GUI_EnchantItemSlot>(enchant, "m_ItemSlot"));
			// The cost label is filled once the item is in the enchant slot.
			Assert.Equal(string.Format(Localization.instance.Get("Craft_Cost"), 200), JobHarness.Field<NGUILabel>(enchant, "m_CostText").text);	// Enchant row 0
			JobHarness.Click(JobHarness.Field<XUIButton>(enchant, "m_Button"));
			Assert.Equal(Localization.instance.Get("eSuccess"), Popup(run, "the enchant result"));
			Assert.Single(PlayerInfomation.Instance.PlayerBagItemDict[0].specialproperty);
			// The new property is present on the server too, not only on the client.
			lock (run.Server.State) Assert.Single(c.Bag(2)[0].specialproperty);
			Assert.Equal(before - 200, Coins(run, c));
			Assert.Single(PlayerInfomation.Instance.PlayerBagItemDict);
		}
	}

	[Fact]
	public void TheServerRefusesAnEnchantTheCoinsNoLongerCover()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			GUI_Crafting craft = Open(run, out c, 1000, 201101, 1, 600001, 1, 600002, 1);
			GUI_WeaponEnchant enchant = Page<GUI_WeaponEnchant>(run, craft, "m_ShowEnchantButton", "m_EnchantPanel");
			Drop(run, craft, 201101, JobHarness.Field<GUI_EnchantItemSlot>(enchant, "m_ItemSlot"));
			// Lowered after the client showed the cost, so the client's own check passes and the
			// refusal can only come from the server.
			lock (run.Server.State) c.Coin = 100;	// spent elsewhere meanwhile; the client still shows 1000
			JobHarness.Click(JobHarness.Field<XUIButton>(enchant, "m_Button"));
			Assert.Equal(Localization.instance.Get("eItemEnchantingError_NotEnoughMoneny"), Popup(run, "the refusal"));
			// The failed request changes nothing: there is no property, the gem stays, and coins
			// stay at 100.
			lock (run.Server.State) Assert.Empty(c.Bag(2)[0].specialproperty);
			Assert.Equal(1, Count(run, c, 600001));
			Assert.Equal(100u, Coins(run, c));
		}
	}

	[Fact]
	public void ExtractingTakesTheSpecialPropertiesOff()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c;
			// Slot 0 is given one special property before entering so the extract has something to
			// remove.
			GUI_Crafting craft = Open(run, out c, 2000, i => i.specialproperty.Add(new SItemAttributeInfo { attrID = 2, attrVal = 5 }), 201101, 1);
			GUI_WeaponExtract extract = Page<GUI_WeaponExtract>(run, craft, "m_ShowExtractButton", "m_ExtractPanel");
			uint before = Coins(run, c);
			Drop(run, craft, 201101, JobHarness.Field<GUI_ExtractItemSlot>(extract, "m_ItemSlot"));
			// Extracting costs 1500 of the 2000 coins.
			Assert.Equal(string.Format(Localization.instance.Get("Craft_Cost"), 1500), JobHarness.Field<NGUILabel>(extract, "m_CostText").text);
			JobHarness.Click(JobHarness.Field<XUIButton>(extract, "m_ExtractButton"));
			Assert.Equal(Localization.instance.Get("Confirm_Extract"), AccountTests.PopupText);
			AccountTests.ClosePopup(true);
			Assert.Equal(Localization.instance.Get("eSuccess"), Popup(run, "the extract result"));
			Assert.Empty(PlayerInfomation.Instance.PlayerBagItemDict[0].specialproperty);
			Assert.Equal(before - 1500, Coins(run, c));
		}
	}
}
