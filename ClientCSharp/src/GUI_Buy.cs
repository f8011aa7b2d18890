/*
 * Runs the purchase dialog "Buy_Dlg". A caller fills it through Set, Show or ShowBagUpgrade, and
 * the user then picks a count, a rental length and a level. The price labels are recomputed on
 * every change, and the buy button sends a buy, gift, guild, rent or bag-extension request and
 * shows a wait popup. Server replies come in through MenuObject events, which Start subscribes and
 * OnDestroy removes; each reply closes this dialog and opens BuySuccess_Dlg or BuyFailure_Dlg.
 * m_ShopItem, m_GiftFlag and m_BagFlag hold the mode set by the last Set or ShowBagUpgrade, and
 * that mode steers both the pricing and the request that is sent.
 */
using UnityEngine;

public class GUI_Buy : MonoBehaviour {
	
	/// <summary>
	/// Friend picker shown by ShowGiftPanel; its confirm and cancel buttons are
	/// m_SelectFriendButton and m_CancelSelectButton.
	/// </summary>
	[SerializeField] UIPanel m_GiftPanel;
	[SerializeField]GUI_Friends m_GiftFriends;
	
	[SerializeField] UIButton m_SelectFriendButton;
	[SerializeField] UIButton m_CancelSelectButton;
	
	[SerializeField] NGUILabel m_NameText;
	[SerializeField] NGUILabel m_DescText;
	[SerializeField] NGUILabel m_CostText;
	[SerializeField] GUI_NumberField m_NumberText;
	[SerializeField] GUI_NumberField m_LevelText;
	
	[SerializeField] GUI_CheckBox m_Day1Box;
	[SerializeField] GUI_CheckBox m_Day7Box;
	[SerializeField] GUI_CheckBox m_Day15Box;
	[SerializeField] NGUILabel m_TotalCost;
	
	[SerializeField] UIButton m_Icon;
	[SerializeField] GUI_StoreItem m_BuyItem;
	[SerializeField] UIButton m_BuyButton;
	[SerializeField] UIButton m_CloseButton;
	
	[SerializeField] NGUISprite m_CostIcon;
	[SerializeField] NGUISprite m_TotalIcon;
	
	[SerializeField] Transform m_LevelOption;
	[SerializeField] Transform m_DaysOption;
	[SerializeField] Transform m_NumberOption;
	
    ShopItem m_ShopItem;
	/// <summary>
	/// -1 means no friend is chosen. ShowGiftPanel resets it, GiftFriendSelectDelegate sets it, and
	/// GiftSelectEndDelegate checks it before going on to the purchase.
	/// </summary>
	int m_GiftCharId = -1;
   
    bool m_GiftFlag = false;
    /// <summary>
    /// True only between ShowBagUpgrade and the next Set. While it is true, pricing uses a fixed
    /// cost and buying sends ExtendBag instead of an item request.
    /// </summary>
    bool m_BagFlag = false;
 
	UIPanel m_Panel = null;
	
	/// <summary>
	/// Follows the panel transitions set up in Awake, and On_NotifyItemUpdate clears it, so item
	/// updates only open the success dialog while this dialog counts as shown.
	/// </summary>
	public bool IsActive
	{
		get; private set;
	}
	
	public ShopItem ItemInfo
	{
		get{return m_ShopItem;}
	}
	
	public bool IsBag
	{
	    get {return m_BagFlag;}
	}
	
	void Awake()
	{
		UIPanel panel = GetComponent<UIPanel>();
		// Transitions 0 and 1 are treated as showing the panel and 2 and 3 as hiding it, once each
		// transition finishes.
		panel.GetTransition(0).AddTransitionEndDelegate(StartDelegate);
		panel.GetTransition(1).AddTransitionEndDelegate(StartDelegate);
		panel.GetTransition(2).AddTransitionEndDelegate(EndDelegate);
		panel.GetTransition(3).AddTransitionEndDelegate(EndDelegate);
		m_Panel = panel;
		m_NumberText.AddValueChangeDelegate(CalculatePriceDelegate);
		m_LevelText.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day1Box.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day7Box.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day15Box.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day1Box.AddValueChangeDelegate(Day1Delegate);
		m_Day7Box.AddValueChangeDelegate(Day7Delegate);
		m_Day15Box.AddValueChangeDelegate(Day15Delegate);
	}
	
