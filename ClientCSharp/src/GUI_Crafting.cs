/*
 * Runs the furnace screen. Its tabs switch between upgrading an item, unbinding one, and several
 * sub-panels that get their own components. When an item is placed, On_CraftItemChange calls
 * SetTexts, which sorts the bag's gems into per-colour lists and shows the requirements, cost and
 * rate from the crafting or unbind table. The craft button runs CraftDelegate's checks, and two
 * confirm popups then lead to ProcessCraft, which builds the gem list, sends the request and
 * starts the animation that Update drives. Server callbacks set m_CraftResult, and StopAnimation
 * reads it, restores input and shows the outcome.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a UIPanel on the same GameObject with at least four transitions, because Awake hooks
/// transitions 0 to 3.
/// </summary>
public class GUI_Crafting : MonoBehaviour
{
	/// <summary>
	/// Set true when transition 0 or 1 ends (OnStartDelegate) and false when transition 2 or 3 ends
	/// (OnEndDelegate).
	/// </summary>
	public bool IsActive {
		get { return m_IsActive; }
		set { m_IsActive = value; }
	}

	/// <summary>
	/// Reads the unbind checkbox directly, so it always follows the current tab with no stored
	/// copy.
	/// </summary>
	public bool IsUnbind { // tell item tooltip it's unbind required SItemInfo but not ItemData
		get { return m_ShowUnbindButton.isChecked; }
	}

	private bool m_IsActive;

	// -------- Crafting Panels ----------

	[SerializeField] private UIPanel m_CraftPanel;

	/// <summary>
	/// Each tab handler calls BringIn on its own panel and Dismiss on the others. The craft and
	/// unbind tabs share m_CraftPanel.
	/// </summary>
	[SerializeField] private UIPanel m_GemCraftPanel;

	[SerializeField] private UIPanel m_EnchantPanel;

	[SerializeField] private UIPanel m_ExtractPanel;
	
	[SerializeField] private UIPanel m_EpicPanel;

	[SerializeField] private UIPanel m_WingPanel;

	// -------- Panel 中的Inventory下面的Button ----------

	[SerializeField] private NGUICheckbox m_ShowCraftButton;			// 制作按钮

	[SerializeField] private NGUICheckbox m_ShowGemCraftButton;			// 宝石精炼按钮

	/// <summary>
	/// Besides switching tabs, its checked state picks the unbind table and the unbind request in
	/// SetTexts, CraftDelegate, ShowWarning, ProcessCraft and StopAnimation.
	/// </summary>
	[SerializeField] private NGUICheckbox m_ShowUnbindButton;			// 拆分按钮

	[SerializeField] private NGUICheckbox m_ShowEnchantButton;			// 强化按钮

	[SerializeField] private NGUICheckbox m_ShowExtractButton;			// 精炼按钮

	[SerializeField] private NGUICheckbox m_ShowEpicButton;				// 升级卷轴按钮

	[SerializeField] private NGUICheckbox m_ShowWingButton;				// 制翅膀按钮

	[SerializeField] private XUIButton m_BackBtn;

	// -------- Panel不同的Inventory ----------

	[SerializeField] private GUI_Inventory m_Inventory;					// 制作背包

	// -------- 各个槽 ----------

	[SerializeField] private GUI_CraftItemSlot m_ItemSlot;

	/// <summary>
	/// Slots 1 to 5 match the red, blue, yellow, white and second blue gem IDs in that order,
	/// through m_Gem1List to m_Gem5List. Each slot shows required against owned, and its isReady
	/// gates crafting.
	/// </summary>
	[SerializeField] private GUI_CraftGemSlot m_Gem1Slot;

	[SerializeField] private GUI_CraftGemSlot m_Gem2Slot;

	[SerializeField] private GUI_CraftGemSlot m_Gem3Slot;

	[SerializeField] private GUI_CraftGemSlot m_Gem4Slot;

	[SerializeField] private GUI_CraftGemSlot m_Gem5Slot;
	
	/// <summary>
	/// Its required count is data.SpecialGemCount when unbinding and 0 when upgrading, so the owned
	/// count is shown either way.
	/// </summary>
	[SerializeField] private GUI_CraftGemSlot m_SpecGemSlot;	// 炼成石槽

	// -------- 制作关系文字 ----------

	[SerializeField] private NGUILabel m_SpecialGemUseAmountText;

	[SerializeField] private NGUILabel m_ItemLevelText;

	[SerializeField] private NGUILabel m_SuccessRateText;

	[SerializeField] private NGUILabel m_HintText;

	[SerializeField] private NGUILabel m_CostText;

	/// <summary>
	/// A value change on this button runs CraftDelegate.
	/// </summary>
	[SerializeField] private UIButton m_CraftButton;

	[SerializeField] private NGUILabel m_ButtonText;

	[SerializeField] private NGUILabel m_TipText;

	[SerializeField] private SpriteText m_MoneyGold;

	[SerializeField] private SpriteText m_MoneyCoin;
	
	// -------- 购买道具按钮 ----------

	[SerializeField] private XUIButton m_Gem1BuyButton;

	/// <summary>
	/// Like m_Gem1BuyButton above, each buy button carries an IdLink whose Id keys
	/// ItemManager.ShopItems, and all of them share BuyGemDelegate.
	/// </summary>
	[SerializeField] private XUIButton m_Gem2BuyButton;

	[SerializeField] private XUIButton m_Gem3BuyButton;

	[SerializeField] private XUIButton m_Gem4BuyButton;

	[SerializeField] private XUIButton m_Gem5BuyButton;

	[SerializeField] private XUIButton m_SpecGemBuyButton; 	// 购买炼成石按钮

	// -------- 增加使用炼成石按钮 ----------

	[SerializeField] private UIButton m_SpecialGemAddButton;

	/// <summary>
	/// SetTexts hides both buttons. When they are visible, they step m_SpecialGemAmount and the
	/// shown rate.
	/// </summary>
	[SerializeField] private UIButton m_SpecialGemMinusButton;

	// -------- 类型-Epic制作动画 ----------

	[SerializeField] private GameObject m_BubbleVFX;
	
	/// <summary>
	/// The bubble, success and failure prefabs are cloned under m_CenterTransform, and this class
	/// never destroys the clones.
	/// </summary>
	[SerializeField] private GameObject m_SuccessVFX;
	
	[SerializeField] private GameObject m_FailedVFX;

	[SerializeField] private GameObject m_SmallCircle;

	[SerializeField] private GameObject m_BigCircle;
	
	/// <summary>
	/// Update drives their "_FadeIn" shader float from 0 to 1 over the first second, and
	/// StopAnimation sets it back to 0.
	/// </summary>
	[SerializeField] private MeshRenderer[] m_CircleMesh;
	
	/// <summary>
	/// Once craft time passes one second, each of these transforms gets one clone of m_SmallCircle.
	/// </summary>
	[SerializeField] private Transform[] m_CircleTransform;
	
	[SerializeField] private Transform m_CenterTransform;


	/// <summary>
	/// HideUI moves this to y = 1500 to take the detail UI out of view, and several paths put it
	/// back at zero.
	/// </summary>
	[SerializeField] private Transform m_HideUITransform;
	
	/// <summary>
	/// Starts playing after the first second of a craft.
	/// </summary>
	[SerializeField] private Animation m_CraftAnimation;

	// -------- 其他 ----------

	private UIPanel m_Panel;

	/// <summary>
	/// The item in the craft slot. Reset sets it to null. While crafting, a server update for the
	/// same slot replaces it.
	/// </summary>
	private SItemInfo m_ItemInfo;

	/// <summary>
	/// True from StartAnimation to StopAnimation. Update animates only while it is set, and item
	/// updates for the crafted slot go to the slot instead of the inventory.
	/// </summary>
	private bool m_InCraft;

	/// <summary>
	/// Seconds since StartAnimation.
	/// </summary>
	private float m_CraftTime;

	/// <summary>
	/// Set by the server OK and failed callbacks. StopAnimation reads it after ten seconds, and
	/// whatever it holds then decides the outcome shown.
	/// </summary>
	private bool m_CraftResult;

	/// <summary>
	/// Makes the glow circles spawn only once per craft.
	/// </summary>
	private bool m_Glow;

	/// <summary>
	/// Special gems the player chose to add. SetTexts sets it back to 0.
	/// </summary>
	private int m_SpecialGemAmount;

	/// <summary>
	/// The last success rate computed, shown in the upgrade confirmation.
	/// </summary>
	private int m_Rate;

	/// <summary>
	/// Coin cost from the table entry, compared against the player's coin in SetTexts and
	/// CraftDelegate.
	/// </summary>
	private int m_Coin;
	
	/// <summary>
	/// The UI camera's event mask saved by StartAnimation and restored by StopAnimation.
	/// </summary>
	private	LayerMask m_LMCache;

	// Use a separate list to avoid item get destroied

	private List<SItemInfo> m_Gem1List = new List<SItemInfo>();

	/// <summary>
	/// All six lists are refilled by RefreshGemLists from the current bag. ProcessCraft reads them
	/// to build the slot and count pairs it sends.
	/// </summary>
	private List<SItemInfo> m_Gem2List = new List<SItemInfo>();

	private List<SItemInfo> m_Gem3List = new List<SItemInfo>();

	private List<SItemInfo> m_Gem4List = new List<SItemInfo>();

	private List<SItemInfo> m_Gem5List = new List<SItemInfo>();

	private List<SItemInfo> m_SpecialGemList = new List<SItemInfo>();

	/// <summary>
	/// Transitions 0 and 1 end in OnStartDelegate, and 2 and 3 in OnEndDelegate. The MenuObject
	/// events added here are removed in OnDestroy.
	/// </summary>
	void Awake()
	{
		m_Panel = GetComponent<UIPanel>();

		m_BackBtn.AddClickDelegate(OnBackDelegate);
		m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStartDelegate);
		m_Panel.GetTransition(1).AddTransitionEndDelegate(OnStartDelegate);
		m_Panel.GetTransition(2).AddTransitionEndDelegate(OnEndDelegate);
		m_Panel.GetTransition(3).AddTransitionEndDelegate(OnEndDelegate);

		m_CraftButton.AddValueChangedDelegate(CraftDelegate);

		m_Gem1BuyButton.AddClickDelegate(BuyGemDelegate);
		m_Gem2BuyButton.AddClickDelegate(BuyGemDelegate);
		m_Gem3BuyButton.AddClickDelegate(BuyGemDelegate);
		m_Gem4BuyButton.AddClickDelegate(BuyGemDelegate);
		m_Gem5BuyButton.AddClickDelegate(BuyGemDelegate);
		m_SpecGemBuyButton.AddClickDelegate(BuyGemDelegate);

		m_SpecialGemAddButton.AddValueChangedDelegate(AddSpecialGemDelegate);
		m_SpecialGemMinusButton.AddValueChangedDelegate(MinusSpecialGemDelegate);

		m_ShowCraftButton.onStateChange += ShowCraftDelegate;
		m_ShowGemCraftButton.onStateChange += ShowGemCraftDelegate;
		m_ShowUnbindButton.onStateChange += ShowUnbindDelegate;
		m_ShowEnchantButton.onStateChange += ShowExchantDelegate;
		m_ShowExtractButton.onStateChange += ShowExtractDelegate;
		m_ShowEpicButton.onStateChange += ShowEpicDelegate;
		m_ShowWingButton.onStateChange += ShowWingDelegate;

		MenuObject.Instance.onCraftingItemOK += On_CraftingItemOK;
		MenuObject.Instance.onCraftingItemFailed += On_CraftingItemFailed;
		MenuObject.Instance.onNotifyItemUpdate += On_NotifyItemUpdate;
		MenuObject.Instance.onNotifyItemDestroy += On_NotifyItemDestroy;
		MenuObject.Instance.onDecomposeGemResult += On_DecomposeGemResult;
	}

	/// <summary>
	/// Shows the money once right away, then subscribes for later changes. This is the only
	/// MenuObject event subscribed in Start.
	/// </summary>
	void Start()
	{
		On_UpdateMoneyInfo();
		MenuObject.Instance.onUpdateMoneyInfo += On_UpdateMoneyInfo;
	}

	void OnDestroy()
	{
		MenuObject.Instance.onCraftingItemOK -= On_CraftingItemOK;
		MenuObject.Instance.onCraftingItemFailed -= On_CraftingItemFailed;
		MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
		MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
		MenuObject.Instance.onDecomposeGemResult -= On_DecomposeGemResult;
		MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
	}

	/// <summary>
	/// Trace: at 0.5 s the circles are half faded in and the item slot is scaled to 0.5. Past 1 s
	/// the value is clamped to 1, so the slot is at scale 0, the glow circles spawn once and the
	/// animation plays. After 10 s StopAnimation ends the craft.
	/// </summary>
	void Update()
	{
		if (m_InCraft)
		{
			m_CraftTime += Time.deltaTime;
			// Dividing by a one-second ramp means the value equals the elapsed seconds until it is
			// clamped.
			float value = m_CraftTime / 1.0f;

			if (value > 1.0f)
			{
				value = 1.0f;
				if (!m_Glow)
				{
					m_Glow = true;
					foreach (Transform t in m_CircleTransform)
					{
						GameObject obj = Instantiate(m_SmallCircle) as GameObject;
						obj.transform.parent = t;
						obj.transform.localPosition = Vector3.zero;
					}

					GameObject obj2 = Instantiate(m_BigCircle) as GameObject;
					obj2.transform.parent = m_CenterTransform;
					obj2.transform.localPosition = Vector3.zero;
				}
			}

			foreach (MeshRenderer mesh in m_CircleMesh)
			{
				mesh.material.SetFloat("_FadeIn", value);
			}

			m_ItemSlot.transform.localScale = Vector3.one * (1.0f - value);


			// The clip is replayed whenever it stops, so it loops from 1 s until the craft ends.
			if (m_CraftTime > 1.0f && !m_CraftAnimation.isPlaying)
			{
				m_CraftAnimation.Play();
			}


			// The craft ends on time alone. The server callbacks only set m_CraftResult and never
			// stop the animation.
			if (m_CraftTime > 10.0f)
			{
				StopAnimation();
			}
		}
	}

	/// <summary>
	/// Called when an item is placed. SetTexts runs before m_ItemInfo is stored, and the HideUI
	/// offset is undone so the details show.
	/// </summary>
	public void On_CraftItemChange(SItemInfo info)
	{
		m_HintText.enabled = false;

		SetTexts(info);

		m_ItemInfo = info;

		m_HideUITransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The !this check catches a destroyed Unity object that the event still references, and
	/// unsubscribes it. The other MenuObject handlers repeat this guard.
	/// </summary>
	public void On_CraftingItemOK()
	{
		if (!this)
		{
			MenuObject.Instance.onCraftingItemOK -= On_CraftingItemOK;
			return;
		}
		m_CraftResult = true;
	}

	public void On_CraftingItemFailed(EServerErrorType reason)
	{
		if (!this)
		{
			MenuObject.Instance.onCraftingItemFailed -= On_CraftingItemFailed;
			return;
		}

		m_CraftResult = false;
	}

	public void On_UpdateMoneyInfo()
	{
		if (!this)
		{
			MenuObject.Instance.onUpdateMoneyInfo -= On_UpdateMoneyInfo;
			return;
		}

		// Both amounts are shown as plain numbers with no grouping.
		m_MoneyGold.Text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.gold);

		m_MoneyCoin.Text = string.Format("{0}", PlayerInfomation.Instance.MoneyInfo.coin);
	}

	/// <summary>
	/// During a craft, an update for the crafted slot refreshes m_ItemInfo and the slot; every
	/// other update goes to the inventory. Outside a craft, the texts are rebuilt for the current
	/// item. The active sub-tab is then notified, checked in the order enchant, extract, wing,
	/// epic.
	/// </summary>
	public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
	{
		if (!this)
		{
			MenuObject.Instance.onNotifyItemUpdate -= On_NotifyItemUpdate;
			return;
		}

		if (m_InCraft && m_ItemInfo.slot == iteminfo.slot)
		{
			m_ItemInfo = iteminfo;
			m_ItemSlot.SetItem(iteminfo);
		}
		else
		{
			m_Inventory.On_NotifyItemUpdate(bagID, iteminfo);
		}

		if (m_ItemInfo != null && !m_InCraft)
		{
			SetTexts(m_ItemInfo);
		}

		if (m_ShowEnchantButton.isChecked)
		{
			m_EnchantPanel.GetComponent<GUI_WeaponEnchant>().On_NotifyItemUpdate(iteminfo);
		}
		else if (m_ShowExtractButton.isChecked)
		{
			m_ExtractPanel.GetComponent<GUI_WeaponExtract>().On_NotifyItemUpdate(iteminfo);
		}
		else if (m_ShowWingButton.isChecked)
		{
			m_WingPanel.GetComponent<GUI_CraftWing>().On_NotifyItemUpdate();
		}
		else if (m_ShowEpicButton.isChecked)
		{
			m_EpicPanel.GetComponent<GUI_CraftEpic>().On_NotifyItemUpdate();
		}
	}

	/// <summary>
	/// Leaves the crafting texts alone and refreshes only the enchant, wing or epic tab, whichever
	/// is checked first.
	/// </summary>
	public void On_NotifyItemDestroy(byte bagID, uint slot, ItemType type)
	{
		if (!this)
		{
			MenuObject.Instance.onNotifyItemDestroy -= On_NotifyItemDestroy;
			return;
		}

		if (m_ShowEnchantButton.isChecked)
		{
			m_EnchantPanel.GetComponent<GUI_WeaponEnchant>().UpdateItems();
		}
		else if (m_ShowWingButton.isChecked)
		{
			m_WingPanel.GetComponent<GUI_CraftWing>().On_NotifyItemUpdate();
		}
		else if (m_ShowEpicButton.isChecked)
		{
			m_EpicPanel.GetComponent<GUI_CraftEpic>().On_NotifyItemUpdate();
		}
	}

	/// <summary>
	/// A successful gem decomposition resets the gem craft panel. Other results change nothing
	/// here.
	/// </summary>
	public void On_DecomposeGemResult(EServerErrorType result)
	{
		if (!this)
		{
			MenuObject.Instance.onDecomposeGemResult -= On_DecomposeGemResult;
			return;
		}

		if (result.Get() == EServerErrorType.ESET_NOERR)
		{
			m_GemCraftPanel.GetComponent<GUI_GemCraft>().Reset();
		}
	}

	private void OnBackDelegate(GameObject uiObj)
	{
		PanelManagerCtrl.MoveBack();
	}

	/// <summary>
	/// The level-5 popup does not stop the rest: the panel still resets, locks and refreshes the
	/// inventory, and checks the craft tab. MoveBackDelegate runs when the popup ends.
	/// </summary>
	private void OnStartDelegate(EZTransition transition)
	{
		if (PlayerInfomation.Instance.Level < 5)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "You can not enter Furnace if you are under Lv5.", MoveBackDelegate);
		}
		LogManager.Log_Debug("OnStartDelegate");
		m_IsActive = true;
		Reset();
		m_Inventory.LockAllSlots();
		m_Inventory.UpdateItem();

		// Set the checkbox active, to show crafting UI
		m_ShowCraftButton.isChecked = true;
	}

	private void OnEndDelegate(EZTransition transition)
	{
		LogManager.Log_Debug("OnEndDelegate");
		m_IsActive = false;
	}
	
	/// <summary>
	/// Ignores the popup result. The null check skips the move if this object was destroyed while
	/// the popup was open.
	/// </summary>
	private void MoveBackDelegate(PopupEndResult res)
	{
		// For currently activeing ui part.
		if (this == null)
		{
			return;
		}
		
		PanelManagerCtrl.MoveBack();
	}

	/// <summary>
	/// The craft key is Schema * 1000 + (level + 1), so a schema-3 item at level 4 reads
	/// CraftingData[3005]. Items missing from WeaponItems keep nextLevel 0 and show LEVEL MAX
	/// unless the unbind tab is active.
	/// </summary>
	private void SetTexts(SItemInfo info)
	{
		RefreshGemLists();

		m_SpecialGemAmount = 0;

		int level = info.level + 1;
		int craftID = 0;
		int nextLevel = 0;

		if (ItemManager.Instance.WeaponItems.ContainsKey(info.ID))
		{
			nextLevel = ItemManager.Instance.WeaponItems[info.ID].NextLevel;
			craftID = ItemManager.Instance.WeaponItems[info.ID].Schema * 1000 + level;
		}

		// Max-level branch: every slot is disabled and the cost is shown as dashes, so no slot can
		// report ready.
		if (nextLevel == 0 && !m_ShowUnbindButton.isChecked)
		{
			// 处于最高级别，改变ItemLevelText，其他归零
			m_ItemLevelText.text = "LEVEL MAX";

			m_Gem1Slot.Disable();
			m_Gem2Slot.Disable();
			m_Gem3Slot.Disable();
			m_Gem4Slot.Disable();
			m_Gem5Slot.Disable();

			int count = GetGemCount(m_SpecialGemList);
			m_SpecGemSlot.Disable();

			m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), "----");

			m_SuccessRateText.text = string.Empty;
		}
		else
		{
			CraftingData data = null;
			if (m_ShowUnbindButton.isChecked)
			{
				m_ItemLevelText.text = string.Empty;

				// Unbind data is indexed by the item's current level (level - 1 equals
				// info.level). Any ring uses entry 101 instead.
				data = DataManager.Instance.UnbindData[level - 1];

				if (ItemManager.Instance.Items[info.ID].Type == (int)ItemType.RING)
				{
					data = DataManager.Instance.UnbindData[101];
				}
			}
			else
			{
				m_ItemLevelText.text = string.Format(Localization.instance.Get("Craft_Level"), info.level, level);
				data = DataManager.Instance.CraftingData[craftID];
			}

			int count = GetGemCount(m_Gem1List);
			m_Gem1Slot.Set(data.Gem1Count, count);
			count = GetGemCount(m_Gem2List);
			m_Gem2Slot.Set(data.Gem2Count, count);
			count = GetGemCount(m_Gem3List);
			m_Gem3Slot.Set(data.Gem3Count, count);
			count = GetGemCount(m_Gem4List);
			m_Gem4Slot.Set(data.Gem4Count, count);
			count = GetGemCount(m_Gem5List);
			m_Gem5Slot.Set(data.Gem5Count, count);

			m_Coin = data.Coin;
			m_CostText.text = string.Format(Localization.instance.Get("Craft_Cost"), m_Coin);
			// Green when the player can afford the cost, red otherwise.
			m_CostText.color = PlayerInfomation.Instance.MoneyInfo.coin >= m_Coin ? Color.green : Color.red;

			if (m_ShowUnbindButton.isChecked)
			{
				m_SuccessRateText.text = string.Empty;
				
				count = GetGemCount(m_SpecialGemList);
				m_SpecGemSlot.Set(data.SpecialGemCount, count);
				m_SpecialGemAddButton.Hide(true);
				m_SpecialGemMinusButton.Hide(true);
			}
			else
			{
				m_SpecialGemAddButton.Hide(true);
				m_SpecialGemMinusButton.Hide(true);

				count = GetGemCount(m_SpecialGemList);
				m_SpecGemSlot.Set(0, count);
				
				// 不需要使用的special gem， 但是需要显示已有数量
				m_SpecialGemUseAmountText.text = string.Empty;

				// Since m_SpecialGemAmount was just set to 0, this is the base rate capped at
				// MaxSuccessRate. For example, a base of 60 with a max of 50 shows 50.
				int rate = data.BaseSuccessRate + data.Probability * m_SpecialGemAmount;
				rate = rate > data.MaxSuccessRate ? data.MaxSuccessRate : rate;
				m_SuccessRateText.text = string.Format(Localization.instance.Get("Craft_Rate"), rate);

				m_Rate = rate;
			}
		}
	}

	private void ResetTexts()
	{
		m_ItemLevelText.text = string.Empty;

		m_Gem1Slot.Disable();
		m_Gem2Slot.Disable();
		m_Gem3Slot.Disable();
		m_Gem4Slot.Disable();
		m_Gem5Slot.Disable();

		m_SpecGemSlot.Disable();

		m_CostText.text = string.Empty;

		m_SuccessRateText.text = string.Empty;
	}

	/// <summary>
	/// Adds up the stack counts. An empty list gives 0.
	/// </summary>
	private int GetGemCount(List<SItemInfo> items)
	{
		int count = 0;
		foreach (SItemInfo info in items)
		{
			count += info.count;
		}
		return count;
	}

	/// <summary>
	/// Opens the buy dialog for the shop item keyed by the clicked button's IdLink Id.
	/// </summary>
	private void BuyGemDelegate(GameObject obj)
	{
		int id = obj.GetComponent<IdLink>().Id;
		ShopItemData data = ItemManager.Instance.ShopItems[id];
		PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg").Set(new ShopItem(data), false);
		PanelManagerCtrl.ShowDialog("Buy_Dlg");
	}

	/// <summary>
	/// Checks in this order: an item is in the slot, a further upgrade exists (unless unbinding),
	/// the player meets the next item's level, every gem slot is ready, and the player has enough
	/// coin. The upgrade check returns silently, the later ones show a popup, and passing all of
	/// them opens the confirmation.
	/// </summary>
	private void CraftDelegate(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		if (button != null)
		{
			if (m_ItemSlot.ItemInfo != null)
			{
				int nextLevel = 0;
				if (ItemManager.Instance.WeaponItems.ContainsKey(m_ItemInfo.ID))
				{
					nextLevel = ItemManager.Instance.WeaponItems[m_ItemInfo.ID].NextLevel;
				}

				// NextLevel 0 means there is no further upgrade; unbind uses its own table.
				if (nextLevel == 0 && !m_ShowUnbindButton.isChecked)
				{
					return;
				}

				int levelReq = 0;
				ItemData data = null;
				// NextLevel is used as the item ID of the upgraded item. An ID missing from Items
				// leaves levelReq at 0.
				if (ItemManager.Instance.Items.TryGetValue(nextLevel, out data))
				{
					levelReq = data.LevelRequirement;
				}

				if (PlayerInfomation.Instance.Level < levelReq && !m_ShowUnbindButton.isChecked)
				{
					GUI_PopUpManager.Instance.ShowErrorPopup("Warning", Localization.instance.Get("Warn_CraftLevelBeyond"));
					return;
				}

				if (!m_Gem1Slot.isReady || !m_Gem2Slot.isReady || !m_Gem3Slot.isReady
					|| !m_Gem4Slot.isReady || !m_Gem5Slot.isReady || !m_SpecGemSlot.isReady)
				{
					GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eItemCraftError_GemError"));
					return;
				}

				if (PlayerInfomation.Instance.MoneyInfo.coin < m_Coin)
				{
					GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("eItemCraftError_NotEnoughMoneny"));
					return;
				}
				
				ShowWarning();
			}
		}
	}

	/// <summary>
	/// Sorts the stacks smallest first and takes whole stacks until one covers the rest. For
	/// example, a target of 5 with stacks of 2, 4 and 10 adds (2-stack slot, 2) then (4-stack slot,
	/// 3). If the stacks hold fewer than the target, every stack is added. The sort reorders the
	/// caller's list in place.
	/// </summary>
	private void AddGemInfoToList(List<SItemInfo> list, int targetCount, ref vectorSCraftingGeminfo gemList)
	{
		if (targetCount <= 0)
		{
			// invalid amount.
			return;
		}

		// prior use count small item.
		list.Sort((SItemInfo a, SItemInfo b) =>
		{
			return a.count.CompareTo(b.count);
		});

		int remained = targetCount;
		foreach (SItemInfo info in list)
		{
			SCraftingGeminfo gemInfo = new SCraftingGeminfo();
			// When remained minus this stack is 0 or less, this stack finishes the target, so only
			// the remainder is taken.
			if (remained - info.count <= 0)
			{
				gemInfo.count = (uint)remained;
				gemInfo.slot = (uint)info.slot;
				gemList.Add(gemInfo);
				break;
			}
			else
			{
				gemInfo.count = (uint)info.count;
				gemInfo.slot = (uint)info.slot;
				gemList.Add(gemInfo);
				remained -= info.count;
			}
		}
	}

	/// <summary>
	/// Rebuilds all six lists from the current bag, keyed by item ID. Items of any other ID are
	/// ignored.
	/// </summary>
	private void RefreshGemLists()
	{
		m_Gem1List.Clear();
		m_Gem2List.Clear();
		m_Gem3List.Clear();
		m_Gem4List.Clear();
		m_Gem5List.Clear();
		m_SpecialGemList.Clear();

		foreach (SItemInfo info in MenuObject.Instance.GetCurrentBagItemList())
		{
			switch (info.ID)
			{
				case (int)ItemID.ID_CRAFTING_RED_GEM:
					m_Gem1List.Add(info);
					break;
				case (int)ItemID.ID_CRAFTING_BLUE_GEM:
					m_Gem2List.Add(info);
					break;
				case (int)ItemID.ID_CRAFTING_YELLOW_GEM:
					m_Gem3List.Add(info);
					break;
				case (int)ItemID.ID_CRAFTING_WHITE_GEM:
					m_Gem4List.Add(info);
					break;
				case (int)ItemID.ID_CRAFTING_BLUE2_GEM:
					m_Gem5List.Add(info);
					break;
				case (int)ItemID.ID_CRAFTING_SPECIAL_GEM:
					m_SpecialGemList.Add(info);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Hides the details, spawns the bubble effect, plays the sound, locks input and sets the UI
	/// camera's event mask to 0 so no UI takes events until StopAnimation restores the cached mask.
	/// </summary>
	private void StartAnimation()
	{
		m_InCraft = true;
		m_CraftTime = 0.0f;
		m_Glow = false;

		HideUI();

		GameObject vfx = Instantiate(m_BubbleVFX) as GameObject;
		vfx.transform.parent = m_CenterTransform;
		vfx.transform.localPosition = Vector3.zero;

		SoundManager.Instance.UISounds.Play("FurnaceCRAFT", gameObject);

		UIManager.instance.LockInput();
		
		NGUICamera uiCamera = GameCamera.mainUI.GetComponent<NGUICamera>();
		m_LMCache = uiCamera.eventReceiverMask;
		uiCamera.eventReceiverMask = 0;
	}

	/// <summary>
	/// Undoes StartAnimation's locks and layout changes, re-registers the inventory callbacks that
	/// ProcessCraft cancelled, and pushes m_ItemInfo to the item bag view. On success it shows the
	/// effect, then either calls Reset for unbind or posts the craft state; on failure it shows an
	/// error popup.
	/// </summary>
	private void StopAnimation()
	{
		m_InCraft = false;

		foreach (MeshRenderer mesh in m_CircleMesh)
		{
			mesh.material.SetFloat("_FadeIn", 0.0f);
		}

		m_CraftAnimation.Stop();
		UIManager.instance.UnlockInput();
		
		NGUICamera uiCamera = GameCamera.mainUI.GetComponent<NGUICamera>();
		uiCamera.eventReceiverMask = m_LMCache;

		m_Inventory.RegisterCallBack();

		m_HideUITransform.localPosition = Vector3.zero;
		m_ItemSlot.transform.localScale = Vector3.one;

		m_Inventory.On_NotifyItemUpdate((byte)ContainerID.CI_ITEMBAG, m_ItemInfo);

		if (m_CraftResult)
		{
			SoundManager.Instance.UISounds.Play("Furnace-Success", gameObject);
			SetTexts(m_ItemInfo);

			GameObject vfx = Instantiate(m_SuccessVFX) as GameObject;
			vfx.transform.parent = m_CenterTransform;
			vfx.transform.localPosition = Vector3.zero;

			if (m_ShowUnbindButton.isChecked)
			{
				Reset();
			}
			else
			{
				GUI_PostState.Instance.PostCraftState(m_ItemInfo);
			}
		}
		else
		{
			SoundManager.Instance.UISounds.Play("Furnace-Failure", gameObject);
			SetTexts(m_ItemInfo);

			GameObject vfx = Instantiate(m_FailedVFX) as GameObject;
			vfx.transform.parent = m_CenterTransform;
			vfx.transform.localPosition = Vector3.zero;

			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_CraftFailed"));
		}
	}
	
	/// <summary>
	/// Confirm shows the final warning again through ShowWarning. The null check skips a destroyed
	/// object.
	/// </summary>
	private void WarningPopupDelegate(PopupEndResult res)
	{
		// For currently activeing ui part.
		if (this == null)
		{
			return;
		}
		
		if (res == PopupEndResult.Confirm)
		{
			ShowWarning();
		}
	}

	/// <summary>
	/// Both confirmations end in FinalWarningPopupDelegate. The upgrade one formats m_Rate into its
	/// message.
	/// </summary>
	private void ShowWarning()
	{
		if (m_ShowUnbindButton.isChecked)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(Localization.instance.Get("WARNING"), Localization.instance.Get("Confirm_Unbind"), FinalWarningPopupDelegate);
		}
		else
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(Localization.instance.Get("WARNING"), string.Format(Localization.instance.Get("Confirm_Craft"), m_Rate), FinalWarningPopupDelegate);
		}
	}

	private void FinalWarningPopupDelegate(PopupEndResult res)
	{
		// For currently activeing ui part.
		if (this == null)
		{
			return;
		}

		if (res == PopupEndResult.Confirm)
		{
			ProcessCraft();
		}
	}

	/// <summary>
	/// Reads the same table entry SetTexts used, turns each requirement into bag slot and count
	/// pairs from the last RefreshGemLists, and cancels inventory callbacks. It then sends the
	/// unbind or crafting request for the item in m_ItemSlot and starts the animation.
	/// </summary>
	private void ProcessCraft()
	{
		LogManager.Log_Debug("CRAFT!!");
		
		int nextLevel = m_ItemInfo.level + 1;

		// Get specific craft info data.
		CraftingData data;
		
		if (m_ShowUnbindButton.isChecked)
		{
			data = DataManager.Instance.UnbindData[nextLevel - 1];

			if (ItemManager.Instance.Items[m_ItemInfo.ID].Type == (int)ItemType.RING)
			{
				data = DataManager.Instance.UnbindData[101];
			}
		}
		else
		{
			int craftId = 0;
			craftId = ItemManager.Instance.WeaponItems[m_ItemInfo.ID].Schema * 1000 + nextLevel;
			data = DataManager.Instance.CraftingData[craftId];
		}

		vectorSCraftingGeminfo gemList = new vectorSCraftingGeminfo();

		AddGemInfoToList(m_Gem1List, data.Gem1Count, ref gemList);
		AddGemInfoToList(m_Gem2List, data.Gem2Count, ref gemList);
		AddGemInfoToList(m_Gem3List, data.Gem3Count, ref gemList);
		AddGemInfoToList(m_Gem4List, data.Gem4Count, ref gemList);
		AddGemInfoToList(m_Gem5List, data.Gem5Count, ref gemList);

		if (m_ShowUnbindButton.isChecked)
		{
			// for unbind, we have specific number of spec gem
			AddGemInfoToList(m_SpecialGemList, data.SpecialGemCount, ref gemList);
		}
		else
		{
			// For upgrades the special gem count is the player's chosen amount, which is 0 unless
			// the add button raised it.
			AddGemInfoToList(m_SpecialGemList, m_SpecialGemAmount, ref gemList);
		}

		foreach (SCraftingGeminfo info in gemList)
		{
			LogManager.Log_Debug("Slot " + info.slot);
			LogManager.Log_Debug("Count " + info.count);
		}

		LogManager.Log_Debug("Item to craft, slot: " + m_ItemSlot.ItemInfo.slot);

		m_Inventory.CancelCallBack();
		
		if (m_ShowUnbindButton.isChecked)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnbindItem((uint)m_ItemSlot.ItemInfo.slot, gemList));
		}
		else
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CraftingItem((uint)m_ItemSlot.ItemInfo.slot, gemList));
		}
		
		StartAnimation();
	}

	/// <summary>
	/// Levels above 10 are ignored. maxValue is the count at which the rate reaches its cap: a base
	/// of 50, max of 80 and step of 10 give (80 + 1 - 50) / 10 = 3. The amount also cannot go above
	/// the special gems owned. The table is read by nextLevel alone.
	/// </summary>
	private void AddSpecialGemDelegate(IUIObject obj)
	{
		int nextLevel = m_ItemSlot.ItemInfo.level + 1;
		if (nextLevel > 10)
		{
			return;
		}

		CraftingData data = DataManager.Instance.CraftingData[nextLevel];
		int maxValue = (data.MaxSuccessRate + 1 - data.BaseSuccessRate) / data.Probability;

		if (m_SpecialGemAmount < maxValue && m_SpecialGemAmount < GetGemCount(m_SpecialGemList))
		{
			m_SpecialGemAmount++;
			m_SpecialGemUseAmountText.text = m_SpecialGemAmount.ToString();
			int rate = data.BaseSuccessRate + data.Probability * m_SpecialGemAmount;
			rate = rate > data.MaxSuccessRate ? data.MaxSuccessRate : rate;
			m_SuccessRateText.text = string.Format(Localization.instance.Get("Craft_Rate"), rate);

			m_Rate = rate;
		}
	}

	/// <summary>
	/// Steps the amount down to no less than 0 and recomputes the capped rate the same way.
	/// </summary>
	private void MinusSpecialGemDelegate(IUIObject obj)
	{
		int nextLevel = m_ItemSlot.ItemInfo.level + 1;
		if (nextLevel > 10)
		{
			return;
		}

		int count = GetGemCount(m_SpecialGemList);

		if (m_SpecialGemAmount > 0)
		{
			m_SpecialGemAmount--;
			m_SpecialGemUseAmountText.text = m_SpecialGemAmount.ToString();
			CraftingData data = DataManager.Instance.CraftingData[nextLevel];
			int rate = data.BaseSuccessRate + data.Probability * m_SpecialGemAmount;
			rate = rate > data.MaxSuccessRate ? data.MaxSuccessRate : rate;
			m_SuccessRateText.text = string.Format(Localization.instance.Get("Craft_Rate"), rate);
			m_Rate = rate;
		}
	}

	/// <summary>
	/// Moves the details 1500 units up, out of view. Callers restore them by setting localPosition
	/// back to zero.
	/// </summary>
	private void HideUI()
	{
		m_HideUITransform.localPosition = new Vector3(0, 1500.0f, 0);
	}

	/// <summary>
	/// Only the checked state acts. Inventory view 1 is used by every tab except gem craft, which
	/// uses view 5. Craft and unbind share m_CraftPanel and differ only in their texts and in the
	/// unbind checkbox that other methods read.
	/// </summary>
	private void ShowCraftDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_CraftPanel.BringIn();

			Reset();
			m_ButtonText.text = Localization.instance.Get("CRAFT");
			m_HintText.text = Localization.instance.Get("Craft_Hint");
			m_TipText.text = Localization.instance.Get("Craft_TipUpgrade");
		}
	}

	/// <summary>
	/// Unlike the craft and unbind tabs, it does not Reset or change the button and hint texts.
	/// </summary>
	private void ShowGemCraftDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(5);
			m_CraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_GemCraftPanel.BringIn();
		}
	}

	/// <summary>
	/// Same layout as the craft tab, with the unbind texts.
	/// </summary>
	private void ShowUnbindDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_CraftPanel.BringIn();

			Reset();
			m_ButtonText.text = Localization.instance.Get("Craft_Unbind");
			m_HintText.text = Localization.instance.Get("Craft_Hint2");
			m_TipText.text = Localization.instance.Get("Craft_TipUnbind");
		}
	}

	private void ShowExchantDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_CraftPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_EnchantPanel.BringIn();
		}
	}

	private void ShowExtractDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_CraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_ExtractPanel.BringIn();
		}
	}

	private void ShowEpicDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_CraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_WingPanel.Dismiss();
			m_EpicPanel.BringIn();
		}
	}

	private void ShowWingDelegate(bool value)
	{
		if (value)
		{
			m_Inventory.SwitchTo(1);
			m_GemCraftPanel.Dismiss();
			m_CraftPanel.Dismiss();
			m_EnchantPanel.Dismiss();
			m_ExtractPanel.Dismiss();
			m_EpicPanel.Dismiss();
			m_WingPanel.BringIn();
		}
	}

	/// <summary>
	/// Clears the slot and m_ItemInfo, hides the details, refills the gem lists, blanks the texts
	/// and shows the hint again, leaving the panel waiting for an item.
	/// </summary>
	private void Reset()
	{
		m_ItemSlot.Reset();
		HideUI();
		RefreshGemLists();

		m_ItemInfo = null;

		ResetTexts();
		m_HintText.enabled = true;
	}
}
