using UnityEngine;

/// <summary>
/// One entry of the store pages (GUI_Store, GUI_MiniShop): name, icon and price of a ShopItem. The
/// buy button opens Buy_Dlg for it (the gift button as a gift), and pointing at the icon shows its tooltip. Buy_Dlg keeps one
/// too, as the holder of the item being bought, so its tooltip shows the chosen rent options.
/// </summary>
public class GUI_StoreItem : MonoBehaviour
{
	[SerializeField]
	NGUILabel m_NameText;
	[SerializeField]
	NGUILabel m_CostText;
	[SerializeField]
	NGUISprite m_CoinIcon;
	[SerializeField]
	UIButton m_Icon;
	[SerializeField]
	XUIButton m_BuyButton;
	/// <summary>
	/// Opens Buy_Dlg as a gift: the friend is picked first, then the order goes to that friend.
	/// </summary>
	[SerializeField]
	XUIButton m_GiftButton;
	[SerializeField]
	NGUILabel m_BuyText;
	/// <summary>
	/// Mark of the items on hot sale (bit 1 of SaleState).
	/// </summary>
	[SerializeField]
	NGUISprite m_HotIcon;

	ShopItem m_ShopItem;

	bool m_IsShowingTip;

	public ShopItem ShopItem { get { return m_ShopItem; } set { m_ShopItem = value; } }

	void Start()
	{
		m_BuyButton.AddClickDelegate(BuyDelegate);
		m_GiftButton.AddClickDelegate(GiftDelegate);
		m_Icon.AddInputDelegate(IconInputDelegate);
	}

	/// <summary>
	/// Prices follow the buy dialog: guild items in spirit, currency 1 in S-coins, the rest in
	/// G-coins; a rent entry shows its one-day price.
	/// </summary>
	public void Set(ShopItem data)
	{
		NGUITools.SetActive(gameObject, true);
		m_ShopItem = data;

		m_NameText.text = data.Name;
		if (data.ItemType == ShopItem.ShopItemType.Guild)
		{
			m_CostText.text = data.Spirit.ToString();
			m_CoinIcon.spriteName = "Spirit";
		}
		else if (data.CurrencyType == 1)
		{
			m_CostText.text = data.Coin.ToString();
			m_CoinIcon.spriteName = "S-coin";
		}
		else
		{
			m_CostText.text = data.Gold.ToString();
			m_CoinIcon.spriteName = "G-coin";
		}
		m_CoinIcon.MakePixelPerfect();

		m_BuyText.text = Localization.instance.Get(data.ItemType == ShopItem.ShopItemType.Rent ? "RENT" : "BUY");
		m_HotIcon.enabled = (data.SaleState & 1) > 0;

		ItemData item;
		if (ItemManager.Instance.Items.TryGetValue(data.Id, out item))
		{
			StartCoroutine(IconManager.LoadIcon(item.BundleName, m_Icon.gameObject));
		}
		else
		{
			LogManager.Log_Error("Store item " + data.Id + " has no item data.");
		}
	}

	/// <summary>
	/// Empty entries on the last page are hidden rather than blanked.
	/// </summary>
	public void MakeEmpty()
	{
		ShowTip(false);
		m_ShopItem = null;
		NGUITools.SetActive(gameObject, false);
	}

	void BuyDelegate(GameObject obj)
	{
		if (m_ShopItem == null)
		{
			return;
		}
		PanelManagerCtrl.ShowDialog("Buy_Dlg");
		GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
		if (buy != null)
		{
			buy.Set(m_ShopItem, false);
		}
	}

	void GiftDelegate(GameObject obj)
	{
		if (m_ShopItem == null)
		{
			return;
		}
		PanelManagerCtrl.ShowDialog("Buy_Dlg");
		GUI_Buy buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg");
		buy.Set(m_ShopItem, true);
		buy.ShowGiftPanel();
	}

	void IconInputDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.MOVE:
		case POINTER_INFO.INPUT_EVENT.PRESS:
			if (!m_IsShowingTip)
			{
				ShowTip(true);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
		case POINTER_INFO.INPUT_EVENT.TAP:
			ShowTip(false);
			break;
		}
	}

	void Update()
	{
		if (m_IsShowingTip && UIManager.instance != null)
		{
			GUI_ToolTipManager.Instance.DoUpdate();
		}
	}

	void ShowTip(bool isOn)
	{
		GUI_ToolTipManager manager = GUI_ToolTipManager.Instance;
		if (manager == null)
		{
			return;
		}
		if (isOn)
		{
			if (m_ShopItem == null || !ItemManager.Instance.Items.ContainsKey(m_ShopItem.Id))
			{
				return;
			}
			manager.Show(m_ShopItem);
			m_IsShowingTip = true;
		}
		else if (m_IsShowingTip)
		{
			m_IsShowingTip = false;
			manager.HideAll();
		}
	}
}