	void Start() 
	{
		m_CloseButton.AddValueChangedDelegate(CloseDelegate);
		m_BuyButton.AddValueChangedDelegate(BuyDelegate);
		m_NumberText.AddValueChangeDelegate(CalculatePriceDelegate);
		m_LevelText.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day1Box.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day7Box.AddValueChangeDelegate(CalculatePriceDelegate);
		m_Day15Box.AddValueChangeDelegate(CalculatePriceDelegate);
		
		m_Day1Box.AddValueChangeDelegate(Day1Delegate);
		m_Day7Box.AddValueChangeDelegate(Day7Delegate);
		m_Day15Box.AddValueChangeDelegate(Day15Delegate);
		
		// The 1-day box starts out unclickable, which is the state Day1Delegate leaves when 1-day
		// is the selected length.
		m_Day1Box.ControlIsEnable = false;

		MenuObject.Instance.onBuyItemFailed += On_BuyItemFailed;
		MenuObject.Instance.onNotifyItemUpdate += On_NotifyItemUpdate;
		MenuObject.Instance.onGiftItemResult += On_GiftItemResult;
		
		MenuObject.Instance.onExtendBagResult += On_ExtendBag;

		m_GiftFriends.AddClickDelegate(GiftFriendSelectDelegate);
		m_SelectFriendButton.AddValueChangedDelegate(GiftSelectEndDelegate);
		m_CancelSelectButton.AddValueChangedDelegate(GiftSelectCancelDelegate);
		
		IsActive = true;
	}
	
	void OnDestroy()
	{
		MenuObject.Instance.onBuyItemFailed -= On_BuyItemFailed;
		MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
		MenuObject.Instance.onGiftItemResult -= On_GiftItemResult;
		MenuObject.Instance.onExtendBagResult -= On_ExtendBag;
	}
	
    public void Show(int itemID)
    {
        ShopItemData itemData = ItemManager.Instance.ShopItems[itemID];
        // Always opens as an ordinary purchase, never as a gift.
        Set(new ShopItem(itemData), false);
        PanelManagerCtrl.ShowDialog("Buy_Dlg");
    }

	public void Set(ShopItem data, bool isGift)
	{
	    m_BagFlag = false;
		m_GiftFlag = isGift;
		m_ShopItem = data;

		// m_BuyItem gets its own newly built ShopItem, because rent pricing later rewrites its Id,
		// SpecialCount and IsSet and m_ShopItem must keep the shop's values.
		if (data.ItemType == ShopItem.ShopItemType.Avatar)
		{
			m_BuyItem.ShopItem = new ShopItem(data.ShopItemData);
		}
		else if (data.ItemType == ShopItem.ShopItemType.Rent)
		{
			m_BuyItem.ShopItem = new ShopItem(data.ShopItemRentData);
			m_BuyItem.ShopItem.Customized = true;
		}
		else if (data.ItemType == ShopItem.ShopItemType.Guild)
		{
			m_BuyItem.ShopItem = new ShopItem(data.ShopGuildItemData);
		}

		ItemData item;
		ItemType itemType = ItemType.ANY;
		if (ItemManager.Instance.Items.TryGetValue(data.Id, out item)) 
		{
			itemType = (ItemType)item.Type;
			if( itemType == ItemType.WEAPON && data.ItemType == ShopItem.ShopItemType.Rent){
				StartCoroutine(
					IconManager.LoadIcon(item.BundleName, m_Icon.gameObject)
	   				);	
			}else{
				StartCoroutine(
					IconManager.LoadIcon(item.BundleName, m_Icon.gameObject)
					);	
			}

		}

		// Options are hidden by moving them 1500 units down, not by deactivating them; by default
		// only the count option is visible.
		m_DaysOption.localPosition = Vector3.down * 1500f;
		m_LevelOption.localPosition = Vector3.down * 1500f;
		m_NumberOption.localPosition = Vector3.zero;
	
		// Rentals show the day option and, except for boosters, the level option, and they hide
		// the count, so the count stays at the 1 set below.
		if (data.ItemType == ShopItem.ShopItemType.Rent)
		{
			
			m_DaysOption.localPosition = Vector3.zero;
			m_NumberOption.localPosition = Vector3.down * 1500f;
			if( itemType != ItemType.BOOSTER ){
				m_LevelOption.localPosition = Vector3.zero;
			}
		}
		
		
		// Gifts also hide the count, so a gift is always one unit.
		if(m_GiftFlag)
		{
            m_NumberOption.localPosition = Vector3.down * 1500f;
		}


		m_NameText.text = data.Name;
		m_DescText.text = item.Introduction;
		// The count is reset before recalculating, so the total starts out equal to the unit cost.
		m_NumberText.Value = 1;

		CalculatePriceDelegate();
	}
	
