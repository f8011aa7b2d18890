/*
 * Builds the store catalog once into static per-category lists, filled from ItemManager's purchase
 * and rent dictionaries. Checkbox handlers set m_CurrentCategory and call Reset. Reset copies that
 * category into m_CurrentList, and FillPage shows it six items per page with wrap-around paging.
 * Search narrows m_CurrentList by item name. The two first-purchase packages are added to or
 * removed from the chest list according to the FirstBuy bits and the login type. MenuObject events
 * refresh the money labels, play the mascot animation and update the chest list.
 */
using SHARE_ACCOUNT_TYPE = EUserType;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUI_Store : MonoBehaviour 
{
	/// <summary>
	/// These values are the integer ShopTab values cast in Init. Booster also serves as the
	/// category of the accessories tab.
	/// </summary>
	public enum StoreCategory
	{
		Weapons = 1,
		Armor = 2,
		Items = 3,
		Booster = 4,
		Wallpaper = 5,
		Floor = 6,
		HomeItem = 7,
		HomeSet = 8,
		Chest = 9,
		RentSet = 10,//rent sets
		Gem = 11,
		Hex = 12,
		Mask = 13,
		VIP = 14,
		Energy = 15,
	}

	/// <summary>
	/// Slots per page. FillPage indexes m_StoreItemList up to this count.
	/// </summary>
	private const int NumberOfItems = 6;

	

	/// <summary>
	/// Page indices are 1-based. The total page count is (count - 1) / 6 + 1 with integer division:
	/// 13 items give 12 / 6 + 1 = 3 pages, and 0 items give -1 / 6 + 1 = 1 page.
	/// </summary>
	private int m_CurrentPage = 1;
	private int m_AllPage = 1;
	
	private StoreCategory m_CurrentCategory = StoreCategory.Weapons;
	[SerializeField] private List<GUI_StoreItem> m_StoreItemList;
	[SerializeField] private List<GUI_StoreItem> m_HotSaleItemList;
	[SerializeField] private NGUITexture m_PosterTexture;
	
	[SerializeField] private SpriteText m_PagesText;
	[SerializeField] private UIButton m_PrevPageButton;
	[SerializeField] private UIButton m_NextPageButton;
	[SerializeField] private SpriteText m_MoneyGold;
	[SerializeField] private SpriteText m_MoneyCoin;
	
	[SerializeField] private XUIButton m_ChargeButton;
	[SerializeField] private XUIButton m_ShowVIPButton;

	[SerializeField] private NGUICheckbox m_GemCatButton;
	[SerializeField] private NGUICheckbox m_WeaponsCatButton;
	[SerializeField] private NGUICheckbox m_AccesoriesCatButton;
	[SerializeField] private NGUICheckbox m_ItemsCatButton;
	[SerializeField] private NGUICheckbox m_MaskCatButton;

	[SerializeField] private NGUICheckbox m_RentWeaponBtn;
	[SerializeField] private NGUICheckbox m_RentSetBtn;
	[SerializeField] private NGUICheckbox m_RentEquipBtn;
	[SerializeField] private Transform m_RentGroup;

	[SerializeField] private NGUICheckbox m_OtherGemBtn;
	[SerializeField] private NGUICheckbox m_OtherChestBtn;
	[SerializeField] private NGUICheckbox m_OtherHexBtn;
	[SerializeField] private Transform m_OtherGroup;

	[SerializeField] private NGUICheckbox m_BoosterBtn;
	[SerializeField] private NGUICheckbox m_BoosterVIPBtn;
	[SerializeField] private NGUICheckbox m_BoosterEnergyBtn;
	[SerializeField] private Transform m_BoosterGroup;

	[SerializeField] private UIButton m_SearchButton;
	[SerializeField] private UITextField m_SearchField;

	[SerializeField] private SpriteText m_CoinText;
	[SerializeField] private SpriteText m_GoldText;

	[SerializeField] private XUIButton m_BackBtn;

	/// <summary>
	/// These lists are static, so they are shared by every store instance and outlive the panel.
	/// Init fills them once.
	/// </summary>
	static private List<ShopItem> m_WeaponsDataList = new List<ShopItem>();
	static private List<ShopItem> m_WeaponsRentList = new List<ShopItem>();
	static private List<ShopItem> m_ArmorDataList = new List<ShopItem> ();
	static private List<ShopItem> m_ArmorRentList = new List<ShopItem>();
	static private List<ShopItem> m_SetRentList = new List<ShopItem>();
	static private List<ShopItem> m_AccesoriesDataList = new List<ShopItem> ();
	static private List<ShopItem> m_ChestDataList = new List<ShopItem>();
	static private List<ShopItem> m_HexDataList = new List<ShopItem>();
	static private List<ShopItem> m_BoosterDataList = new List<ShopItem>();
	static private List<ShopItem> m_ItemsDataList = new List<ShopItem>();
	static private List<ShopItem> m_MaskDataList = new List<ShopItem>();
	static private List<ShopItem> m_VIPItemDataList = new List<ShopItem>();
	static private List<ShopItem> m_EnergyDataList = new List<ShopItem>();

	static private List<ShopItem> m_WallpaperList = new List<ShopItem>();
	static private List<ShopItem> m_FloorList = new List<ShopItem>();
	static private List<ShopItem> m_HomeItemList = new List<ShopItem> ();
	static private List<ShopItem> m_HomeSetList = new List<ShopItem>();

	/// <summary>
	/// A working copy of the selected category. Search removes entries from this copy only, so the
	/// catalog lists stay intact.
	/// </summary>
	static private List<ShopItem> m_CurrentList = new List<ShopItem> ();
	static private List<ShopItem> m_HotSaleList = new List<ShopItem> ();

	/// <summary>
	/// Set on the first Init call so the catalog lists are filled only once.
	/// </summary>
	static private bool m_Inited = false;

	private UIPanel m_Panel;
	[SerializeField] Animation Mermaid;
	/// <summary>
	/// The INTO and RETREAT transitions both end in OnStartDelegate, which re-selects the Weapons
	/// tab.
	/// </summary>
	void Awake()
	{
		m_Panel = GetComponent<UIPanel>();

		m_Panel.GetTransition((int)PANEL_STATUS.INTO).AddTransitionEndDelegate(
			new EZTransition.OnTransitionEndDelegate(OnStartDelegate));
		m_Panel.GetTransition((int)PANEL_STATUS.RETREAT).AddTransitionEndDelegate(
			new EZTransition.OnTransitionEndDelegate(OnStartDelegate));
	}

	void Start()
	{
		m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
		m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
		m_PosterTexture.GetComponent<XUIButton>().AddClickDelegate(ShopPosterDelegate);

		m_SearchButton.AddValueChangedDelegate(SearchDelegate);
		m_SearchField.AddCommitDelegate(SearchEnterDelegate);

		m_ChargeButton.AddClickDelegate(ChargeDelegate);
		m_ShowVIPButton.AddClickDelegate(ShowVIPDelegate);

		m_BackBtn.AddClickDelegate(BackDelegate);

		m_WeaponsCatButton.onStateChange += WeaponsCatDelegate;
		m_AccesoriesCatButton.onStateChange += AccesoriesCatDelegate;
		m_ItemsCatButton.onStateChange += ItemsCatDelegate;
		m_GemCatButton.onStateChange += GemCatDelegate;
		m_MaskCatButton.onStateChange += MaskCatDelegate;

		m_RentWeaponBtn.onStateChange += RentWeaponDelegate;
		m_RentEquipBtn.onStateChange += RentEquipDelegate;
		m_RentSetBtn.onStateChange += RentSetDelegate;

		m_OtherGemBtn.onStateChange += OtherGemDelegate;
		m_OtherChestBtn.onStateChange += OtherChestDelegate;
		m_OtherHexBtn.onStateChange += OtherHexDelegate;

		m_BoosterBtn.onStateChange += BoosterBoosterDelegate;
		m_BoosterVIPBtn.onStateChange += BoosterVIPDelegate;
		m_BoosterEnergyBtn.onStateChange += BoosterEnergyDelegate;

		MenuObject.Instance.onNotifyItemUpdate += On_NotifyItemUpdate;
		// Called once before subscribing so the labels show the current balance right away.
		On_UpdateMoneyInfo();
		MenuObject.Instance.onUpdateMoneyInfo += On_UpdateMoneyInfo;
		MenuObject.Instance.onUpdateFirstBuy += On_UpdateFirstBuy;

		// Init must run before Refresh, because Refresh returns early until the catalog exists.
		Init();
		Refresh();
	}

	/// <summary>
	/// Unsubscribes from the MenuObject events so the singleton stops calling into this instance.
	/// </summary>
	private void OnDestroy()
	{
		MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
		MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
		MenuObject.Instance.onUpdateFirstBuy -= On_UpdateFirstBuy;
	}

	private void BackDelegate(GameObject obj) 
	{
		PanelManagerCtrl.MoveBack();
	}

	public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
	{
		// Unity's overloaded bool test is false for a destroyed component. A handler that still
		// fires then unsubscribes itself and does nothing else.
		if (!this)
		{
			MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
			return;
		}
		Mermaid.CrossFade("UI_Mermaid_Happy_01");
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
	/// FirstBuy bit 1 governs FirstPackageID and bit 2 governs AmazonPackageID. A set bit hides
	/// that package.
	/// </summary>
	const int FirstPackageID = 801005;
	const int AmazonPackageID = 802006;
	public void On_UpdateFirstBuy()
	{
		if (!this)
		{
			MenuObject.Instance.onUpdateFirstBuy -= On_UpdateFirstBuy;
			return;
		}
		// Each removal is followed directly by a break, so the foreach never continues over a
		// modified list. At most one package is removed per call.
		foreach (var item in m_ChestDataList)
		{
			if (item.Id == FirstPackageID)
			{
				if ((PlayerInfomation.Instance.FirstBuy & 1) > 0)
				{
					m_ChestDataList.Remove(item);
					break;
				}
			}
			else if (item.Id == AmazonPackageID)
			{
				if ((PlayerInfomation.Instance.FirstBuy & 2) > 0)
				{
					m_ChestDataList.Remove(item);
					break;
				}
			}
		}
		// Rebuilds m_CurrentList from the catalog so a removed package vanishes from the visible
		// page.
		Reset();
		FillPage();
	}

	/// <summary>
	/// Only the first call does any work. Purchase items are sorted by ShopTab, and the Gem tab
	/// fills m_AccesoriesDataList. A chest package is added only when its FirstBuy bit is clear;
	/// the Amazon package also needs an Amazon login. Every item with SaleState bit 1 set also goes
	/// to the hot-sale list.
	/// </summary>
	public static void Init()
	{
		if (m_Inited)
			return;
		m_Inited = true;
		
		Dictionary<int,ShopItemData>.Enumerator enumerator = ItemManager.Instance.ShopItems.GetEnumerator();

		while(enumerator.MoveNext())
		{
			ShopItem item = new ShopItem(enumerator.Current.Value);
			switch((StoreCategory)(enumerator.Current.Value.ShopTab))
			{
			case StoreCategory.Weapons:
				m_WeaponsDataList.Add(item);
				break;
			case StoreCategory.Armor:
				m_ArmorDataList.Add(item);
				break;
			case StoreCategory.RentSet:
				m_SetRentList.Add(item);
				break;
			case StoreCategory.Items:
				m_ItemsDataList.Add(item);
				break;
			case StoreCategory.Wallpaper:
				m_WallpaperList.Add(item);
				break;
			case StoreCategory.Floor:
				m_FloorList.Add(item);
				break;
			case StoreCategory.HomeItem:
				m_HomeItemList.Add(item);
				break;
			case StoreCategory.HomeSet:
				m_HomeSetList.Add(item);
				break;
			case StoreCategory.Gem:
				m_AccesoriesDataList.Add(item);
				break;
			case StoreCategory.Chest:
				if (item.Id == FirstPackageID)
				{
					if ((PlayerInfomation.Instance.FirstBuy & 1) == 0)
						m_ChestDataList.Add(item);
				}
				else if (item.Id == AmazonPackageID)
				{
					if ((PlayerInfomation.Instance.FirstBuy & 2) == 0 &&
						PlayerInfomation.Instance.LoginType == SHARE_ACCOUNT_TYPE.AMAZON)
						m_ChestDataList.Add(item);
				}
				else
				{
					m_ChestDataList.Add(item);
				}
				break;
			case StoreCategory.Hex:
				m_HexDataList.Add(item);
				break;
			case StoreCategory.Mask:
				m_MaskDataList.Add(item);
				break;
			case StoreCategory.VIP:
				m_VIPItemDataList.Add(item);
				break;
			case StoreCategory.Energy:
				m_EnergyDataList.Add(item);
				break;
			default:
				break;
			}
			if ((item.SaleState & 1) > 0)
			{
				m_HotSaleList.Add(item);
			}
		}

		// Rent items are placed only under Weapons, Armor, RentSet or Booster, sharing those lists
		// with purchase items. Other tabs are logged as errors and not listed, but the hot-sale
		// check below still runs for them.
		Dictionary<int,ShopItemRentData>.Enumerator rentEnumerator = ItemManager.Instance.ShopRentItems.GetEnumerator();
		while(rentEnumerator.MoveNext())
		{
			ShopItem item = new ShopItem(rentEnumerator.Current.Value);
			switch((StoreCategory)(rentEnumerator.Current.Value.ShopTab))
			{
			case StoreCategory.Weapons:
				m_WeaponsDataList.Add(item);
				break;
			case StoreCategory.Armor:
				m_ArmorDataList.Add(item);
				break;
			case StoreCategory.RentSet:
				m_SetRentList.Add(item);
				break;
			case StoreCategory.Booster:
				m_BoosterDataList.Add(item);
				break;
			default:
				LogManager.Log_Error("Error type: " + rentEnumerator.Current.Value.ShopTab);
				break;
			}
			if ((item.SaleState & 1) > 0)
			{
				m_HotSaleList.Add(item);
			}
		}
	}

	/// <summary>
	/// Calls Init first, so it works before any store panel has started. It returns the shared
	/// catalog list itself, and changes made to it by callers change the catalog. Null comes back
	/// only for a value outside the enum, and Reset checks for that.
	/// </summary>
	public static List<ShopItem> GetItemList(StoreCategory cat)
	{
		Init();
		List<ShopItem> itemList = null;

		switch(cat)
		{
		case StoreCategory.Weapons:
			itemList = m_WeaponsDataList;
			break;
			
		case StoreCategory.Armor:
			itemList = m_ArmorDataList;
			break;
		case StoreCategory.RentSet:
			itemList = m_SetRentList;
			break;
		case StoreCategory.Items:
			itemList = m_ItemsDataList;
			break;
		case StoreCategory.Booster:
			itemList = m_BoosterDataList;
			break;
		case StoreCategory.Gem:
			itemList = m_AccesoriesDataList;
			break;
		case StoreCategory.Chest:
			itemList = m_ChestDataList;
			break;
		case StoreCategory.Hex:
			itemList = m_HexDataList;
			break;
		case StoreCategory.Mask:
			itemList = m_MaskDataList;
			break;
		case StoreCategory.VIP:
			itemList = m_VIPItemDataList;
			break;
		case StoreCategory.Energy:
			itemList = m_EnergyDataList;
			break;
		case StoreCategory.Wallpaper:
			itemList = m_WallpaperList;
			break;
		case StoreCategory.Floor:
			itemList = m_FloorList;
			break;
		case StoreCategory.HomeItem:
			itemList = m_HomeItemList;
			break;
		case StoreCategory.HomeSet:
			itemList = m_HomeSetList;
			break;
		}
		
		return itemList;
	}

	/// <summary>
	/// Brings in the store panel, then selects the requested tab through a coroutine.
	/// </summary>
	public void OpenTab(StoreCategory cat)
	{
		PanelManagerCtrl.BringIn("Store_Panel", UIPanelManager.MENU_DIRECTION.Forwards);
		
		StartCoroutine(OpenTabCoroutine(cat));
	}

	private IEnumerator OpenTabCoroutine(StoreCategory cat)
	{
		// Defers the tab selection by one frame after BringIn.
		yield return null;
		
		switch(cat)
		{
		case StoreCategory.Weapons:
			m_WeaponsCatButton.isChecked = true;
			WeaponsCatDelegate(m_WeaponsCatButton);
			break;
		case StoreCategory.Items:
			m_ItemsCatButton.isChecked = true;
			ItemsCatDelegate(m_ItemsCatButton);
			break;
		// Booster is shown under the accessories checkbox, whose handler sets the Booster
		// category.
		case StoreCategory.Booster:
			m_AccesoriesCatButton.isChecked = true;
			AccesoriesCatDelegate(m_AccesoriesCatButton);
			break;
		case StoreCategory.Gem:
			m_GemCatButton.isChecked = true;
			GemCatDelegate(m_GemCatButton);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// If the Weapons checkbox is not checked, setting it fires its handler. If it is already
	/// checked, the handler is called directly, so the Weapons view is rebuilt either way. The
	/// poster is then loaded without the icon cache.
	/// </summary>
	private void OnStartDelegate(EZTransition transition)
	{
		if (!m_WeaponsCatButton.isChecked)
			m_WeaponsCatButton.isChecked = true;
		else
			WeaponsCatDelegate(m_WeaponsCatButton);

		StartCoroutine(IconManager.LoadIconNoCache("ShopPoster", m_PosterTexture));
	}
	
	/// <summary>
	/// Clicking the poster switches to the Mask tab through that checkbox's state change.
	/// </summary>
	private void ShopPosterDelegate(GameObject obj)
	{
		m_MaskCatButton.isChecked = true;
	}

	/// <summary>
	/// Only the checked event acts, and the unchecked event from the tab being left is ignored.
	/// This tab does not call Reset itself. The rent-weapon sub-checkbox does, either directly or
	/// by being checked.
	/// </summary>
	private void WeaponsCatDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Weapons;
			NGUITools.SetActive(m_RentGroup.gameObject, true);
			NGUITools.SetActive(m_OtherGroup.gameObject, false);
			NGUITools.SetActive(m_BoosterGroup.gameObject, false);
			if (m_RentWeaponBtn.isChecked)
			{
				RentWeaponDelegate(true);
			}
			else
				m_RentWeaponBtn.isChecked = true;
		}
	}
	
	private void AccesoriesCatDelegate(bool value)
	{
		if (value)
		{
			// Resets with Booster right away, and the booster sub-checkbox may reset again with
			// its own category.
			m_CurrentCategory = StoreCategory.Booster;
			Reset();
			NGUITools.SetActive(m_RentGroup.gameObject, false);
			NGUITools.SetActive(m_OtherGroup.gameObject, false);
			NGUITools.SetActive(m_BoosterGroup.gameObject, true);
			if (m_BoosterBtn.isChecked)
			{
				BoosterBoosterDelegate(true);
			}
			else
				m_BoosterBtn.isChecked = true;
		}
	}
	
	private void ItemsCatDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Items;
			Reset();
			NGUITools.SetActive(m_RentGroup.gameObject, false);
			NGUITools.SetActive(m_OtherGroup.gameObject, false);
			NGUITools.SetActive(m_BoosterGroup.gameObject, false);
		}
	}
	
	/// <summary>
	/// Shows the "other" sub-group and defaults to the gem sub-tab by the same checked-or-call
	/// pattern.
	/// </summary>
	private void GemCatDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Gem;
			Reset();
			NGUITools.SetActive(m_RentGroup.gameObject, false);
			NGUITools.SetActive(m_OtherGroup.gameObject, true);
			NGUITools.SetActive(m_BoosterGroup.gameObject, false);
			if (m_OtherGemBtn.isChecked)
			{
				OtherGemDelegate(true);
			}
			else
				m_OtherGemBtn.isChecked = true;
		}
	}
	
	private void MaskCatDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Mask;
			Reset();
			NGUITools.SetActive(m_RentGroup.gameObject, false);
			NGUITools.SetActive(m_OtherGroup.gameObject, false);
			NGUITools.SetActive(m_BoosterGroup.gameObject, false);
		}
	}
	
	private void OtherGemDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Gem;
			Reset();
		}
	}
	
	private void OtherChestDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Chest;
			Reset();
		}
	}
	
	private void OtherHexDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Hex;
			Reset();
		}
	}
	
	private void BoosterBoosterDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Booster;
			Reset();
		}
	}
	
	private void BoosterVIPDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.VIP;
			Reset();
		}
	}
	
	private void BoosterEnergyDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Energy;
			Reset();
		}
	}

	/// <summary>
	/// Wraps around. With 3 pages, Prev on page 1 goes to page 3; otherwise it steps back one page.
	/// </summary>
	private void PrevPageDelegate(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		if (button != null)
		{
			if ((m_CurrentPage - 1) > 0)
			{
				m_CurrentPage--;
			}
			else
			{
				m_CurrentPage = m_AllPage;
			}
			FillPage();
		}
	}

	private void SearchDelegate(IUIObject obj)
	{
		// Starts from the full category list, so each search filters fresh rather than narrowing
		// the previous result.
		Reset();
		for (int i = 0; i < m_CurrentList.Count; i++)
		{
			ShopItem item = m_CurrentList[i];
			// Looks up the display name in ItemManager.Items by shop item ID and compares it
			// case-insensitively. An empty search text matches every item.
			if (!ItemManager.Instance.Items[item.Id].Name.ToLower().Contains(m_SearchField.Text.ToLower()))
			{
				m_CurrentList.RemoveAt(i);
				// Steps back after RemoveAt so the element shifted into slot i is still checked.
				i--;
			}
		}
		m_CurrentPage = 1;
		// Page count is recomputed for the filtered list with the same formula as Reset.
		m_AllPage = (m_CurrentList.Count - 1) / NumberOfItems + 1;
		FillPage();
	}
	
	/// <summary>
	/// Committing the text field runs the same search as the button.
	/// </summary>
	private void SearchEnterDelegate(IKeyFocusable control)
	{
		SearchDelegate(m_SearchButton);
	}
	
	private void RentWeaponDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Weapons;
			Reset();
		}
	}
	
	private void RentEquipDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.Armor;
			Reset();
		}
	}
	
	private void RentSetDelegate(bool value)
	{
		if (value)
		{
			m_CurrentCategory = StoreCategory.RentSet;
			Reset();
		}
	}

	private void ChargeDelegate(GameObject obj)
	{
		MenuObject.Instance.Charge();
	}
	
	private void ShowVIPDelegate(GameObject obj)
	{
		// Unchecking and rechecking forces a state change, so AccesoriesCatDelegate runs even when
		// the tab was already selected. The VIP sub-tab is chosen after that.
		m_AccesoriesCatButton.isChecked = false;
		m_AccesoriesCatButton.isChecked = true;
		m_BoosterVIPBtn.isChecked = true;
	}
	
	/// <summary>
	/// Copies the selected category into m_CurrentList, returns to page 1 and recomputes the page
	/// count. For example, 7 items give 6 / 6 + 1 = 2 pages.
	/// </summary>
	private void Reset()
	{
		List<ShopItem> allitems = GetItemList(m_CurrentCategory);
		if (allitems == null)
		{
			LogManager.Log_Error("shop error!");
			return;
		}
		m_CurrentList.Clear();
		foreach(var item in allitems)
		{
			m_CurrentList.Add(item);
		}
		m_CurrentPage = 1;
		m_AllPage = (m_CurrentList.Count-1) / NumberOfItems + 1;

		FillPage();
	}
	
	
	private void NextPageDelegate(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		if (button != null)
		{
			// Wraps around: from the last page, setting 0 followed by the increment gives page 1.
			if (m_CurrentPage >= m_AllPage)
			{
				m_CurrentPage = 0;
			}
			
			m_CurrentPage++;
			FillPage();
		}
	}

	/// <summary>
	/// offset = (page - 1) * 6 and length = min(6, count - offset). With 13 items on page 3, offset
	/// is 12 and length is 1, so slot 0 gets item 12 and slots 1 to 5 are emptied.
	/// </summary>
	private void FillPage()
	{
		m_PagesText.Text = m_CurrentPage + "/" + m_AllPage;
	
		int offset = (m_CurrentPage - 1) * NumberOfItems;
		int max = GetCategoryCount() - offset;
		int length = max > NumberOfItems ? NumberOfItems : max;
		
		for (int i = 0; i < length; i++) 
		{
			int index = offset + i;
			m_StoreItemList[i].Set(GetCategoryList()[index]);
		}
		
		for (int i = length; i < NumberOfItems; i++)
		{
			m_StoreItemList[i].MakeEmpty();
		}
	}
	
	private int GetCategoryCount()
	{
		return m_CurrentList.Count;
	}
	
	private List<ShopItem> GetCategoryList()
	{
		return m_CurrentList;
	}
	
	/// <summary>
	/// Shuffles the hot-sale list in place, swapping from the end toward the front. When the loop
	/// ends, index is 0, so the slots receive shuffled items 0, 1, 2 and so on. The list must hold
	/// at least as many items as there are hot-sale slots.
	/// </summary>
	private void FillHotSaleList()
	{
		int index = m_HotSaleList.Count;
		while (index > 0)
		{
			index--;
			int i = UnityEngine.Random.Range(0, index);
			ShopItem tmp = m_HotSaleList[index];
			m_HotSaleList[index] = m_HotSaleList[i];
			m_HotSaleList[i] = tmp;
		}
		
		foreach(var item in m_HotSaleItemList)
		{
			item.Set(m_HotSaleList[index]);
			index++;
		}
	}

	/// <summary>
	/// Reconciles the chest list with the current FirstBuy bits and login type. A package whose bit
	/// is now set, or an Amazon package without an Amazon login, is removed. A package that has
	/// become eligible is inserted at the front. Nothing happens before Init.
	/// </summary>
	private void Refresh()
	{
		if (!m_Inited)
			return;
		ShopItem first = m_ChestDataList.Find((x)=>{return x.Id == FirstPackageID;});
		if (first != null)
		{
			if ((PlayerInfomation.Instance.FirstBuy & 1) > 0)
				m_ChestDataList.Remove(first);
		}
		else
		{
			if ((PlayerInfomation.Instance.FirstBuy & 1) == 0)
				m_ChestDataList.Insert(0, new ShopItem(ItemManager.Instance.ShopItems[FirstPackageID]));
		}
		
		first = m_ChestDataList.Find((x)=>{return x.Id == AmazonPackageID;});
		if (first != null)
		{
			if ((PlayerInfomation.Instance.FirstBuy & 2) > 0 ||
				PlayerInfomation.Instance.LoginType != SHARE_ACCOUNT_TYPE.AMAZON)
				m_ChestDataList.Remove(first);
		}
		else
		{
			if ((PlayerInfomation.Instance.FirstBuy & 2) == 0 &&
				PlayerInfomation.Instance.LoginType == SHARE_ACCOUNT_TYPE.AMAZON)
				m_ChestDataList.Insert(0, new ShopItem(ItemManager.Instance.ShopItems[AmazonPackageID]));
		}
	}
}
