/*
 * Exercises the client's item market, gold market and mail against the in-process server.
 * Listings, mails and money are seeded straight into server state under its lock, and alice enters
 * with the day's login gift already marked taken. The tests then drive market and mailbox widgets,
 * or send requests from peer sockets, and compare what the client shows with what the server
 * holds. Locked wraps reads and writes of server state taken outside setup callbacks. The Open
 * helpers end on the screen the following helpers expect, so they run in the order a player would.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Item market (search, page, bid, buy out, sell, cancel, back to bag, sold/timed-out pushes), gold market and mail.</summary>
public class MarketMailTests
{
	/// <summary>
	/// Item ids used throughout; the Ring lists as "Copper Ring".
	/// </summary>
	const int Bazooka = 201101, Ring = 301001;

	static T Locked<T>(JobHarness run, Func<T> read)
	{
		// The value is read inside the state lock and returned after it is released.
		lock (run.Server.State) return read();
	}

	/// <summary>bob, another (offline) player.</summary>
	static Character Bob(JobHarness run)
	{
		return Locked(run, () =>
		{
			run.Server.State.AddAccount("bob", "pw");
			// bob never connects, so sales and payments to him only change server state.
			return run.Server.State.AddCharacter(run.Server.State.Accounts["bob"], "bob", 1, 10);
		});
	}

	/// <summary>A listing on the server as a sale through the market leaves it (call under the state's lock).</summary>
	static SMarketItemInfo ListLocked(JobHarness run, Character seller, int slot, int itemId, int min, int max, int money = EMoneyType.eMoney_Coin)
	{
		ItemData data = ItemManager.Instance.Items[itemId];
		// Name, level and part come from the item table, so searches filter a seeded listing by
		// the same fields as a real one.
		SMarketItemInfo m = new SMarketItemInfo { sellerID = seller.Id, sellerName = seller.Name, slotID = slot, itemName = data.Name, itemLevel = data.Level,
			itemPart = data.Type, minPrice = min, maxPrice = max, moneyType = new EMoneyType(money), state = new EMarketState(), itemInfo = run.Server.State.NewItem(itemId, 1, 0) };
		// Listed now with a one-day timeout; the timed-out test moves the server clock two days
		// ahead to pass it.
		m.sellTime = (uint)run.Server.State.UnixTime;
		m.timeout = m.sellTime + 86400;
		// Added without taking the lock; List wraps this in Locked, while Enter setups call this
		// form directly.
		run.Server.State.MarketItems.Add(m);
		return m;
	}

	static SMarketItemInfo List(JobHarness run, Character seller, int slot, int itemId, int min, int max, int money = EMoneyType.eMoney_Coin)
	{
		return Locked(run, () => ListLocked(run, seller, slot, itemId, min, max, money));
	}

	static GUI_Market OpenMarket(JobHarness run)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_GoMarket"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Market_Panel", "the market");
		// Three steps let the market panel fill before it is returned.
		run.Steps(3);
		return PanelManagerCtrl.GetPanelComponent<GUI_Market>("Market_Panel");
	}

	/// <summary>Enters the world (ItemTests.Enter) with today's login gift already taken, so the coins move only by the jobs.</summary>
	static Character Enter(JobHarness run, Action<Character> setup = null)
	{
		// GiftDay is set to today's day number, UnixTime / 86400; the caller's setup runs after it
		// and can still set coins.
		return ItemTests.Enter(run, ch => { ch.GiftDay = run.Server.State.UnixTime / 86400; if (setup != null) setup(ch); });
	}

	/// <summary>The coins once the client shows what the server holds.</summary>
	static uint Coins(JobHarness run, Character c)
	{
		// Five steps first, then waits until the client's coins equal the server's, read under the
		// lock each time; the server's value is returned as a baseline for later differences.
		run.Steps(5);
		run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo != null && PlayerInfomation.Instance.MoneyInfo.coin == Locked(run, () => c.Coin), "the coins shown");
		return Locked(run, () => c.Coin);
	}

	static List<GUI_MarketItem> Rows(GUI_Market market)
	{
		return JobHarness.Field<List<GUI_MarketItem>>(market, "m_Items");
	}

	static List<string> Shown(GUI_Market market)
	{
		// Rows without a listing are dropped; each other row becomes "name@price", using the top
		// bid if one was placed and the minimum price otherwise, e.g. "Bazooka@107".
		return Rows(market).FindAll(r => r.Item != null).ConvertAll(r => r.Item.itemName + "@" + (r.Item.buyerPrice > 0 ? r.Item.buyerPrice : r.Item.minPrice));
	}

	static GUI_MarketSellItemSlot SellSlot(GUI_Market market, int i)
	{
		return JobHarness.Field<List<GUI_MarketSellItemSlot>>(market, "m_SellSlot")[i];
	}

	static void Type(UITextField field, string text)
	{
		// The caret is put at the end of the text, as after typing it.
		int at = text.Length;
		field.SetInputText(text, ref at);
	}

	/// <summary>Drags the bag item from the market's bag grid onto a drop target.</summary>
	static void DragFromBag(JobHarness run, GUI_Market market, int itemId, GameObject target)
	{
		GUI_Inventory bag = JobHarness.Field<GUI_Inventory>(market, "m_Inventory");
		GUI_DraggableItem item = null;
		// Waits until the bag grid shows an icon for this item id, then drops that icon on the
		// target.
		run.StepUntil(() => (item = Array.Find(bag.GetComponentsInChildren<GUI_DraggableItem>(), d => d.ItemInfo != null && d.ItemInfo.ID == itemId)) != null, "the item in the bag grid");
		item.GetComponent<UIButton>().DragDrop(target);
	}

	/// <summary>My info tab: drag the bag item to a sell slot, type the prices, pick 24 hours and the currency, press Sell.</summary>
	static void Sell(JobHarness run, GUI_Market market, int itemId, int slot, string min, string max, bool coin, bool pickDays = true)
	{
		// Checking the My info tab shows the sell slots the item is dropped on.
		JobHarness.Field<NGUICheckbox>(market, "m_MyInfoButton").isChecked = true;
		DragFromBag(run, market, itemId, SellSlot(market, slot).gameObject);
		Type(JobHarness.Field<UITextField>(market, "m_StartPrice"), min);
		Type(JobHarness.Field<UITextField>(market, "m_BuyOutPrice"), max);
		// With pickDays false no duration is chosen, which the refusal test relies on.
		if (pickDays) AccountTests.Tap(JobHarness.Field<List<UIRadioBtn>>(market, "m_SellDayOption")[0]);
		AccountTests.Tap(JobHarness.Field<UIRadioBtn>(market, coin ? "m_SellCoinOption" : "m_SellGoldOption"));
		AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_SellButton"));
	}

	[Fact]
	public void SellingFromTheBagListsTheItemAndTakesTheFee()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => { ch.Coin = 5000; ItemTests.Put(run, ch, 2, 0, Bazooka); });
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			Sell(run, market, Bazooka, 2, "100", "500", true);
			// Without VIP a fee confirmation popup comes before the listing.
			run.StepUntil(() => AccountTests.PopupText != null, "the fee confirmation");
			AccountTests.ClosePopup(true);
			run.StepUntil(() => PlayerInfomation.Instance.MarketItemBag.Count == 1, "the listing");

			SMarketItemInfo listed = PlayerInfomation.Instance.MarketItemBag[0];
			// The listing keeps the slot it was dropped on and the typed minimum price, and the
			// sell slot shows the same object.
			Assert.Equal(2, listed.slotID);
			Assert.Equal(100, listed.minPrice);
			Assert.Same(listed, SellSlot(market, 2).MarketItemInfo);
			// The fee for this sale is 1000 coins off the baseline.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins - 1000, "the fee");
			// The item has left both the server's bag 2 and the client's bag.
			Assert.Empty(Locked(run, () => c.Bag(2)));
			Assert.DoesNotContain(PlayerInfomation.Instance.PlayerBagItemDict.Values, i => i.ID == Bazooka);
		}
	}

	[Fact]
	public void VipSellsForCoinsWithoutConfirmationOrFee()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => { ch.Coin = 5000; ch.VipLevel = 1; ItemTests.Put(run, ch, 2, 0, Bazooka); });
			// Waits until the client holds VIP level 1 before opening the market.
			run.StepUntil(() => PlayerInfomation.Instance.VipData != null && PlayerInfomation.Instance.VipData.viplevel == 1, "the VIP data");
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			Sell(run, market, Bazooka, 0, "100", "500", true);
			run.StepUntil(() => PlayerInfomation.Instance.MarketItemBag.Count == 1, "the listing");
			// No confirmation was answered and the coins are unchanged.
			Assert.Equal(coins, Locked(run, () => c.Coin));
		}
	}

	[Fact]
	public void SellingWithoutADurationIsRefusedAndKeepsTheItem()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => { ch.Coin = 5000; ItemTests.Put(run, ch, 2, 0, Bazooka); });
			GUI_Market market = OpenMarket(run);
			// Gold is picked as currency and no duration is chosen.
			Sell(run, market, Bazooka, 0, "100", "500", false, false);
			// Twenty steps let any reply arrive; then nothing is listed on either side and the
			// item is still in the bag.
			run.Steps(20);
			Assert.Empty(PlayerInfomation.Instance.MarketItemBag);
			Assert.Empty(Locked(run, () => run.Server.State.MarketItems));
			Assert.Single(Locked(run, () => c.Bag(2)));
		}
	}

	[Fact]
	public void SearchFiltersSortsAndPages()
	{
		using (JobHarness run = new JobHarness())
		{
			// bob2 is a second character on bob's account, so ten Bazooka listings fit in slots 0
			// to 5 of two sellers.
			Character bob = Bob(run), bob2 = Locked(run, () => run.Server.State.AddCharacter(bob.Owner, "bob2", 1, 10));
			// Bazookas priced 100 to 109 plus one ring for 50 gold make 11 listings, 8 to a page.
			for (int i = 0; i < 10; i++) List(run, i < 6 ? bob2 : bob, i % 6, Bazooka, 100 + i, 1000);
			List(run, bob, 5, Ring, 50, 60, EMoneyType.eMoney_Gold);
			Enter(run);
			GUI_Market market = OpenMarket(run);
			run.StepUntil(() => Shown(market).Count == 8, "the first page");

			JobHarness.Click(JobHarness.Field<XUIButton>(market, "m_SortPriceButton"));	// a fresh search is descending; this flips it
			run.StepUntil(() => Shown(market)[0] == "Copper Ring@50", "the cheapest first");
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_NextBtn"));
			// Ascending, page one is the ring and Bazookas 100 to 106; page two holds the last
			// three.
			run.StepUntil(() => Shown(market).Count == 3, "the second page");
			Assert.Equal(new[] { "Bazooka@107", "Bazooka@108", "Bazooka@109" }, Shown(market));

			Type(JobHarness.Field<UITextField>(market, "m_NameOption"), "ring");
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_SearchButton"));
			// "ring" finds "Copper Ring", so the name search ignores case.
			run.StepUntil(() => Shown(market).Count == 1, "the name search");
			JobHarness.Field<GUI_CheckBox>(market, "m_SearchCoin").Value = true;	// coin listings only
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_SearchButton"));
			// The ring is listed for gold, so a coin-only search finds nothing.
			run.StepUntil(() => Shown(market).Count == 0, "no coin rings");
		}
	}

	static void Pick(JobHarness run, GUI_Market market, string what)
	{
		// Waits for any listing, then clicks the first row to select it.
		run.StepUntil(() => Shown(market).Count > 0, what);
		JobHarness.Click(Rows(market)[0].GetComponent<XUIButton>());
	}

	[Fact]
	public void BuyingOutTakesTheItemAndPaysTheSeller()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = Bob(run);
			List(run, bob, 3, Ring, 100, 400);
			Character c = Enter(run, ch => ch.Coin = 1000);
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			Pick(run, market, "the ring");
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_BuyOutButton"));
			// Buying out pays the 400 maximum price.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins - 400, "the payment");
			run.StepUntil(() => PlayerInfomation.Instance.PlayerBagItemDict.Count == 1, "the ring in the bag");
			// bob receives the whole 400 and the listing leaves the server.
			Assert.Equal(400u, bob.Coin);
			Assert.Empty(Locked(run, () => run.Server.State.MarketItems));
		}
	}

	[Fact]
	public void BiddingHoldsTheBidAndAHigherBidPaysItBack()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = Bob(run);
			SMarketItemInfo m = List(run, bob, 3, Ring, 100, 400);
			Character c = Enter(run, ch => ch.Coin = 1000);
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			Pick(run, market, "the ring");
			Assert.Equal("100", JobHarness.Field<UITextField>(market, "m_AuctionValue").Text);	// the minimum price is suggested
			Type(JobHarness.Field<UITextField>(market, "m_AuctionValue"), string.Empty);	// a blank bid sends nothing
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_AuctionButton"));
			Type(JobHarness.Field<UITextField>(market, "m_AuctionValue"), "150");
			AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_AuctionButton"));
			// Only the 150 bid was sent, and its coins are held from alice at once.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins - 150, "the bid held");
			// alice is recorded as the top bidder on the server's listing.
			Assert.Equal(c.Id, Locked(run, () => m.buyerID));

			using (TournamentTests.Peer carol = new TournamentTests.Peer(run, "carol"))
			{
				lock (run.Server.State) carol.Character.Coin = 1000;
				carol.Send(ProtocolGame_SendRequest.BuyMarketItem(bob.Id, 3, 150));	// not above the top bid
				carol.Send(ProtocolGame_SendRequest.BuyMarketItem(bob.Id, 3, 200));
				// carol's 200 outbids alice: alice's 150 comes back, and carol pays 200, leaving
				// 1000 - 200 = 800.
				run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins, "the bid paid back");
				Assert.Equal(800u, carol.Character.Coin);
				Assert.Equal(200, Locked(run, () => m.buyerPrice));
			}
		}
	}

	[Fact]
	public void SoldItemIsPushedToTheSellerAndPaid()
	{
		using (JobHarness run = new JobHarness())
		{
			// alice enters already selling a ring in slot 1 for 100 to 400 coins.
			Character c = Enter(run, ch => ListLocked(run, ch, 1, Ring, 100, 400));
			run.StepUntil(() => PlayerInfomation.Instance.MarketItemBag.Count == 1, "my listing");
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			Assert.NotNull(SellSlot(market, 1).MarketItemInfo);
			using (TournamentTests.Peer carol = new TournamentTests.Peer(run, "carol"))
			{
				lock (run.Server.State) carol.Character.Coin = 1000;
				// carol buys out at 400: the listing leaves alice's market bag and slot, alice
				// gets 400 coins and carol the ring in bag 2.
				carol.Send(ProtocolGame_SendRequest.BuyMarketItem(c.Id, 1, 400));
				run.StepUntil(() => PlayerInfomation.Instance.MarketItemBag.Count == 0, "the sold push");
				run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins + 400, "the payment");
				Assert.Null(SellSlot(market, 1).MarketItemInfo);
				Assert.Single(Locked(run, () => carol.Character.Bag(2)));
			}
		}
	}

	/// <summary>Clicks a sell slot (its radio button) and presses the panel's action button.</summary>
	static void SlotAction(GUI_Market market, int slot)
	{
		// Selecting a slot that holds a listing makes the panel's sell button act on that listing.
		AccountTests.Tap(SellSlot(market, slot).GetComponent<UIRadioBtn>());
		AccountTests.Tap(JobHarness.Field<UIButton>(market, "m_SellButton"));
	}

	[Fact]
	public void TimedOutSaleIsPushedAndMovesBackToTheBag()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ListLocked(run, ch, 1, Ring, 100, 400));
			GUI_Market market = OpenMarket(run);
			run.StepUntil(() => SellSlot(market, 1).MarketItemInfo != null, "my listing");
			// Two days ahead, past the one-day timeout ListLocked sets.
			lock (run.Server.State) run.Server.State.ClockOffset = TimeSpan.FromDays(2);
			run.StepUntil(() => SellSlot(market, 1).MarketItemInfo.state.Get() == EMarketState.eMarketState_timeout, "the time-out push");
			SlotAction(market, 1);	// Restore
			run.StepUntil(() => SellSlot(market, 1).MarketItemInfo == null, "the slot emptied");
			// Restoring moves the ring into the client's bag and removes the listing on the
			// server.
			run.StepUntil(() => PlayerInfomation.Instance.PlayerBagItemDict.Count == 1, "the ring back in the bag");
			Assert.Empty(Locked(run, () => run.Server.State.MarketItems));
		}
	}

	[Fact]
	public void CancellingASaleReturnsTheItemToTheBag()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ListLocked(run, ch, 1, Ring, 100, 400));
			GUI_Market market = OpenMarket(run);
			run.StepUntil(() => SellSlot(market, 1).MarketItemInfo != null, "my listing");
			SlotAction(market, 1);	// Cancel, then the client moves it to the bag
			run.StepUntil(() => SellSlot(market, 1).MarketItemInfo == null && PlayerInfomation.Instance.PlayerBagItemDict.Count == 1, "the ring back in the bag");
			// Neither the client's market bag nor the sell slot keeps the listing, and the
			// server's bag 2 holds the ring again.
			Assert.Empty(PlayerInfomation.Instance.MarketItemBag);
			Assert.Single(Locked(run, () => c.Bag(2)));
		}
	}

	// ---------------- gold market ----------------
	static GUI_MarketGold OpenGoldMarket(JobHarness run, GUI_Market market)
	{
		// Checking the exchange tab shows the gold page; its component is fetched from
		// m_GoldSellPage after three steps.
		JobHarness.Field<NGUICheckbox>(market, "m_CurrencyExchangeButton").isChecked = true;
		run.Steps(3);
		return JobHarness.Field<UIPanel>(market, "m_GoldSellPage").GetComponent<GUI_MarketGold>();
	}

	static SMarketMoneyInfo ListMoney(JobHarness run, Character seller, int slot, uint coins, int goldPrice)
	{
		return Locked(run, () =>
		{
			// exchangeRate is gold per 1000 coins, computed in long: 10 gold for 1000 coins gives
			// 10, 2 gold gives 2.
			SMarketMoneyInfo m = new SMarketMoneyInfo { sellerID = seller.Id, sellerName = seller.Name, slotID = slot, itemmoneyType = new EMoneyType(EMoneyType.eMoney_Coin),
				itemCount = coins, moneyType = new EMoneyType(EMoneyType.eMoney_Gold), price = goldPrice, exchangeRate = (uint)(goldPrice * 1000L / coins), state = new EMarketState() };
			m.sellTime = (uint)run.Server.State.UnixTime;
			// Gold listings time out after three days.
			m.timeout = m.sellTime + 3 * 86400;
			run.Server.State.MarketMoneys.Add(m);
			return m;
		});
	}

	static List<GUI_MarketGoldItem> GoldRows(GUI_MarketGold gold)
	{
		// Only rows that hold a listing.
		return JobHarness.Field<List<GUI_MarketGoldItem>>(gold, "m_Items").FindAll(r => r.ItemInfo != null);
	}

	[Fact]
	public void GoldMarketSearchesPagesAndBuysWithTheTax()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = Bob(run), bob2 = Locked(run, () => run.Server.State.AddCharacter(bob.Owner, "bob2", 1, 10));
			for (int i = 0; i < 9; i++) ListMoney(run, i < 6 ? bob2 : bob, i % 6, 1000, 10 - i);	// unit prices 10..2 gold per 1000 coins
			// alice's account starts with 50 gold.
			Character c = Enter(run, ch => ch.Owner.Gold = 50);
			GUI_Market market = OpenMarket(run);
			uint coins = Coins(run, c);
			GUI_MarketGold gold = OpenGoldMarket(run, market);
			run.StepUntil(() => GoldRows(gold).Count == 8, "the first page");
			Assert.Equal(2, GoldRows(gold)[0].ItemInfo.price);	// cheapest first
			// Clicking Desc shows the dearest first.
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(gold, "m_TabDesc"));	// the order tabs are one radio pair
			run.StepUntil(() => GoldRows(gold)[0].ItemInfo.price == 10, "the dearest first");
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(gold, "m_TabAsc"));
			run.StepUntil(() => GoldRows(gold)[0].ItemInfo.price == 2, "the cheapest first again");
			// Going back to Asc unchecks Desc.
			Assert.False(JobHarness.Field<NGUICheckbox>(gold, "m_TabDesc").isChecked);
			JobHarness.Click(JobHarness.Field<XUIButton>(gold, "m_NextPageBtn"));
			// Nine listings at 8 a page leave one on page two.
			run.StepUntil(() => GoldRows(gold).Count == 1, "the second page");
			JobHarness.Click(JobHarness.Field<XUIButton>(gold, "m_PrevPageBtn"));
			run.StepUntil(() => GoldRows(gold).Count == 8, "the first page again");

			JobHarness.Click(JobHarness.Field<XUIButton>(GoldRows(gold)[0], "m_BuyBtn"));
			AccountTests.ClosePopup(true);	// the tax confirmation
			// Buying the cheapest, 1000 coins for 2 gold, after the tax confirmation: gold goes 50
			// to 48 and coins rise by 970, the 1000 less 30.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins + 970 && PlayerInfomation.Instance.MoneyInfo.gold == 48, "the exchange");
			// The seller's account receives the 2 gold.
			Assert.Equal(2u, Locked(run, () => bob.Owner.Gold));
			// One of the nine listings is gone.
			Assert.Equal(8, Locked(run, () => run.Server.State.MarketMoneys.Count));
		}
	}

	[Fact]
	public void SellingGoldHoldsItUntilTheSaleIsCancelled()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ch.Owner.Gold = 500);
			GUI_MarketGold gold = OpenGoldMarket(run, OpenMarket(run));
			// The third of the gold market's sell slots.
			GUI_MarketGoldSlot slot = JobHarness.Field<List<GUI_MarketGoldSlot>>(gold, "m_Slots")[2];
			JobHarness.Click(slot);
			GUI_MarketGoldSell sell = null;
			run.StepUntil(() => (sell = PanelManagerCtrl.GetDialogComponent<GUI_MarketGoldSell>("MarketSellGold_Dlg")) != null, "the sell dialog");
			run.Steps(2);
			NGUICheckbox sellGold = JobHarness.Field<NGUICheckbox>(sell, "m_SelectGold"), sellCoin = JobHarness.Field<NGUICheckbox>(sell, "m_SelectCoin");
			JobHarness.Click(sellCoin);	// coins, then gold again: one side at a time
			JobHarness.Click(sellGold);
			Assert.True(sellGold.isChecked && !sellCoin.isChecked);
			// 100 gold offered for a price of 200000.
			JobHarness.Field<NGUIInput>(sell, "m_ItemText").text = "100";
			JobHarness.Field<NGUIInput>(sell, "m_PriceText").text = "200000";
			JobHarness.Click(JobHarness.Field<XUIButton>(sell, "m_OKBtn"));
			run.StepUntil(() => slot.ItemInfo != null, "the gold on sale");
			Assert.Equal(100u, slot.ItemInfo.itemCount);
			// The 100 gold leaves the account as soon as it is listed: 500 becomes 400.
			Assert.Equal(400u, Locked(run, () => c.Owner.Gold));

			JobHarness.Click(slot);
			AccountTests.ClosePopup(true);	// cancel the sale
			// Cancelling returns the gold to 500 and removes the listing from the server.
			run.StepUntil(() => slot.ItemInfo == null && PlayerInfomation.Instance.MoneyInfo.gold == 500, "the gold back");
			Assert.Empty(Locked(run, () => run.Server.State.MarketMoneys));
		}
	}

	// ---------------- mail ----------------
	static GUI_Home OpenMailbox(JobHarness run)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_GoHome"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "PlayerHome_Panel", "home");
		// Three steps on the home panel before its mail button is tapped.
		run.Steps(3);
		GUI_Home home = PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel");
		AccountTests.Tap(JobHarness.Field<UIButton>(home, "m_HomeMailBtn"));
		// The mailbox dialog must exist before Compose can find its write button.
		run.StepUntil(() => PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg") != null, "the mailbox");
		run.Steps(2);
		return home;
	}

	/// <summary>Writes a mail from the mailbox: receiver, coins and (dropped on the picker) a bag item; Send and OK.</summary>
	static void Compose(JobHarness run, string to, string coin, int itemId)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg"), "m_WriteButton"));
		GUI_ComposeMail compose = null;
		// The dialog is fetched inside the condition and must also be active.
		run.StepUntil(() => (compose = PanelManagerCtrl.GetDialogComponent<GUI_ComposeMail>("MailSend_Dlg")) != null && compose.IsActive, "the compose dialog");
		run.Steps(2);
		JobHarness.Field<NGUIInput>(compose, "m_RecieverTextField").text = to;
		JobHarness.Field<NGUIInput>(compose, "m_CoinTextField").text = coin;
		if (itemId != 0)
		{
			JobHarness.Click(JobHarness.Field<XUIButton>(compose, "m_AddItemButton"));	// the picker shows the bag grid
			UIPanel picker = JobHarness.Field<UIPanel>(compose, "m_AddItemPanel");
			GUI_DraggableItem icon = null;
			// Waits until the picker panel is active and shows the item's icon.
			run.StepUntil(() => picker.gameObject.activeInHierarchy && (icon = Array.Find(picker.GetComponentsInChildren<GUI_DraggableItem>(), d => d.ItemInfo != null && d.ItemInfo.ID == itemId)) != null, "the item in the picker's bag");
			icon.GetComponent<UIButton>().DragDrop(JobHarness.Field<GUI_MailItemSlot>(compose, "m_ItemSlot").gameObject);
			// OK confirms the item dropped on the mail's slot.
			JobHarness.Click(JobHarness.Field<XUIButton>(compose, "m_AddItemOKButton"));
		}
		JobHarness.Click(JobHarness.Field<XUIButton>(compose, "m_SendButton"));
		// Accepts the send confirmation.
		AccountTests.ClosePopup(true);
	}

	[Fact]
	public void SendingMailWithCoinsAndAnItemReachesTheReceiver()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = Bob(run);
			Character c = Enter(run, ch => { ch.Coin = 5000; ItemTests.Put(run, ch, 2, 4, Bazooka); });
			uint coins = Coins(run, c);
			OpenMailbox(run);
			Compose(run, "bob", "100", Bazooka);
			// One mail in the client's outbox shows the send went through.
			run.StepUntil(() => PlayerInfomation.Instance.OutboxMailList.Count == 1, "the sent mail");

			// The mail sits in bob's server inbox with the coins and the item.
			SMailInfo mail = Locked(run, () => bob.Inbox[0]);
			Assert.Equal(100, mail.coin);
			Assert.Equal(Bazooka, ((SItemInfo)mail.itemVec[0]).ID);
			Assert.Equal(coins - 100 - 10 - 1000, Locked(run, () => c.Coin));	// postage: the 10-coin minimum and 1000 for a level-1 item
			// The mailed item has gone from the client's bag.
			run.StepUntil(() => PlayerInfomation.Instance.PlayerBagItemDict.Count == 0, "the item gone from the bag");
		}
	}

	[Fact]
	public void MailWithoutAReceiverIsNotSentAndAnUnknownOneIsRefused()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch => ch.Coin = 1000);
			uint coins = Coins(run, c);
			OpenMailbox(run);
			// A blank receiver with 100 coins and no item.
			Compose(run, string.Empty, "100", 0);
			run.Steps(20);
			// No popup appears and the server outbox is empty, so nothing was sent.
			Assert.False(GUI_PopUpManager.Instance.HasActivePopup());
			Assert.Empty(Locked(run, () => c.Outbox));

			// The compose dialog is still open; an unknown receiver name is typed in.
			JobHarness.Field<NGUIInput>(PanelManagerCtrl.GetDialogComponent<GUI_ComposeMail>("MailSend_Dlg"), "m_RecieverTextField").text = "nobody";
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetDialogComponent<GUI_ComposeMail>("MailSend_Dlg"), "m_SendButton"));
			AccountTests.ClosePopup(true);
			// The server's refusal appears as a popup with the localized MailPlayerNotExist text.
			run.StepUntil(() => AccountTests.PopupText == Localization.instance.Get(new EServerErrorType(EServerErrorType.eGS_MailPlayerNotExist).GetString()), "the error");
			Assert.Empty(PlayerInfomation.Instance.OutboxMailList);
			// A refused mail costs nothing.
			Assert.Equal(coins, Locked(run, () => c.Coin));
		}
	}

	static GUI_ArenaMailButton MailButton
	{
		get { return PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel").GetComponentInChildren<GUI_ArenaMailButton>(); }
	}

	[Fact]
	public void ReadingMailAndTakingAllMovesMoneyAndItemsIn()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run, ch =>
			{
				// Mail 7 from bob with 300 coins and one ring, placed in alice's inbox before she
				// enters.
				SMailInfo m = new SMailInfo { id = 7, senderName = "bob", recvName = ch.Name, title = "hi", coin = 300, type = new EMailType(), state = new EMailState(), reason = new EMailReason(), itemVec = new vectorItemInfos() };
				m.itemVec.Add(run.Server.State.NewItem(Ring, 1, 0));
				ch.Inbox.Add(m);
			});
			// The mail button turns enabled once the client knows of unread mail.
			run.StepUntil(() => MailButton.GetComponent<XUIButton>().isEnabled, "the new-mail notice");
			uint coins = Coins(run, c);
			JobHarness.Click(MailButton);
			run.StepUntil(() => PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg") != null, "the mailbox");
			run.Steps(2);
			GUI_Mail box = PanelManagerCtrl.GetDialogComponent<GUI_Mail>("MailRead_Dlg");
			JobHarness.Click(JobHarness.Field<List<XUIButton>>(box, "m_MailButtons")[0]);
			GUI_ReadMail read = JobHarness.Field<GUI_ReadMail>(box, "m_ReadMail");
			Assert.Equal("hi", JobHarness.Field<NGUILabel>(read, "m_TitleText").text);
			// Opening the mail marks it read on the server.
			run.StepUntil(() => Locked(run, () => c.Inbox[0].state.Get()) == EMailState.eMailState_Read, "the mail read");

			JobHarness.Click(JobHarness.Field<XUIButton>(read, "m_TakeAllButton"));
			// Take all adds the 300 coins and puts the ring in the bag.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.coin == coins + 300 && PlayerInfomation.Instance.PlayerBagItemDict.Count == 1, "the money and the ring");
			// The mail then holds no items and its state is RecvMoney.
			run.StepUntil(() => read.MailInfo.itemVec.Count == 0 && read.MailInfo.state.Get() == EMailState.eMailState_RecvMoney, "the mail emptied");
		}
	}

	[Fact]
	public void NewMailIsPushedAndLightsTheMailButton()
	{
		using (JobHarness run = new JobHarness())
		{
			Character c = Enter(run);
			run.Steps(3);
			// No mail yet, so the mail button is disabled.
			Assert.False(MailButton.GetComponent<XUIButton>().isEnabled);
			using (TournamentTests.Peer carol = new TournamentTests.Peer(run, "carol"))
			{
				lock (run.Server.State) carol.Character.Coin = 100;
				SMailInfo m = new SMailInfo { recvName = c.Name, title = "hello", type = new EMailType(), state = new EMailState(), reason = new EMailReason(), itemVec = new vectorItemInfos() };
				// carol sends by alice's character name, with no items.
				carol.Send(ProtocolGame_SendRequest.SendMail(m, new vectorItemPos()));
				run.StepUntil(() => PlayerInfomation.Instance.InboxMailList.Count == 1, "the new mail");
				// The pushed mail enables the button.
				Assert.True(MailButton.GetComponent<XUIButton>().isEnabled);
				Assert.Equal("carol", PlayerInfomation.Instance.InboxMailList[0].senderName);
				// Sending cost carol 10 coins, 100 to 90, the same minimum postage the
				// coin-and-item test counts.
				Assert.Equal(90u, Locked(run, () => carol.Character.Coin));
			}
		}
	}
}