	public void ShowGiftPanel()
	{
		m_GiftCharId = -1;
		m_GiftFriends.Reset();
		m_GiftPanel.BringIn();
	}

    public void ShowBagUpgrade()
    {
        m_BagFlag = true;
        m_DaysOption.localPosition = Vector3.down * 1500f;
        m_LevelOption.localPosition = Vector3.down * 1500f;
        m_NumberOption.localPosition = Vector3.zero;

        m_NameText.text = Localization.instance.Get("Home_BagUpgrade");
        m_DescText.text = string.Empty;
        m_BuyItem.ShopItem = null;
        m_ShopItem = null;
        StartCoroutine(IconManager.LoadIcon("BagIcon", m_Icon.gameObject));

        m_NumberText.Value = 1;

        PanelManagerCtrl.ShowDialog("Buy_Dlg");    
    }
	
	/// <summary>
	/// Rebuilds the unit cost, the currency icons and the total from the current mode and controls.
	/// It runs after each count, level or day change and at the end of Set.
	/// </summary>
	void CalculatePriceDelegate()
	{
        // Unity's bool check fails once the component has been destroyed, while the controls
        // holding this delegate may still fire.
        if (!this)
            return;

		if (m_BagFlag)
		{
            // Bag extension has a fixed unit cost of 3000 S-coin, so a count of 3 gives a total of
            // 9000.
            m_CostText.text = "3000";
            if (m_CostIcon != null)
            {
                m_CostIcon.spriteName = "S-coin";
                m_CostIcon.MakePixelPerfect();
            }

            if (m_TotalIcon != null)
            {
                m_TotalIcon.spriteName = "S-coin";
                m_TotalIcon.MakePixelPerfect();
            }

            m_TotalCost.text = (int.Parse(m_CostText.text) * m_NumberText.Value).ToString();

			return;
		}


		if (m_ShopItem == null) return;
		if (m_ShopItem.ItemType == ShopItem.ShopItemType.Rent)
		{
			// Rental unit cost is (base + set cost) times the multiplier of the chosen day box;
			// with base 100, set cost 20 and a multiplier of 5 this gives 600.
			ShopItemRentData shopRentItem = ItemManager.Instance.ShopRentItems[m_ShopItem.Id];
			int basecost = shopRentItem.BaseCost;
            m_BuyItem.ShopItem.SpecialCount = 0;
			
			basecost += shopRentItem.SetCost;
			m_BuyItem.ShopItem.IsSet = true;
			

			
			if (m_Day15Box.Value) basecost *= shopRentItem.fifteendaysTime;
			else if (m_Day7Box.Value) basecost *= shopRentItem.sevendaysTime;
			else if (m_Day1Box.Value) basecost *= shopRentItem.onedaysTime;
			if(ItemManager.Instance.Items[m_ShopItem.Id].Type == 7 || GUI_Login.ClientType == 1){
			}else{
				// The level scales the cost by 1 + (level - 2) * 0.5. Level 4 doubles 600 to 1200,
				// level 2 leaves it at 600 and level 1 halves it to 300.
				basecost = (int)((float)basecost * (1 + (m_LevelText.Value - 2) * 0.5f));
				// The item id sent with the rental takes its last two digits from the level: rent
				// ItemId 12345 at level 4 becomes 12304.
				m_BuyItem.ShopItem.Id = m_BuyItem.ShopItem.ShopItemRentData.ItemId/100 *100 + m_LevelText.Value; 
			}
			m_CostText.text = basecost.ToString();

            if (m_CostIcon != null)
            {
                if (m_ShopItem.CurrencyType == 1)
                {
                    m_CostIcon.spriteName = "S-coin";
                    m_CostIcon.MakePixelPerfect();
                }
                else
                {
                    m_CostIcon.spriteName = "G-coin";
                    m_CostIcon.MakePixelPerfect();
                }
            }
		}
		else if (m_ShopItem.ItemType == ShopItem.ShopItemType.Guild)
		{
            m_CostText.text = m_ShopItem.Spirit.ToString();
            m_CostIcon.spriteName = "Spirit";
            m_CostIcon.MakePixelPerfect();
		}
        else if (m_ShopItem.CurrencyType == 1)
        {
            m_CostText.text = m_ShopItem.Coin.ToString();
            m_CostIcon.spriteName = "S-coin";
            m_CostIcon.MakePixelPerfect();
        }
        else
        {
            m_CostText.text = m_ShopItem.Gold.ToString();
            m_CostIcon.spriteName = "G-coin";
            m_CostIcon.MakePixelPerfect();
        }
		
        // The total uses the same currency icon as the unit cost.
        m_TotalIcon.spriteName = m_CostIcon.spriteName;
        m_TotalIcon.MakePixelPerfect();
		
		// The total is parsed back from the cost label, so that label must hold a plain integer.
		m_TotalCost.text = (int.Parse(m_CostText.text) * m_NumberText.Value).ToString();
	}
	
