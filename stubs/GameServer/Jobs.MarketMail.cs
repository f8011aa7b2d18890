// Stand-in game server: the item market (auction), the gold market (currency exchange) and mail.
// Listings and mailboxes are kept in memory; expiry follows the server clock (State.UnixTime) and is
// checked whenever the market is used and once a second.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
	public partial class Character
	{
		public readonly List<SMailInfo> Inbox = new List<SMailInfo>();
		public readonly List<SMailInfo> Outbox = new List<SMailInfo>();
		/// <summary>The last market searches (item and gold) and the page shown of each.</summary>
		public SMarketSearch MarketQuery;
		public SMarketMoneySearch MoneyQuery;
		public int MarketPage, MoneyPage;
	}

	public partial class ServerState
	{
		public readonly List<SMarketItemInfo> MarketItems = new List<SMarketItemInfo>();
		public readonly List<SMarketMoneyInfo> MarketMoneys = new List<SMarketMoneyInfo>();
		public int NextMailId;
	}

	public partial class StandInServer
	{
		/// <summary>Sell slots per character (item and gold market) and rows per search page.</summary>
		public const int MarketSlots = 6, MarketPageSize = 8;
		/// <summary>Listing fee in coins by duration (1, 3, 7 days): coin listings of players without VIP.</summary>
		public static readonly int[] MarketFee = { 0, 1000, 2000, 3000 };
		static readonly int[] MarketDays = { 0, 1, 3, 7 };
		private Timer m_MarketClock;
		private bool m_MarketStarted;

		partial void RegisterMarketMail()
		{
			On(ProtocolGame_METHOD.uMethodID_SearchMarketItems, SearchMarketItems);
			On(ProtocolGame_METHOD.uMethodID_SearchMarketPage, SearchMarketPage);
			On(ProtocolGame_METHOD.uMethodID_BuyMarketItem, BuyMarketItem);
			On(ProtocolGame_METHOD.uMethodID_SellToMarket, SellToMarket);
			On(ProtocolGame_METHOD.uMethodID_CancelMarketSell, CancelMarketSell);
			On(ProtocolGame_METHOD.uMethodID_MoveToBag, MoveToBag);
			On(ProtocolGame_METHOD.uMethodID_SearchMarketMoneys, SearchMarketMoneys);
			On(ProtocolGame_METHOD.uMethodID_SearchMarketMoneyPage, SearchMarketMoneyPage);
			On(ProtocolGame_METHOD.uMethodID_SellMoneyToMarket, SellMoneyToMarket);
			On(ProtocolGame_METHOD.uMethodID_CancelMarketSellMoney, CancelMarketSellMoney);
			On(ProtocolGame_METHOD.uMethodID_BuyMarkeMoney, BuyMarketMoney);
			On(ProtocolGame_METHOD.uMethodID_SendMail, SendMail);
			On(ProtocolGame_METHOD.uMethodID_OpenMail, OpenMail);
			On(ProtocolGame_METHOD.uMethodID_GetMailMoney, GetMailMoney);
			On(ProtocolGame_METHOD.uMethodID_GetMailItem, GetMailItem);
			On(ProtocolGame_METHOD.uMethodID_DeleteMail, DeleteMail);
			m_MarketClock = new Timer(MarketClock, null, 1000, 1000);
		}

		/// <summary>The mailboxes and the character's own listings.</summary>
		partial void EnterWorldMarketMail(Connection client)
		{
			Character c = client.Character;
			SweepMarket();
			client.Send(ProtocolGame_METHOD.uMethodID_SendRecvMails, p => mapMailInfo.Write(p, MailMap(c.Inbox)));
			client.Send(ProtocolGame_METHOD.uMethodID_SendSendMails, p => mapMailInfo.Write(p, MailMap(c.Outbox)));
			vectorMarketItemInfo items = new vectorMarketItemInfo();
			foreach (SMarketItemInfo m in State.MarketItems) if (m.sellerID == c.Id) items.Add(m);
			client.Send(ProtocolGame_METHOD.uMethodID_SendMarketItems, p => vectorMarketItemInfo.Write(p, items));
			vectorMarketMoneyInfo moneys = new vectorMarketMoneyInfo();
			foreach (SMarketMoneyInfo m in State.MarketMoneys) if (m.sellerID == c.Id) moneys.Add(m);
			client.Send(ProtocolGame_METHOD.uMethodID_SendMarketMoneys, p => vectorMarketMoneyInfo.Write(p, moneys));
		}

		/// <summary>Oldest first: the client puts each on top, so the newest ends up first.</summary>
		private static mapMailInfo MailMap(List<SMailInfo> box)
		{
			mapMailInfo map = new mapMailInfo();
			for (int i = box.Count - 1; i >= 0; i--) map[box[i].id] = box[i];
			return map;
		}

		private void MarketClock(object unused)
		{
			if (!m_Running)
			{
				if (m_MarketStarted) m_MarketClock.Dispose();
				return;
			}
			m_MarketStarted = true;
			lock (State) SweepMarket();
		}

		private Connection OnlineConnection(int characterId)
		{
			return Others(null).Find(x => x.Character.Id == characterId);
		}

		/// <summary>Credits a currency (1 coin, 2 gold) and pushes the money when the owner is online.</summary>
		private void Credit(Character c, int currency, long amount)
		{
			if (c == null || amount <= 0) return;
			if (currency == EMoneyType.eMoney_Coin) c.Coin += (uint)amount;
			else if (c.Owner != null) c.Owner.Gold += (uint)amount;
			Connection online = OnlineConnection(c.Id);
			if (online != null) PushMoney(online);
		}

		/// <summary>Puts this very item (its guid, level and attributes kept) in the first free slot of bag 2.</summary>
		private bool PutInBag(Character c, SItemInfo item)
		{
			int slot = FreeSlot(c, 2);
			if (slot < 0) return false;
			item.slot = slot;
			c.Bag(2)[slot] = item;
			Connection online = OnlineConnection(c.Id);
			if (online != null) PushItemUpdate(online, 2, item);
			return true;
		}

		// ---------------- item market ----------------
		/// <summary>Ends what has run out: a listing with a bid is sold to its top bidder, one without times out.</summary>
		private void SweepMarket()
		{
			long now = State.UnixTime;
			foreach (SMarketItemInfo m in State.MarketItems.ToArray())
			{
				if (m.state.Get() != EMarketState.eMarketState_valid || m.timeout > now) continue;
				if (m.buyerID != 0 && PutInBag(State.FindCharacter(m.buyerID), m.itemInfo))
					Sold(m, m.buyerPrice);
				else
				{
					if (m.buyerID != 0) Credit(State.FindCharacter(m.buyerID), m.moneyType.Get(), m.buyerPrice);
					m.buyerID = 0; m.buyerPrice = 0; m.buyerName = string.Empty;
					m.state.Set(EMarketState.eMarketState_timeout);
					Connection seller = OnlineConnection(m.sellerID);
					if (seller != null) seller.Send(ProtocolGame_METHOD.uMethodID_ItemTimeoutNotify, p => p.WriteInt(m.slotID));
				}
			}
			foreach (SMarketMoneyInfo m in State.MarketMoneys)
			{
				if (m.state.Get() != EMarketState.eMarketState_valid || m.timeout > now) continue;
				m.state.Set(EMarketState.eMarketState_timeout);
				Connection seller = OnlineConnection(m.sellerID);
				if (seller != null) seller.Send(ProtocolGame_METHOD.uMethodID_NotifyMarketMoneyTimeout, p => p.WriteInt(m.slotID));
			}
		}

		/// <summary>The item has gone to its buyer: the seller is paid and told.</summary>
		private void Sold(SMarketItemInfo m, int price)
		{
			State.MarketItems.Remove(m);
			Credit(State.FindCharacter(m.sellerID), m.moneyType.Get(), price);
			Connection seller = OnlineConnection(m.sellerID);
			if (seller != null)
				seller.Send(ProtocolGame_METHOD.uMethodID_ItemSelledNotify, p => { p.WriteInt(m.slotID); p.WriteInt(price); p.WriteInt(m.buyerID); p.WriteString(m.buyerName); });
		}

		private static int CurrentPrice(SMarketItemInfo m)
		{
			return m.buyerPrice > 0 ? m.buyerPrice : m.minPrice;
		}

		/// <summary>Sale rarity from the item: set items, items with special attributes, enhanced ones, plain ones.</summary>
		private static int Rarity(SItemInfo item, ItemData data)
		{
			if (data.SetID > 0) return EItemRarity.eItemRarity_Yellow;
			if (item.specialproperty != null && item.specialproperty.Count > 0) return EItemRarity.eItemRarity_Green;
			return item.level > 0 ? EItemRarity.eItemRarity_Blue : EItemRarity.eItemRarity_White;
		}

		/// <summary>Valid listings matching the search (a part or rarity of -1 and a money mask of 3 take all), sorted.</summary>
		private List<SMarketItemInfo> MarketResults(SMarketSearch q)
		{
			List<SMarketItemInfo> list = State.MarketItems.FindAll(m => m.state.Get() == EMarketState.eMarketState_valid
				&& (q.itemName.Length == 0 || m.itemName.IndexOf(q.itemName, StringComparison.OrdinalIgnoreCase) >= 0)
				&& (q.itemPart < 0 || m.itemPart == q.itemPart) && (q.itemRarity < 0 || m.itemRarity == q.itemRarity)
				&& m.itemLevel >= q.minLevel && m.itemLevel <= q.maxLevel
				&& CurrentPrice(m) >= q.minPrice && CurrentPrice(m) <= q.maxPrice && (m.moneyType.Get() & q.moneyType.Get()) != 0);
			Comparison<SMarketItemInfo> by;
			switch (q.orderBy.Get())
			{
			case EMarketSortType.eMarketSortType_Level: by = (a, b) => a.itemLevel.CompareTo(b.itemLevel); break;
			case EMarketSortType.eMarketSortType_TimeLeft: by = (a, b) => a.timeout.CompareTo(b.timeout); break;
			case EMarketSortType.eMarketSortType_BeginTime: by = (a, b) => a.sellTime.CompareTo(b.sellTime); break;
			case EMarketSortType.eMarketSortType_Seller: by = (a, b) => string.Compare(a.sellerName, b.sellerName, StringComparison.OrdinalIgnoreCase); break;
			case EMarketSortType.eMarketSortType_Price: by = (a, b) => CurrentPrice(a).CompareTo(CurrentPrice(b)); break;
			default: by = (a, b) => string.Compare(a.itemName, b.itemName, StringComparison.OrdinalIgnoreCase); break;
			}
			List<SMarketItemInfo> sorted = new List<SMarketItemInfo>(list);
			sorted.Sort((a, b) => { int r = q.isDesc ? by(b, a) : by(a, b); return r != 0 ? r : list.IndexOf(a).CompareTo(list.IndexOf(b)); });
			return sorted;
		}

		private void SendMarketPage(Connection client, int error)
		{
			Character c = client.Character;
			vectorMarketItemInfo page = new vectorMarketItemInfo();
			if (error == 0)
			{
				List<SMarketItemInfo> all = MarketResults(c.MarketQuery);
				c.MarketPage = Math.Max(0, Math.Min(c.MarketPage, (all.Count - 1) / MarketPageSize));
				for (int i = c.MarketPage * MarketPageSize; i < all.Count && page.Count < MarketPageSize; i++) page.Add(all[i]);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_SearchMarketItemsResult, p => { Error(p, error); p.WriteInt(c.MarketPage); vectorMarketItemInfo.Write(p, page); });
		}

		private void SearchMarketItems(Connection client, Packet request)
		{
			SMarketSearch q;
			SMarketSearch.Read(request, out q);
			if (client.Character == null) return;
			SweepMarket();
			int error = q.orderBy.Get() < 0 || q.orderBy.Get() >= EMarketSortType.eMarketSortType_Max ? EServerErrorType.eGS_Market_SortTypeError
				: q.minLevel > q.maxLevel ? EServerErrorType.eGS_Marke_LevelError : 0;
			if (error == 0) { client.Character.MarketQuery = q; client.Character.MarketPage = 0; }
			SendMarketPage(client, error);
		}

		/// <summary>One page on or back from the last search (kept here; the request carries only the direction).</summary>
		private void SearchMarketPage(Connection client, Packet request)
		{
			bool next = request.ReadBool();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			if (c.MarketQuery != null) c.MarketPage += next ? 1 : -1;
			SendMarketPage(client, c.MarketQuery == null ? EServerErrorType.eGS_Market_NotSearch : 0);
		}

		/// <summary>A bid; a bid at or above the buy-out price buys the item at that price.</summary>
		private void BuyMarketItem(Connection client, Packet request)
		{
			int sellerId = request.ReadInt();
			int slotId = request.ReadInt();
			int price = request.ReadInt();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SMarketItemInfo m = State.MarketItems.Find(x => x.sellerID == sellerId && x.slotID == slotId && x.state.Get() == EMarketState.eMarketState_valid);
			bool buyOut = m != null && price >= m.maxPrice;
			if (buyOut) price = m.maxPrice;
			int error = m == null ? EServerErrorType.eGS_Market_ItemNotFound
				: sellerId == c.Id ? EServerErrorType.eGS_Market_CannotBuySelfItem
				: !buyOut && m.buyerID == c.Id ? EServerErrorType.eGS_Market_HaveBid
				: !buyOut && (price < m.minPrice || price <= m.buyerPrice) ? EServerErrorType.eGS_Market_LessPrice
				: buyOut && FreeSlot(c, 2) < 0 ? EServerErrorType.eGS_Market_ItemSlotInvalid
				: !Pay(c, m.moneyType.Get(), price) ? EServerErrorType.eGS_Market_LessMoney : 0;
			if (error == 0)
			{
				PushMoney(client);
				Character outbid = m.buyerID != 0 ? State.FindCharacter(m.buyerID) : null;
				int held = m.buyerPrice;
				m.buyerID = c.Id; m.buyerName = c.Name; m.buyerPrice = price;
				Credit(outbid, m.moneyType.Get(), held);
				if (buyOut)
				{
					PutInBag(c, m.itemInfo);
					Sold(m, price);
				}
				else
				{
					Connection seller = OnlineConnection(sellerId);
					if (seller != null)
						seller.Send(ProtocolGame_METHOD.uMethodID_NewBuyerNotify, p => { p.WriteInt(slotId); p.WriteInt(price); p.WriteInt(c.Id); p.WriteString(c.Name); });
				}
			}
			client.Send(ProtocolGame_METHOD.uMethodID_BuyMarketItemResult, p => { Error(p, error); p.WriteInt(sellerId); p.WriteInt(slotId); p.WriteInt(price); });
		}

		/// <summary>bag, bag slot, sell slot, currency, start price, buy-out price, duration (the builder's order).</summary>
		private void SellToMarket(Connection client, Packet request)
		{
			short bagId = request.ReadShort();
			uint srcSlot = request.ReadUint();
			byte destSlot = request.ReadByte();
			EMoneyType money;
			EMoneyType.Read(request, out money);
			uint minPrice = request.ReadUint();
			uint maxPrice = request.ReadUint();
			EMarketTime time;
			EMarketTime.Read(request, out time);
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SItemInfo item = bagId == 2 ? ItemAt(c, 2, (int)srcSlot) : null;
			ItemData data = item != null ? ItemRow(item.ID) : null;
			int days = time.Get() > 0 && time.Get() < EMarketTime.eMarketTime_Max ? time.Get() : 0;
			int fee = money.Get() == EMoneyType.eMoney_Coin && c.VipLevel <= 0 ? MarketFee[days] : 0;
			int error = data == null ? EServerErrorType.eGS_Market_SlotWithoutItem
				: (item.flag & ItemBound) != 0 ? EServerErrorType.eGS_Market_ItemBind
				: destSlot >= MarketSlots ? EServerErrorType.eGS_Market_ItemSlotInvalid
				: State.MarketItems.Exists(x => x.sellerID == c.Id && x.slotID == destSlot) ? EServerErrorType.eGS_Market_ItemSlotHaveUsed
				: money.Get() != EMoneyType.eMoney_Coin && money.Get() != EMoneyType.eMoney_Gold ? EServerErrorType.eGS_MoneyTypeError
				: days == 0 ? EServerErrorType.eGS_Market_TimeError
				: minPrice == 0 || maxPrice < minPrice || maxPrice > int.MaxValue ? EServerErrorType.eGS_Market_LessPrice
				: !Pay(c, EMoneyType.eMoney_Coin, fee) ? EServerErrorType.eGS_Market_LessMoney : 0;
			if (error != 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_SellToMarketFailed, p => { Error(p, error); p.WriteShort(bagId); p.WriteUint(srcSlot); p.WriteByte(destSlot); p.WriteUint(minPrice); p.WriteUint(maxPrice); });
				return;
			}
			TakeItem(client, c, 2, (int)srcSlot);
			if (fee > 0) PushMoney(client);
			SMarketItemInfo m = new SMarketItemInfo();
			m.sellerID = c.Id; m.sellerName = c.Name; m.slotID = destSlot;
			m.itemName = data.Name; m.itemLevel = data.Level; m.itemPart = data.Type; m.itemRarity = Rarity(item, data);
			m.sellTime = (uint)State.UnixTime; m.timeout = m.sellTime + (uint)(MarketDays[days] * 86400);
			m.moneyType = money; m.minPrice = (int)minPrice; m.maxPrice = (int)maxPrice;
			m.itemInfo = item; m.state = new EMarketState(EMarketState.eMarketState_valid);
			State.MarketItems.Add(m);
			client.Send(ProtocolGame_METHOD.uMethodID_SellToMarketSucceed, p => { p.WriteShort(bagId); p.WriteUint(srcSlot); SMarketItemInfo.Write(p, m); });
		}

		private SMarketItemInfo OwnListing(Character c, int slot)
		{
			return State.MarketItems.Find(x => x.sellerID == c.Id && x.slotID == slot);
		}

		/// <summary>Takes a listing off sale (a bid is paid back); the item stays in the sell slot until moved to the bag.</summary>
		private void CancelMarketSell(Connection client, Packet request)
		{
			byte slot = request.ReadByte();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SMarketItemInfo m = OwnListing(c, slot);
			int error = m == null ? EServerErrorType.eGS_Market_SlotWithoutItem
				: m.state.Get() != EMarketState.eMarketState_valid ? EServerErrorType.eGS_Market_StateError : 0;
			if (error == 0)
			{
				if (m.buyerID != 0) Credit(State.FindCharacter(m.buyerID), m.moneyType.Get(), m.buyerPrice);
				m.buyerID = 0; m.buyerPrice = 0; m.buyerName = string.Empty;
				m.state.Set(EMarketState.eMarketState_cancel);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_CancelMarketSellResult, p => { Error(p, error); p.WriteByte(slot); });
		}

		/// <summary>A cancelled or timed-out listing's item back to the bag.</summary>
		private void MoveToBag(Connection client, Packet request)
		{
			byte slot = request.ReadByte();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SMarketItemInfo m = OwnListing(c, slot);
			int error = m == null ? EServerErrorType.eGS_Market_SlotWithoutItem
				: m.state.Get() == EMarketState.eMarketState_valid ? EServerErrorType.eGS_Market_StateError
				: !PutInBag(c, m.itemInfo) ? EServerErrorType.eGS_Market_ItemSlotInvalid : 0;
			if (error == 0) State.MarketItems.Remove(m);
			client.Send(ProtocolGame_METHOD.uMethodID_MoveToBagResult, p => { Error(p, error); p.WriteByte(slot); });
		}

		// ---------------- gold market ----------------
		private void SendMoneyPage(Connection client, int error)
		{
			Character c = client.Character;
			vectorMarketMoneyInfo page = new vectorMarketMoneyInfo();
			if (error == 0)
			{
				SMarketMoneySearch q = c.MoneyQuery;
				List<SMarketMoneyInfo> all = State.MarketMoneys.FindAll(m => m.state.Get() == EMarketState.eMarketState_valid && m.itemmoneyType.Get() == q.itemmoneyType.Get());
				List<SMarketMoneyInfo> sorted = new List<SMarketMoneyInfo>(all);
				sorted.Sort((a, b) =>
				{
					int r = q.unitPrice ? a.exchangeRate.CompareTo(b.exchangeRate) : a.price.CompareTo(b.price);
					return r != 0 ? (q.isDesc ? -r : r) : all.IndexOf(a).CompareTo(all.IndexOf(b));
				});
				c.MoneyPage = Math.Max(0, Math.Min(c.MoneyPage, (sorted.Count - 1) / MarketPageSize));
				for (int i = c.MoneyPage * MarketPageSize; i < sorted.Count && page.Count < MarketPageSize; i++) page.Add(sorted[i]);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_SearchMarketMoneyItemsResult, p => { Error(p, error); p.WriteInt(c.MoneyPage); vectorMarketMoneyInfo.Write(p, page); });
		}

		private void SearchMarketMoneys(Connection client, Packet request)
		{
			SMarketMoneySearch q;
			SMarketMoneySearch.Read(request, out q);
			if (client.Character == null) return;
			SweepMarket();
			client.Character.MoneyQuery = q;
			client.Character.MoneyPage = 0;
			SendMoneyPage(client, 0);
		}

		private void SearchMarketMoneyPage(Connection client, Packet request)
		{
			bool next = request.ReadBool();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			if (c.MoneyQuery != null) c.MoneyPage += next ? 1 : -1;
			SendMoneyPage(client, c.MoneyQuery == null ? EServerErrorType.eGS_Market_NotSearch : 0);
		}

		/// <summary>The sold currency is taken now and held until the listing is bought or cancelled.</summary>
		private void SellMoneyToMarket(Connection client, Packet request)
		{
			EMoneyType sold;
			EMoneyType.Read(request, out sold);
			uint count = request.ReadUint();
			byte destSlot = request.ReadByte();
			EMoneyType money;
			EMoneyType.Read(request, out money);
			uint price = request.ReadUint();
			EMarketTime time;
			EMarketTime.Read(request, out time);
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			int days = time.Get() > 0 && time.Get() < EMarketTime.eMarketTime_Max ? time.Get() : 0;
			bool pair = sold.Get() == EMoneyType.eMoney_Gold && money.Get() == EMoneyType.eMoney_Coin || sold.Get() == EMoneyType.eMoney_Coin && money.Get() == EMoneyType.eMoney_Gold;
			int error = !pair ? EServerErrorType.eGS_MoneyTypeError
				: destSlot >= MarketSlots ? EServerErrorType.eGS_Market_ItemSlotInvalid
				: State.MarketMoneys.Exists(x => x.sellerID == c.Id && x.slotID == destSlot) ? EServerErrorType.eGS_Market_ItemSlotHaveUsed
				: days == 0 ? EServerErrorType.eGS_Market_TimeError
				: count == 0 || price == 0 || price > int.MaxValue ? EServerErrorType.eGS_Market_LessPrice
				: !Pay(c, sold.Get(), count) ? EServerErrorType.eGS_LessMoney : 0;
			if (error != 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_SellMoneytoMarketFailed, p => Error(p, error));
				return;
			}
			PushMoney(client);
			SMarketMoneyInfo m = new SMarketMoneyInfo();
			m.sellerID = c.Id; m.sellerName = c.Name; m.slotID = destSlot;
			m.itemmoneyType = sold; m.itemCount = count; m.moneyType = money; m.price = (int)price;
			m.exchangeRate = (uint)((ulong)price * 1000 / count);	// price per 1000 units
			m.sellTime = (uint)State.UnixTime; m.timeout = m.sellTime + (uint)(MarketDays[days] * 86400);
			m.state = new EMarketState(EMarketState.eMarketState_valid);
			State.MarketMoneys.Add(m);
			client.Send(ProtocolGame_METHOD.uMethodID_SellMoneyToMarketSucceed, p => SMarketMoneyInfo.Write(p, m));
		}

		/// <summary>A cancelled (or timed-out) listing gives the held currency back.</summary>
		private void CancelMarketSellMoney(Connection client, Packet request)
		{
			byte slot = request.ReadByte();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SMarketMoneyInfo m = State.MarketMoneys.Find(x => x.sellerID == c.Id && x.slotID == slot);
			int error = m == null ? EServerErrorType.eGS_Market_SlotWithoutItem : 0;
			if (error == 0)
			{
				State.MarketMoneys.Remove(m);
				Credit(c, m.itemmoneyType.Get(), m.itemCount);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_CancelMarketSellMoneyResult, p => { Error(p, error); p.WriteInt(slot); });
		}

		/// <summary>3% of the coin side is the buyer's tax: paid on top when paying coins, kept back when buying coins.</summary>
		private void BuyMarketMoney(Connection client, Packet request)
		{
			int sellerId = request.ReadInt();
			int slotId = request.ReadInt();
			Character c = client.Character;
			if (c == null) return;
			SweepMarket();
			SMarketMoneyInfo m = State.MarketMoneys.Find(x => x.sellerID == sellerId && x.slotID == slotId && x.state.Get() == EMarketState.eMarketState_valid);
			bool payCoin = m != null && m.moneyType.Get() == EMoneyType.eMoney_Coin;
			long tax = m == null ? 0 : (long)((payCoin ? m.price : m.itemCount) * 0.03f);
			int error = m == null ? EServerErrorType.eGS_Market_ItemNotFound
				: sellerId == c.Id ? EServerErrorType.eGS_Market_CannotBuySelfItem
				: !Pay(c, m.moneyType.Get(), m.price + (payCoin ? tax : 0)) ? EServerErrorType.eGS_Market_LessMoney : 0;
			if (error == 0)
			{
				State.MarketMoneys.Remove(m);
				Credit(c, m.itemmoneyType.Get(), m.itemCount - (payCoin ? 0 : tax));
				PushMoney(client);
				Credit(State.FindCharacter(sellerId), m.moneyType.Get(), m.price);
				Connection seller = OnlineConnection(sellerId);
				if (seller != null) seller.Send(ProtocolGame_METHOD.uMethodID_NotifyMarketMoneySelled, p => p.WriteInt(slotId));
			}
			client.Send(ProtocolGame_METHOD.uMethodID_BuyMarketMoneyResult, p => { Error(p, error); p.WriteInt(sellerId); p.WriteInt(slotId); });
		}

		// ---------------- mail ----------------
		/// <summary>
		/// The postage the compose dialog shows: coins 3% of the money sent (a gold counted as 2000 coins), at least 10,
		/// plus 1000 a level for an attached item below level 3; gold for an item from level 3 (2 a level above 2), 1 a
		/// special attribute and 2 when flag bit 2 is set, or 15 for wings.
		/// </summary>
		internal static void Postage(int coin, int gold, List<SItemInfo> items, out long coinFee, out long goldFee)
		{
			coinFee = Math.Max(10, (long)((coin + gold * 2000L) * 0.03f));
			goldFee = 0;
			foreach (SItemInfo item in items)
			{
				ItemData data = ItemRow(item.ID);
				if (data != null && data.Type == (int)ItemType.WING) { goldFee += 15; continue; }
				if (item.level < 3) coinFee += item.level * 1000;
				else goldFee += (item.level - 2) * 2;
				goldFee += item.specialproperty != null ? item.specialproperty.Count : 0;
				if ((item.flag & 0x02) != 0) goldFee += 2;
			}
		}

		private void SendMail(Connection client, Packet request)
		{
			SMailInfo info;
			SMailInfo.Read(request, out info);
			vectorItemPos positions;
			vectorItemPos.Read(request, out positions);
			Character c = client.Character;
			if (c == null) return;
			Character to = State.FindCharacter(info.recvName ?? string.Empty);
			List<SItemInfo> items = new List<SItemInfo>();
			bool itemsOk = true;
			foreach (SItemPos pos in positions)
			{
				SItemInfo item = pos.bagID == 2 ? ItemAt(c, 2, pos.slotID) : null;
				itemsOk &= item != null && (item.flag & ItemBound) == 0 && !items.Contains(item);
				if (item != null) items.Add(item);
			}
			long coinFee, goldFee;
			Postage(info.coin, info.gold, items, out coinFee, out goldFee);
			uint gold = c.Owner != null ? c.Owner.Gold : 0;
			int error = to == null ? EServerErrorType.eGS_MailPlayerNotExist
				: to == c ? EServerErrorType.eGS_MailCannotToSelf
				: !itemsOk ? EServerErrorType.eGS_MailItemSlotError
				: info.coin < 0 || info.gold < 0 || c.Coin < info.coin + coinFee || gold < info.gold + goldFee ? EServerErrorType.eGS_MailLessMoney : 0;
			if (error != 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_SendMailResult, p => { SMailInfo.Write(p, info); Error(p, error); });
				return;
			}
			Pay(c, EMoneyType.eMoney_Coin, info.coin + coinFee);
			Pay(c, EMoneyType.eMoney_Gold, info.gold + goldFee);
			PushMoney(client);
			SMailInfo mail = NewMail(c.Name, to.Name, info.title, info.content, info.coin, info.gold);
			foreach (SItemInfo item in items)
			{
				TakeItem(client, c, 2, item.slot);
				mail.itemVec.Add(item);
			}
			to.Inbox.Insert(0, mail);
			SMailInfo sent = NewMail(c.Name, to.Name, info.title, info.content, info.coin, info.gold);
			sent.id = mail.id;
			sent.itemVec.AddRange(mail.itemVec);
			c.Outbox.Insert(0, sent);
			client.Send(ProtocolGame_METHOD.uMethodID_SendMailResult, p => { SMailInfo.Write(p, sent); Error(p, 0); });
			Connection online = OnlineConnection(to.Id);
			if (online != null) online.Send(ProtocolGame_METHOD.uMethodID_RecvNewMail, p => SMailInfo.Write(p, mail));
		}

		private SMailInfo NewMail(string from, string to, string title, string content, int coin, int gold)
		{
			SMailInfo mail = new SMailInfo();
			mail.id = ++State.NextMailId;
			mail.type = new EMailType(EMailType.eMailType_User);
			mail.state = new EMailState(EMailState.eMailState_Unread);
			mail.senderName = from; mail.recvName = to;
			mail.title = title ?? string.Empty; mail.content = content ?? string.Empty;
			mail.coin = coin; mail.gold = gold;
			mail.time = (int)State.UnixTime;
			mail.itemVec = new vectorItemInfos();
			mail.reason = new EMailReason(EMailReason.eMailReason_OK);
			return mail;
		}

		private static SMailInfo InboxMail(Character c, int id)
		{
			return c.Inbox.Find(x => x.id == id);
		}

		private void OpenMail(Connection client, Packet request)
		{
			int id = request.ReadInt();
			SMailInfo mail = client.Character != null ? InboxMail(client.Character, id) : null;
			if (mail != null && mail.state.Get() == EMailState.eMailState_Unread)
				mail.state.Set(EMailState.eMailState_Read);
		}

		private void GetMailMoney(Connection client, Packet request)
		{
			int id = request.ReadInt();
			Character c = client.Character;
			if (c == null) return;
			SMailInfo mail = InboxMail(c, id);
			int error = mail == null || mail.state.Get() == EMailState.eMailState_RecvMoney || mail.coin <= 0 && mail.gold <= 0 ? EServerErrorType.eGS_MailStateError : 0;
			if (error == 0)
			{
				mail.state.Set(EMailState.eMailState_RecvMoney);
				c.Coin += (uint)mail.coin;
				if (c.Owner != null) c.Owner.Gold += (uint)mail.gold;
				PushMoney(client);
			}
			client.Send(ProtocolGame_METHOD.uMethodID_GetMailMoneyResult, p => { p.WriteInt(id); Error(p, error); });
		}

		/// <summary>mail id, index of the attached item: it moves to the bag.</summary>
		private void GetMailItem(Connection client, Packet request)
		{
			int id = request.ReadInt();
			int index = request.ReadInt();
			Character c = client.Character;
			if (c == null) return;
			SMailInfo mail = InboxMail(c, id);
			SItemInfo item = mail != null && index >= 0 && index < mail.itemVec.Count ? (SItemInfo)mail.itemVec[index] : null;
			int error = item == null ? EServerErrorType.eGS_MailItemSlotError : FreeSlot(c, 2) < 0 ? EServerErrorType.eGS_Market_ItemSlotInvalid : 0;
			if (error == 0)
			{
				mail.itemVec.RemoveAt(index);
				PutInBag(c, item);
			}
			// The reply's first int is the mail id and the second the index (the receiver's parameter order).
			client.Send(ProtocolGame_METHOD.uMethodID_GetMailItemResult, p => { Error(p, error); p.WriteInt(id); p.WriteInt(index); });
		}

		private void DeleteMail(Connection client, Packet request)
		{
			vectorInt ids;
			vectorInt.Read(request, out ids);
			Character c = client.Character;
			if (c == null) return;
			foreach (int id in ids)
			{
				c.Inbox.RemoveAll(x => x.id == id);
				c.Outbox.RemoveAll(x => x.id == id);
			}
		}
	}
}
