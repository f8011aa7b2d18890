/*
 * Runs the market screen as a Unity component. It has three tabbed pages, a search list that the
 * server pages and sorts, a buy panel for bids and buyouts, and sell slots that list items from
 * the knapsack. User actions build requests that go out through CS_Main's comm module. Replies
 * come back as MenuObject events: Start subscribes the handlers and OnDestroy removes them, and
 * each handler redraws the affected widgets. The methods share three pieces of state:
 * m_SearchOption is reused by the search and every sort button, m_SelectItem carries the chosen
 * listing from row click to buy, and m_CurrentSlot carries the clicked sell slot to the sell,
 * cancel and popup handlers.
 */
using ERARITY = EItemRarity;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_Market : MonoBehaviour
{
	[SerializeField]
	NGUICheckbox m_MarketButton;
	[SerializeField]
	NGUICheckbox m_MyInfoButton;
	[SerializeField]
	NGUICheckbox m_CurrencyExchangeButton;
	[SerializeField]
	UIButton m_ChargeButton;


	[SerializeField]
	UIPanel m_MarketPage;
	[SerializeField]
	UIPanel m_MyInfoPage;
	[SerializeField]
	UIPanel m_GoldSellPage;
	[SerializeField]
	UIButton m_SearchButton;
	[SerializeField]
	SpriteText m_MoneyGold;
	[SerializeField]
	SpriteText m_MoneyCoin;

	#region search page
	[SerializeField]
	NGUIPopupList m_PartOption;
	[SerializeField]
	NGUIPopupList m_RareOption;
	[SerializeField]
	UITextField m_NameOption;
	[SerializeField]
	UITextField m_LevelDownOption;
	[SerializeField]
	UITextField m_LevelUpOption;
	[SerializeField]
	GUI_CheckBox m_SearchGold;
	[SerializeField]
	GUI_CheckBox m_SearchCoin;
	[SerializeField]
	UITextField m_PriceDownOption;
	[SerializeField]
	UITextField m_PriceUpOption;
	[SerializeField]
	XUIButton m_SortNameButton;
	[SerializeField]
	XUIButton m_SortLevelButton;
	[SerializeField]
	XUIButton m_SortTimeButton;
	[SerializeField]
	XUIButton m_SortSellerButton;
	[SerializeField]
	XUIButton m_SortPriceButton;
	/// <summary>
	/// Fixed row widgets for one result page; FillPage writes into them in list order.
	/// </summary>
	[SerializeField]
	List<GUI_MarketItem> m_Items;
	[SerializeField]
	UIButton m_PrevBtn;
	[SerializeField]
	UIButton m_NextBtn;
	[SerializeField]
	NGUILabel m_PageText;
	#endregion

	#region market buy panel
	[SerializeField]
	UIPanel m_BuyPanel;
	[SerializeField]
	UIButton m_BuyBackButton;
	[SerializeField]
	UITextField m_AuctionValue;
	[SerializeField]
	UIButton m_AuctionButton;
	[SerializeField]
	UIButton m_BuyOutButton;
	#endregion

	#region market sell

	[SerializeField]
	GUI_Inventory m_Inventory;

	/// <summary>
	/// Indexed directly by a listing's slotID in ResetSellSlots and the notify handlers, so slot
	/// IDs from the server must stay below this list's count.
	/// </summary>
	[SerializeField]
	List<GUI_MarketSellItemSlot> m_SellSlot;

	[SerializeField]
	UIPanel m_SellPanel;
	[SerializeField]
	UIButton m_SellPanelBackBtn;

	[SerializeField]
	XUIButton m_CancelButton;
	[SerializeField]
	UIButton m_SellButton;
	[SerializeField]
	NGUILabel m_SellButtonText;

	[SerializeField]
	UITextField m_StartPrice;
	[SerializeField]
	UITextField m_BuyOutPrice;

	[SerializeField]
	GameObject m_SellIcon;

	[SerializeField]
	UIRadioBtn m_SellGoldOption;
	[SerializeField]
	UIRadioBtn m_SellCoinOption;

	[SerializeField]
	UIPicture m_SellGoidTick;

	/// <summary>
	/// Read by position in SellCancelDelegate and SellPopupDelegate: index 0 is 24 hours, 1 is 3
	/// days, 2 is 6 days.
	/// </summary>
	[SerializeField]
	List<UIRadioBtn> m_SellDayOption;
	[SerializeField]
	UIPicture m_SellDaysTick;

	#endregion

	/// <summary>
	/// Set when a result row is clicked and cleared on back, bid or buyout; the bid and buyout
	/// handlers do nothing while it is null.
	/// </summary>
	SMarketItemInfo m_SelectItem = null;
	/// <summary>
	/// One shared request object: SearchDelegate rewrites every filter, and the sort handlers
	/// change only orderBy and isDesc before resending it, so a sort keeps the last search's
	/// filters.
	/// </summary>
	SMarketSearch m_SearchOption = new SMarketSearch();
	List<SMarketItemInfo> m_SearchResult = new List<SMarketItemInfo>();

	/// <summary>
	/// Index into m_SellSlot of the slot whose panel is open; -1 means none, and SellCancelDelegate
	/// returns early on -1.
	/// </summary>
	int m_CurrentSlot = -1;
	int m_SellDayLong = 0;

	/// <summary>
	/// Flipped by every sort click, so clicking the same column twice reverses the order;
	/// SearchDelegate leaves it true.
	/// </summary>
	bool m_IsDesc = false;

	// Use this for initialization
	void Start()
	{
		m_MarketButton.onStateChange += ShowMarket;
		m_MyInfoButton.onStateChange += ShowMyInfo;
		m_CurrencyExchangeButton.onStateChange += ShowGoldSell;
		m_ChargeButton.AddValueChangedDelegate(ChargeDelegate);
		m_CancelButton.AddClickDelegate(CancelDelegate);

		// The first load of the market page waits until the screen's opening transition has ended.
		transform.gameObject.GetComponent<UIPanel>().GetTransition(0).AddTransitionEndDelegate(OnStart);

		foreach (GUI_MarketSellItemSlot marketSlot in m_SellSlot)
		{
			marketSlot.gameObject.GetComponent<UIRadioBtn>().AddValueChangedDelegate(SellSlotClickDelegate);
		}


		foreach (GUI_MarketItem item in m_Items)
		{
			item.gameObject.GetComponent<XUIButton>().AddClickDelegate(ItemSelectDelegate);
		}

		m_BuyBackButton.AddValueChangedDelegate(CancelBuyDelegate);
		m_SellPanelBackBtn.AddValueChangedDelegate(SellPanelBackDelegate);
		m_SellButton.AddValueChangedDelegate(SellCancelDelegate);
		m_SellGoldOption.AddValueChangedDelegate(SellGoldCoinDelegate);
		m_SellCoinOption.AddValueChangedDelegate(SellGoldCoinDelegate);
		foreach (UIRadioBtn radioBtn in m_SellDayOption)
		{
			radioBtn.AddValueChangedDelegate(DaySelectDelegate);
		}

		m_SearchButton.AddValueChangedDelegate(SearchDelegate);
		m_SortLevelButton.AddClickDelegate(SortLevel);
		m_SortNameButton.AddClickDelegate(SortName);
		m_SortPriceButton.AddClickDelegate(SortPrice);
		m_SortSellerButton.AddClickDelegate(SortSeller);
		m_SortTimeButton.AddClickDelegate(SortTime);

		m_NextBtn.AddValueChangedDelegate(NextPage);
		m_PrevBtn.AddValueChangedDelegate(PrevPage);

		m_AuctionButton.AddValueChangedDelegate(AuctionDelegate);
		m_BuyOutButton.AddValueChangedDelegate(BuyOutDelegate);


		// Each numeric field passes its edits through NumberValidator, which keeps only digits up
		// to 999999; SearchDelegate and SellCancelDelegate can then call Parse on a non-empty
		// field.
		m_StartPrice.AddValidationDelegate(NumberValidator);
		m_BuyOutPrice.AddValidationDelegate(NumberValidator);
		m_AuctionValue.AddValidationDelegate(NumberValidator);
		m_LevelDownOption.AddValidationDelegate(NumberValidator);
		m_LevelUpOption.AddValidationDelegate(NumberValidator);
		m_PriceDownOption.AddValidationDelegate(NumberValidator);
		m_PriceUpOption.AddValidationDelegate(NumberValidator);




		// Fills the sell slots from the player's stored market listings before any server events
		// arrive.
		ResetSellSlots();

		MenuObject.Instance.onSellToMarketSucceed += On_SellToMarketSucceed;
		MenuObject.Instance.onSearchMarketItemsResult += On_SearchMarketItemsResult;
		MenuObject.Instance.onCancelMarketSell += On_CancelMarketSell;
		MenuObject.Instance.onMoveToBagResult += On_MoveToBagResult;

		MenuObject.Instance.onItemSelledNotify += On_ItemSelledNotify;
		MenuObject.Instance.onItemTimeoutNotify += On_ItemTimeoutNotify;

		// Called once here so the gold and coin labels show current values before the first update
		// event.
		On_UpdateMoneyInfo();
		MenuObject.Instance.onUpdateMoneyInfo += On_UpdateMoneyInfo;
	}

	void OnDestroy()
	{
		MenuObject.Instance.onSellToMarketSucceed -= On_SellToMarketSucceed;
		MenuObject.Instance.onSearchMarketItemsResult -= On_SearchMarketItemsResult;
		MenuObject.Instance.onCancelMarketSell -= On_CancelMarketSell;
		MenuObject.Instance.onMoveToBagResult -= On_MoveToBagResult;

		MenuObject.Instance.onItemSelledNotify -= On_ItemSelledNotify;
		MenuObject.Instance.onItemTimeoutNotify -= On_ItemTimeoutNotify;

		MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
	}

	void CancelDelegate(GameObject obj)
	{
		PanelManagerCtrl.MoveBack();
	}

	void OnStart(EZTransition trans)
	{
		// If the market tab is already checked, setting it again would not change its state, so
		// the page is opened by a direct call. Otherwise checking the tab leaves the opening to
		// the onStateChange handler wired in Start.
		if (m_MarketButton.isChecked)
		{
			ShowMarket(true);
		}
		else
		{
			m_MarketButton.isChecked = true;
		}
	}

	/// <summary>
	/// Each tab handler acts only on the true state, so untoggling a tab changes nothing; the newly
	/// checked tab dismisses the other two pages itself.
	/// </summary>
	void ShowMarket(bool value)
	{
		if (value)
		{
			m_MyInfoPage.Dismiss();
			m_GoldSellPage.Dismiss();
			m_MarketPage.BringIn();

			foreach (GUI_MarketItem item in m_Items)
			{
				item.MakeEmpty();
			}

			// Resets the part and rarity pickers to their first entries and runs a fresh search.
			// Name, level and price text is kept.
			m_PartOption.selection = m_PartOption.items[0];
			m_RareOption.selection = m_RareOption.items[0];
			SearchDelegate(m_SearchButton);
		}

	}

	void ShowMyInfo(bool value)
	{
		if (value)
		{
			m_MarketPage.Dismiss();
			m_GoldSellPage.Dismiss();
			m_MyInfoPage.BringIn();

			m_Inventory.UpdateItem();
		}
	}

	void ShowGoldSell(bool value)
	{
		if (value)
		{
			m_MarketPage.Dismiss();
			m_MyInfoPage.Dismiss();
			m_GoldSellPage.BringIn();
		}
	}

	public void On_SearchMarketItemsResult(vectorMarketItemInfo itemInfoVec, int curPageIdx)
	{
		// Unity's overloaded bool is false once this component is destroyed; the handler then
		// unsubscribes itself and stops, and the other event handlers below do the same.
		if (!this)
		{
			MenuObject.Instance.onSearchMarketItemsResult -= On_SearchMarketItemsResult;
			return;
		}

		m_SearchResult.Clear();

		foreach (SMarketItemInfo itemInfo in itemInfoVec)
		{
			m_SearchResult.Add(itemInfo);
		}

		// The localized "PAGE" string takes the page number as {0}; the server's index is
		// zero-based, so index 0 shows as page 1.
		m_PageText.text = string.Format(
			Localization.instance.Get("PAGE"), 
			curPageIdx + 1);
		FillPage();
	}

	/// <summary>
	/// Paging is done on the server: these send only a forward or back flag, and the new page
	/// arrives through On_SearchMarketItemsResult.
	/// </summary>
	void NextPage(IUIObject obj)
	{
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketPage(true));
	}

	void PrevPage(IUIObject obj)
	{
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketPage(false));
	}

	/// <summary>
	/// idx moves forward only when a row is filled, so with 3 results and 8 rows, rows 0 to 2 show
	/// items and rows 3 to 7 are emptied.
	/// </summary>
	void FillPage()
	{
		int idx = 0;
		foreach (GUI_MarketItem item in m_Items)
		{
			if (idx >= m_SearchResult.Count)
			{
				item.MakeEmpty();
				continue;
			}

			item.Set(m_SearchResult[idx]);
			idx++;
		}
	}

	/// <summary>
	/// Sorting by name sends EMAKETST_UNKNOWN as the order key. Every sort button toggles m_IsDesc
	/// rather than resetting it, so after a search (m_IsDesc true) the first click on any column
	/// sends ascending.
	/// </summary>
	void SortName(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_UNKNOWN);
		m_IsDesc = !m_IsDesc;
		m_SearchOption.isDesc = m_IsDesc;
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void SortLevel(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_LEVEL);
		m_IsDesc = !m_IsDesc;
		m_SearchOption.isDesc = m_IsDesc;
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void SortTime(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_ENDTIME);
		m_IsDesc = !m_IsDesc;
		m_SearchOption.isDesc = m_IsDesc;
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void SortSeller(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_SELLERNAME);
		m_IsDesc = !m_IsDesc;
		m_SearchOption.isDesc = m_IsDesc;
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void SortPrice(GameObject obj)
	{
		obj.GetComponent<NGUICheckbox>().isChecked = true;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_PRICE);
		m_IsDesc = !m_IsDesc;
		m_SearchOption.isDesc = m_IsDesc;
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void SearchDelegate(IUIObject obj)
	{
		m_SearchOption.itemName = m_NameOption.Text;

		// Maps the picker's localized key to an ItemType code. "MarketSearch_Mask" maps to AVATAR,
		// and any unlisted key gives -1.
		switch (m_PartOption.selection)
		{
			case "MarketSearch_Weapon":
				m_SearchOption.itemPart = (short)ItemType.WEAPON;
				break;
			case "MarketSearch_Ring":
				m_SearchOption.itemPart = (short)ItemType.RING;
				break;
			case "MarketSearch_Necklace":
				m_SearchOption.itemPart = (short)ItemType.NECKLACE;
				break;
			case "MarketSearch_Belt":
				m_SearchOption.itemPart = (short)ItemType.BELT;
				break;
			case "MarketSearch_Material":
				m_SearchOption.itemPart = (short)ItemType.MATERIAL;
				break;
			case "MarketSearch_Wing":
				m_SearchOption.itemPart = (short)ItemType.WING;
				break;
            case "MarketSearch_Mask":
                m_SearchOption.itemPart = (short)ItemType.AVATAR;
                break;
			default:
				m_SearchOption.itemPart = -1;
				break;
		}

		// Rarity keys do not follow the enum order: "Enhance" maps to ERARITY_4, while "Precious",
		// "Set" and "Epic" map to 1, 2 and 3.
		switch (m_RareOption.selection)
		{
			case "MarketSearch_Normal":
				m_SearchOption.itemRarity = ERARITY.ERARITY_0;
				break;
			case "MarketSearch_Enhance":
				m_SearchOption.itemRarity = ERARITY.ERARITY_4;
				break;
			case "MarketSearch_Precious":
				m_SearchOption.itemRarity = ERARITY.ERARITY_1;
				break;
			case "MarketSearch_Set":
				m_SearchOption.itemRarity = ERARITY.ERARITY_2;
				break;
			case "MarketSearch_Epic":
				m_SearchOption.itemRarity = ERARITY.ERARITY_3;
				break;
			default:
				m_SearchOption.itemRarity = -1;
				break;
		}

		// Empty or unparsable level text falls back to a range of 0 to 10.
		if (!Int32.TryParse(m_LevelDownOption.Text, out m_SearchOption.minLevel))
		{
			m_SearchOption.minLevel =  0;
		}

		if (!Int32.TryParse(m_LevelUpOption.Text, out m_SearchOption.maxLevel))
		{
			m_SearchOption.maxLevel = 10;
		}

		// An empty price field becomes 0. For the upper bound, 0 is then widened to
		// Int32.MaxValue, so leaving it blank, or typing 0, sends no upper price cap.
		if (m_PriceDownOption.Text != string.Empty)
		{
			m_SearchOption.minPrice = Int32.Parse(m_PriceDownOption.Text);
		}
		else
		{
			m_SearchOption.minPrice = 0;
		}

		if (m_PriceUpOption.Text != string.Empty)
		{
			m_SearchOption.maxPrice = Int32.Parse(m_PriceUpOption.Text);
		}
		else
		{
			m_SearchOption.maxPrice = 0;
		}

		if (m_SearchOption.maxPrice == 0 )
		{
			m_SearchOption.maxPrice = Int32.MaxValue;
		}

		//Final
		m_SortNameButton.GetComponent<NGUICheckbox>().isChecked = true;
		m_SortNameButton.GetComponent<NGUICheckbox>().isChecked = false;
		m_SearchOption.orderBy = new EMarketSortType(EMarketSortType.EMAKETST_KEY);
		m_IsDesc = false;

		m_SearchOption.moneyType = new EMoneyType();

		// Exactly one box ticked selects that currency; both ticked or neither ticked sends the
		// combined GOLD | COIN flags.
		if (m_SearchGold.Value && !m_SearchCoin.Value)
		{
			m_SearchOption.moneyType.Set(EMoneyType.EMAMT_GOLD);
		}
		else if (!m_SearchGold.Value && m_SearchCoin.Value)
		{
			m_SearchOption.moneyType.Set(EMoneyType.EMAMT_COIN);
		}
		else
		{
			m_SearchOption.moneyType.Set(EMoneyType.EMAMT_GOLD | EMoneyType.EMAMT_COIN);
		}

		// A new search always requests EMAKETST_KEY in descending order, whatever sort was active
		// before.
		m_IsDesc = true;
		m_SearchOption.isDesc = m_IsDesc;

		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.SearchMarketItems(m_SearchOption));
	}

	void ItemSelectDelegate(GameObject obj)
	{
		// The seller and existing-bidder checks show an error popup and leave the buy panel
		// closed. m_SelectItem still holds the row, which is harmless because the panel's buttons
		// are not reachable.
		m_SelectItem = obj.gameObject.GetComponent<GUI_MarketItem>().Item;
		if (m_SelectItem.sellerID == PlayerInfomation.Instance.CharacterID)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_BuySelfItem"));
			return;
		}
		if (m_SelectItem.buyerID == PlayerInfomation.Instance.CharacterID)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_AlreadyBid"));
			return;
		}
		// Proposes the lowest valid bid: the listing's minPrice if nobody has bid, else one above
		// the current bid, so a current bid of 500 pre-fills 501.
		m_AuctionValue.Text = m_SelectItem.buyerPrice == 0 ? m_SelectItem.minPrice.ToString() : (m_SelectItem.buyerPrice + 1).ToString();


		m_BuyPanel.BringIn();
	}

	void CancelBuyDelegate(IUIObject obj)
	{
		m_SelectItem = null;
		m_BuyPanel.Dismiss();
	}

	void AuctionDelegate(IUIObject obj)
	{
		SMarketItemInfo item = m_SelectItem;

		if (item != null)
		{
			// A blank bid field sends nothing, because the validator does not fill in a value.
			int bid;
			if (!Int32.TryParse(m_AuctionValue.Text, out bid))
			{
				return;
			}
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.BuyMarketItem(item.sellerID,
					item.slotID,
					bid));

			m_SelectItem = null;

			m_BuyPanel.Dismiss();
		}
	}

	void BuyOutDelegate(IUIObject obj)
	{
		SMarketItemInfo item = m_SelectItem;

		if (item != null)
		{
			// A buyout is a bid at the listing's maxPrice through the same BuyMarketItem request.
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.BuyMarketItem(item.sellerID,
					item.slotID,
					item.maxPrice));

			m_SelectItem = null;

			m_BuyPanel.Dismiss();
		}
	}

	/// <summary>
	/// Clears every slot widget first, so slots with no stored listing end up empty. Each stored
	/// listing is then placed at the index equal to its slotID.
	/// </summary>
	public void ResetSellSlots()
	{
		foreach (GUI_MarketSellItemSlot slot in m_SellSlot)
		{
			slot.Reset();
		}

		for (int i = 0; i < PlayerInfomation.Instance.MarketItemBag.Count; ++i)
		{
			SMarketItemInfo MarketItem = PlayerInfomation.Instance.MarketItemBag[i];
			m_SellSlot[MarketItem.slotID].SetItem(MarketItem);
		}
	}

	public void On_SellToMarketSucceed(short srcBagID, uint srcSlot, SMarketItemInfo marketItemInfo)
	{
		if (!this)
		{
			MenuObject.Instance.onSellToMarketSucceed -= On_SellToMarketSucceed;
			return;
		}

		// The server reply carries the new listing, which goes into the slot matching its slotID;
		// the sell panel closes.
		m_SellSlot[marketItemInfo.slotID].SetItem(marketItemInfo);
		m_SellPanel.Dismiss();
	}

	public void On_CancelMarketSell(int slotID)
	{
		if (!this)
		{
			MenuObject.Instance.onCancelMarketSell -= On_CancelMarketSell;
			return;
		}

		// Marks the slot's listing as cancelled in place, redraws it, and at once asks the server
		// to move the item back. The slot is cleared later, when On_MoveToBagResult arrives.
		SMarketItemInfo marketItemInfo = m_SellSlot[slotID].MarketItemInfo;
		marketItemInfo.state.Set(EMarketState.EMAS_CANCEL);
		m_SellSlot[slotID].SetItem(marketItemInfo);
		m_SellPanel.Dismiss();
		CS_Main.Instance.g_commModule.SendMessage(
			ProtocolGame_SendRequest.MoveToBag((byte)slotID));
	}

	public void On_MoveToBagResult(int slotID)
	{
		if (!this)
		{
			MenuObject.Instance.onMoveToBagResult -= On_MoveToBagResult;
			return;
		}

		// Empties the slot. If that slot's panel was the open one, m_CurrentSlot returns to -1 so
		// SellCancelDelegate cannot act on it.
		m_SellSlot[slotID].Reset();

		if (slotID == m_CurrentSlot)
		{
			m_CurrentSlot = -1;
		}

		m_SellPanel.Dismiss();
	}

	public void On_UpdateMoneyInfo()
	{
		if (!this)
		{
			MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
			return;
		}

		m_MoneyGold.Text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.gold);
		m_MoneyCoin.Text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.coin);
	}

	/// <summary>
	/// A sold item frees its slot right away; the price and buyer arguments are not used here.
	/// </summary>
	public void On_ItemSelledNotify(int slotID, int price, int buyerID, string buyerName)
	{
		if (!this)
		{
			MenuObject.Instance.onItemSelledNotify -= On_ItemSelledNotify;
			return;
		}

		m_SellSlot[slotID].Reset();
	}

	public void On_ItemTimeoutNotify(int slotID)
	{
		if (!this)
		{
			MenuObject.Instance.onItemTimeoutNotify -= On_ItemTimeoutNotify;
			return;
		}

		// An expired listing stays in its slot with state EMAS_TIMEOUT. Clicking it then offers
		// "Market_Restore", which sends MoveToBag.
		SMarketItemInfo marketItemInfo = m_SellSlot[slotID].MarketItemInfo;
		marketItemInfo.state.Set(EMarketState.EMAS_TIMEOUT);
		m_SellSlot[slotID].SetItem(marketItemInfo);
	}

	/// <summary>
	/// Handles only the radio button turning on. It records the slot, loads its icon if the item ID
	/// is known to ItemManager, and sets up the sell panel by slot state. An empty slot gets
	/// editable prices and the "Market_Sell" label. A listed slot gets its prices and currency
	/// shown read-only, with the day options hidden by scaling their parent to zero, and the label
	/// "Market_Cancel" while selling or "Market_Restore" otherwise.
	/// </summary>
	void SellSlotClickDelegate(IUIObject obj)
	{
		UIRadioBtn radioBtn = obj as UIRadioBtn;

		if (radioBtn.Value)
		{
			GUI_MarketSellItemSlot slot = radioBtn.GetComponent<GUI_MarketSellItemSlot>();
			m_CurrentSlot = slot.Slot;
			ItemData itemData;

			if (ItemManager.Instance.Items.TryGetValue(slot.ItemInfo.ID, out itemData))
			{
				MenuObject.Instance.LoadIcon(slot.ItemInfo, itemData, m_SellIcon);
			}

			m_SellGoldOption.controlIsEnabled = true;
			m_SellCoinOption.controlIsEnabled = true;

			m_SellDayOption[0].transform.parent.transform.localScale = Vector3.one;

			if (slot.MarketItemInfo == null)
			{
				m_StartPrice.controlIsEnabled = true;
				m_BuyOutPrice.controlIsEnabled = true;

				m_SellButtonText.text = Localization.instance.Get("Market_Sell");
			}
			else
			{
				m_StartPrice.Text = slot.MarketItemInfo.minPrice.ToString();
				m_BuyOutPrice.Text = slot.MarketItemInfo.maxPrice.ToString();

				if (slot.MarketItemInfo.moneyType.Get() == EMoneyType.EMAMT_COIN)
				{
					m_SellCoinOption.Value = true;
				}
				else
				{
					m_SellGoldOption.Value = true;
				}

				if (slot.MarketItemInfo.state.Get() == EMarketState.EMAS_SELLING)
				{
					m_StartPrice.controlIsEnabled = false;
					m_BuyOutPrice.controlIsEnabled = false;
					m_SellButtonText.text = Localization.instance.Get("Market_Cancel");
				}
				else
				{
					m_StartPrice.controlIsEnabled = false;
					m_BuyOutPrice.controlIsEnabled = false;
					m_SellButtonText.text = Localization.instance.Get("Market_Restore");
				}

				m_SellGoldOption.controlIsEnabled = false;
				m_SellCoinOption.controlIsEnabled = false;


				m_SellDayOption[0].transform.parent.transform.localScale = Vector3.zero;
			}

			m_SellPanel.BringIn();

			// Unsets the radio button after opening the panel, so the same slot can be clicked
			// again and trigger this handler once more.
			radioBtn.Value = false;

		}
	}

	void SellCancelDelegate(IUIObject obj)
	{
		if (m_CurrentSlot == -1)
		{
			return;
		}

		// One button serves three states: an empty slot lists the item, a selling listing is
		// cancelled, and any other listing state is moved back to the bag.
		if (m_SellSlot[m_CurrentSlot].MarketItemInfo == null)
		{
			LogManager.Log_Debug("sell to market");
			EMarketTime dayLong = new EMarketTime();

			int moneyp = 0;
			// moneyp is the fee shown in the confirmation popup for coin sales: 1000, 2000 or 3000
			// for 24 hours, 3 days or 6 days. If no day option is on, dayLong is left at its
			// default and the sale still goes ahead.
			if (m_SellDayOption[0].Value)
			{
				dayLong.Set(EMarketTime.EMATT_24H);
				moneyp = 1000;
			}
			else if (m_SellDayOption[1].Value)
			{
				LogManager.Log_Error("3day " );

				dayLong.Set(EMarketTime.EMATT_3D);
				moneyp = 2000;
			}
			else if (m_SellDayOption[2].Value)
			{
				dayLong.Set(EMarketTime.EMATT_6D);
				moneyp = 3000;
			}
			else
			{
				LogManager.Log_Error("sell err " );
			}

			// NumberValidator keeps the fields to digits only, so uint.Parse is reached only with
			// non-empty digit text.
			if (m_StartPrice.Text == string.Empty || m_BuyOutPrice.Text == string.Empty)
			{
				return;
			}

			if (m_SellGoldOption.Value)
			{
				CS_Main.Instance.g_commModule.SendMessage(
					ProtocolGame_SendRequest.SellToMarket((short)EPACKAGETYPE.EPACKAGETYPE_KNAPSACK,
										(uint)m_SellSlot[m_CurrentSlot].ItemInfo.slot,
										(byte)m_CurrentSlot,
										new EMoneyType(EMoneyType.EMAMT_GOLD),
										uint.Parse(m_StartPrice.Text),
										uint.Parse(m_BuyOutPrice.Text),
										dayLong));
			}
			else
			{
                // Coin sales go straight to the server only when VIP level is above 0. Otherwise a
                // popup shows the fee from moneyp, and SellPopupDelegate sends the sale if the
                // player agrees.
                if (PlayerInfomation.Instance.VipData.viplevel > 0)
                {
				    CS_Main.Instance.g_commModule.SendMessage(
					    ProtocolGame_SendRequest.SellToMarket((short)EPACKAGETYPE.EPACKAGETYPE_KNAPSACK,
						    (uint)m_SellSlot[m_CurrentSlot].ItemInfo.slot,
						    (byte)m_CurrentSlot,
						    new EMoneyType(EMoneyType.EMAMT_COIN),
						    uint.Parse(m_StartPrice.Text),
						    uint.Parse(m_BuyOutPrice.Text),
						    dayLong));
                }
                else
                {
                    GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, string.Format(Localization.instance.Get("Confirm_MarketSell"), moneyp), SellPopupDelegate);
                }
			}
		}
		else if (m_SellSlot[m_CurrentSlot].MarketItemInfo.state.Get() == EMarketState.EMAS_SELLING)
		{
			LogManager.Log_Debug("cancel selling");
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.CancelMarketSell((byte)m_CurrentSlot));
		}
		else
		{
			LogManager.Log_Debug("move to bag");
			CS_Main.Instance.g_commModule.SendMessage(
				ProtocolGame_SendRequest.MoveToBag((byte)m_CurrentSlot));
		}
	}

	/// <summary>
	/// Closing the panel on an empty slot resets that slot widget; listed slots keep their display.
	/// </summary>
	void SellPanelBackDelegate(IUIObject obj)
	{
		m_SellPanel.Dismiss();
		if (m_SellSlot[m_CurrentSlot].MarketItemInfo == null)
		{
			m_SellSlot[m_CurrentSlot].Reset();
		}
	}

	/// <summary>
	/// Strips every non-digit, then drops trailing digits while the text fails to parse or exceeds
	/// 999999. For example, "12a34567" becomes "1234567", which is over the limit, and is trimmed
	/// to "123456". Empty text is returned unchanged.
	/// </summary>
	string NumberValidator(UITextField field, string text)
	{
		text = Regex.Replace(text, "[^0-9]", string.Empty);

		if (text != string.Empty)
		{
			int num;

			while (!int.TryParse(text, out num) || num > 999999)
			{
				text = text.Substring(0, text.Length - 1);
			}
		}

		return text;
	}

	void ChargeDelegate(IUIObject obj)
	{
		MenuObject.Instance.Charge();
	}

	void SellGoldCoinDelegate(IUIObject obj)
	{
		// Moves the tick picture onto the chosen option, 0.1 units nearer the camera on z so it
		// draws in front.
		m_SellGoidTick.transform.position = obj.transform.position + new Vector3(0f, 0f, -0.1f);
	}

	void DaySelectDelegate(IUIObject obj)
	{
		m_SellDaysTick.transform.position = obj.transform.position + new Vector3(0f, 0f, -0.1f);
		// The day length is read from the option's IdLink Id.
		m_SellDayLong = obj.gameObject.GetComponent<IdLink>().Id;
	}

	/// <summary>
	/// Runs after the coin-sale confirmation, possibly after this component is gone, hence the
	/// destroyed check. It re-reads the day option, the price fields and m_CurrentSlot at this
	/// moment, so it sends whatever the panel holds when the player answers.
	/// </summary>
	void SellPopupDelegate(PopupEndResult res)
	{
		if (!this)
		{
			return;
		}

		if (res == PopupEndResult.PER_YES && m_StartPrice.Text != string.Empty && m_BuyOutPrice.Text != string.Empty)
		{
			EMarketTime dayLong = new EMarketTime();
			if (m_SellDayOption[0].Value)
			{
				dayLong.Set(EMarketTime.EMATT_24H);
			}
			else if (m_SellDayOption[1].Value)
			{
				LogManager.Log_Error("3day ");

				dayLong.Set(EMarketTime.EMATT_3D);
			}
			else if (m_SellDayOption[2].Value)
			{
				dayLong.Set(EMarketTime.EMATT_6D);
			}
			else
			{
				LogManager.Log_Error("sell err ");
			}

			if (m_SellGoldOption.Value)
			{
				CS_Main.Instance.g_commModule.SendMessage(
					ProtocolGame_SendRequest.SellToMarket((short)EPACKAGETYPE.EPACKAGETYPE_KNAPSACK,
										(uint)m_SellSlot[m_CurrentSlot].ItemInfo.slot,
										(byte)m_CurrentSlot,
										new EMoneyType(EMoneyType.EMAMT_GOLD),
										uint.Parse(m_StartPrice.Text),
										uint.Parse(m_BuyOutPrice.Text),
										dayLong));
			}
			else
			{
				CS_Main.Instance.g_commModule.SendMessage(
					ProtocolGame_SendRequest.SellToMarket((short)EPACKAGETYPE.EPACKAGETYPE_KNAPSACK,
										(uint)m_SellSlot[m_CurrentSlot].ItemInfo.slot,
										(byte)m_CurrentSlot,
										new EMoneyType(EMoneyType.EMAMT_COIN),
										uint.Parse(m_StartPrice.Text),
										uint.Parse(m_BuyOutPrice.Text),
										dayLong));
			}
		}
	}
}