	/// <summary>
	/// The three day delegates act like radio buttons. Checking one unchecks the other two and
	/// makes the checked box unclickable, so it cannot be cleared by clicking it again.
	/// </summary>
	void Day1Delegate()
	{
		if(m_Day1Box.Value)
		{
			if(m_Day7Box.Value)m_Day7Box.Value = false;
			if(m_Day15Box.Value) m_Day15Box.Value = false;
			
			m_Day1Box.ControlIsEnable = false;
			m_Day7Box.ControlIsEnable = true;
			m_Day15Box.ControlIsEnable = true;
		}
		
	}
	
	void Day7Delegate()
	{
		if(m_Day7Box.Value)
		{
			if(m_Day1Box.Value)m_Day1Box.Value = false;
			if(m_Day15Box.Value) m_Day15Box.Value = false;
			
			m_Day1Box.ControlIsEnable = true;
			m_Day7Box.ControlIsEnable = false;
			m_Day15Box.ControlIsEnable = true;
		}
	}
	
	void Day15Delegate()
	{
		if(m_Day15Box.Value)
		{
			if(m_Day7Box.Value)m_Day7Box.Value = false;
			if(m_Day1Box.Value) m_Day1Box.Value = false;
			
			m_Day1Box.ControlIsEnable = true;
			m_Day7Box.ControlIsEnable = true;
			m_Day15Box.ControlIsEnable = false;
		}
	}
	
	void CloseDelegate(IUIObject obj)
	{
		PanelManagerCtrl.DestroyDialog("Buy_Dlg");
	}
	
	/// <summary>
	/// Sends the request matching the current mode. Rentals whose level needs a higher player level
	/// wait for a confirmation popup first.
	/// </summary>
	void BuyDelegate(IUIObject obj)
	{
        // Cleared first, so a bag extension, which returns early, leaves it at -1; GUI_BuySuccess
        // then removes its post buttons.
        PlayerInfomation.Instance.buyItemID = -1;
		UIButton btn = obj as UIButton;
		if (btn != null)
		{
            if (m_BagFlag)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ExtendBag(2, (uint)m_NumberText.Value));
                GUI_PopUpManager.Instance.ShowWaitPopup();
                return;
            }
			if(m_ShopItem.ItemType == ShopItem.ShopItemType.Avatar)
			{
				SBuyitemInfo itemInfo = new SBuyitemInfo();
				itemInfo.count = (uint)m_NumberText.Value;
				itemInfo.currencyType = (sbyte)m_ShopItem.CurrencyType;
				itemInfo.itemID = m_ShopItem.Id;
				
				if(m_GiftFlag == true)
				{
					// Gifts go to m_GiftCharId, which GiftSelectEndDelegate has checked is not -1
					// before reopening this dialog.
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GiftBuyItem(m_GiftCharId, itemInfo));
				}
				else 
				{
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.BuyItem(itemInfo));
				}

				GUI_PopUpManager.Instance.ShowWaitPopup();
			}
			else if (m_ShopItem.ItemType == ShopItem.ShopItemType.Guild)
			{
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.BuyGuildItem(m_ShopItem.Id, (uint)m_NumberText.Value));
				GUI_PopUpManager.Instance.ShowWaitPopup();
			}
			else if(m_GiftFlag == false && (m_LevelText.Value - 1)* 5 > PlayerInfomation.Instance.Level && ItemManager.Instance.Items[m_ShopItem.Id].Type != 7 &&
				GUI_Login.ClientType == 0
				)
			{
				GUI_PopUpManager.Instance.ShowSimplePopup(Localization.instance.Get("WARNING"),
					string.Format(Localization.instance.Get("Confirm_BuyLevelBeyond"), (m_LevelText.Value - 1) * 5),
					WarningPopupDelegate);
			}
			else
			{
				ProcessRent();
			}
            // Also set when the warning popup is still waiting for confirmation.
            PlayerInfomation.Instance.buyItemID = m_ShopItem.Id;
		}
	}
	
	
	void StartDelegate(EZTransition transition)
	{
		IsActive = true;
	}
	
	void EndDelegate(EZTransition transition)
	{
		IsActive = false;
	}

	void GiftFriendSelectDelegate(GameObject obj)
	{
		// Remembers the clicked friend's character id for the gift request.
		m_GiftCharId = obj.gameObject.GetComponent<GUI_FriendItem>().FriendInfo.characterID;
	}
	
	/// <summary>
	/// Confirming without a chosen friend closes the purchase dialog instead of going on.
	/// </summary>
	void GiftSelectEndDelegate(IUIObject obj)
	{
		if(m_GiftCharId != -1)
		{
			m_GiftPanel.Dismiss();
			PanelManagerCtrl.ShowDialog("Buy_Dlg");
		}
		else
		{
			PanelManagerCtrl.DestroyDialog("Buy_Dlg");
		}
	}
	
	void GiftSelectCancelDelegate(IUIObject obj)
	{
		PanelManagerCtrl.DestroyDialog("Buy_Dlg");
	}
	
	void WarningPopupDelegate(PopupEndResult res)
	{
		// The popup can close after this dialog has been destroyed.
		if(this == null)return;
		
		if (res == PopupEndResult.Ok)
		{
			ProcessRent();
		}
	}
	
	/// <summary>
	/// Sends a rent or gift-rent request. The day boxes map to 0, 1 and 2, and when neither the
	/// 1-day nor the 7-day box is checked the 15-day value 2 is used. The level is sent offset by
	/// -2, and the byte argument named level stays 0.
	/// </summary>
	void ProcessRent()
	{
		int level = 0;
		
		int daytype = 0;
		if(m_Day1Box.Value)
		{
			daytype = 0;
            
        }
		else if(m_Day7Box.Value)
		{
			daytype = 1;
		}
		else 
		{
			daytype = 2;
		}
		
		if(m_GiftFlag)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GiftRentItem(m_GiftCharId, 
		                                             m_ShopItem.ShopItemRentData.ItemId, 
		                                             m_LevelText.Value - 2,
		                                             (byte)level,
		                                             false,
		                                             (byte)daytype));
		}
		else
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RentItem(m_ShopItem.ShopItemRentData.ItemId, 
		                                             m_LevelText.Value - 2,
		                                             (byte)level,
		                                             false,
		                                             (byte)daytype));
		}
		GUI_PopUpManager.Instance.ShowWaitPopup();
	}
	
	public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
	{
		// Once destroyed, the handler unsubscribes itself and does nothing else.
		if(!this)
		{
			MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
			return;
		}
		if(IsActive)
		{
			GUI_PopUpManager.Instance.HideWaitPopup();

			PanelManagerCtrl.DestroyDialog("Buy_Dlg");
			PanelManagerCtrl.ShowDialog("BuySuccess_Dlg");
			
			// Cleared so that further item updates do not reopen the success dialog.
			IsActive = false;
		}
	}
	
	public void On_BuyItemFailed(EServerErrorType reason)
	{
        if (!this)
        {
            MenuObject.Instance.onBuyItemFailed -= On_BuyItemFailed;
            return;
        }

		GUI_PopUpManager.Instance.HideWaitPopup();
		
        PanelManagerCtrl.DestroyDialog("Buy_Dlg");

		// GUI_BuyFailure reads this static value to choose its charge action; a bag extension has
		// no shop item, so 0 is used.
		GUI_BuyFailure.CurrencyType = m_ShopItem == null ? 0 : m_ShopItem.CurrencyType;
		PanelManagerCtrl.GetDialogComponent<GUI_BuyFailure>("BuyFailure_Dlg").Show(reason);
	}
	
    public void On_ExtendBag()
    {
        if (!this)
        {
            MenuObject.Instance.onExtendBagResult -= On_ExtendBag;
            return;
        }

        GUI_PopUpManager.Instance.HideWaitPopup();

        PanelManagerCtrl.DestroyDialog("Buy_Dlg");
        PanelManagerCtrl.ShowDialog("BuySuccess_Dlg");
    }

	public void On_GiftItemResult(EServerErrorType reason)
	{
		if(!this)
		{
			MenuObject.Instance.onGiftItemResult -= On_GiftItemResult;
			return;
		}
		// Reason code 0 counts as success; any other code goes through the ordinary failure path.
		if(reason.Get() == 0)
		{
			
			GUI_PopUpManager.Instance.HideWaitPopup();
			
			PanelManagerCtrl.DestroyDialog("Buy_Dlg");
			PanelManagerCtrl.ShowDialog("BuySuccess_Dlg");
		}
		else
		{
			On_BuyItemFailed(reason);
		}
	}
	
}
