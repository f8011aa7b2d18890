/*
 * Represents one item icon in an inventory or equipment grid and turns clicks, double-clicks and
 * drag events into server requests. Set fills the icon, rarity background, special-star and
 * worn-out markers from an SItemInfo and ItemData, and stores the item, count and double-click
 * permission that later handlers check. The parent slot, held in m_Slot, supplies GridSlotId and
 * IsEquipSlot, so most handlers expect Slot to be set first. Double-click picks an action by
 * m_ItemType: opening a chest, using a booster or consumable, equipping through CheckBound and
 * FindEmptySlot, or unequipping. Confirmation popups call back into private delegates, which send
 * the request only for the chosen result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GUI_DraggableItem : MonoBehaviour
{
	[SerializeField]
	private ItemType m_ItemType = ItemType.ANY;
	public GameObject m_Icon;
	public UIPicture m_IconBG;
	public UIPicture m_SpecialStar;
	public UIPicture m_WearOutPic;
	[SerializeField]
	private SpriteText m_CountText;
	private Transform m_Slot;
	private int m_Count = 1;
	private SItemInfo m_ItemInfo;
	private float m_CurrentClickTime;
	private bool m_CanDoubleClick;
	private const float m_DoubleClickInterval = 0.5f;
	/// <summary>
	/// Indexed by (int)ItemType, this gives the first equipment slot FindEmptySlot tries for that
	/// type, or -1 for types with no entry. For example, index 5 starts at 11.
	/// </summary>
	private static int[] TargetSlot = new int[]
	{
		-1,
		0,
		2,
		4,
		5,
		11,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		7,
		-1,
		-1,
		-1,
		6
	};
	/// <summary>
	/// Holds the last slot FindEmptySlot tries, indexed the same way as TargetSlot. Index 5
	/// searches 11 through 15, and a type whose start and end match has a single slot.
	/// </summary>
	private static int[] TargetSlotMax = new int[]
	{
		-1,
		1,
		3,
		4,
		5,
		15,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		7,
		-1,
		-1,
		-1,
		6
	};
	public ItemType ItemType
	{
		get
		{
			return this.m_ItemType;
		}
		private set
		{
			this.m_ItemType = value;
		}
	}
	public Transform Slot
	{
		get
		{
			return this.m_Slot;
		}
		set
		{
			// The old slot's ItemChild is cleared before the move so it no longer points at this
			// item. The new slot is not told here; only this item's transform is reparented under
			// it.
			if (this.m_Slot != null)
			{
				this.m_Slot.GetComponent<GUI_ItemEquipSlot>().ItemChild = null;
			}
			this.m_Slot = value;
			base.transform.parent = this.m_Slot;
		}
	}
	public int Count
	{
		get
		{
			return this.m_Count;
		}
		set
		{
			// Keeps the label in step with the count. RemoveCount also goes through this setter,
			// so the text updates after removals.
			this.m_Count = value;
			if (this.m_CountText != null)
			{
				this.m_CountText.Text = this.m_Count.ToString();
			}
		}
	}
	public SItemInfo ItemInfo
	{
		get
		{
			return this.m_ItemInfo;
		}
		set
		{
			this.m_ItemInfo = value;
		}
	}
	private void Awake()
	{
		if (this.m_ItemType != ItemType.GEM)
		{
			UIButton component = base.gameObject.GetComponent<UIButton>();
		}
	}
	public void Set(SItemInfo item, ItemData data, bool canDoubleclick)
	{
		if (this.m_Icon != null)
		{
			MenuObject.Instance.LoadIcon(item, data, this.m_Icon);
		}
		ItemType type = (ItemType)data.Type;
		// Rarity background and markers apply only to these five equipment types and are left
		// unchanged for other types. Every type still gets its count and info set below.
		if (type == ItemType.WEAPON || type == ItemType.RING || type == ItemType.NECKLACE || type == ItemType.BELT || type == ItemType.WING)
		{
			// Flags are tested in priority order, with Epic over Blue and Blue over Set. Blue with
			// Set gives EnhanceSet, Set alone gives Set, and no flag gives Normal.
			if ((item.flag & (int)ItemFlag.ItemFlag_Epic) > 0)
			{
				this.m_IconBG.SetColor(ItemColor.Epic);
			}
			else if ((item.flag & (int)ItemFlag.ItemFlag_Blue) > 0)
			{
				if ((item.flag & (int)ItemFlag.ItemFlag_Set) > 0)
				{
					this.m_IconBG.SetColor(ItemColor.EnhanceSet);
				}
				else
				{
					this.m_IconBG.SetColor(ItemColor.Enhance);
				}
			}
			else if ((item.flag & (int)ItemFlag.ItemFlag_Set) > 0)
			{
				this.m_IconBG.SetColor(ItemColor.Set);
			}
			else
			{
				this.m_IconBG.SetColor(ItemColor.Normal);
			}
			if (this.m_SpecialStar != null)
			{
				if (item.specialproperty.Count > 0)
				{
					this.m_SpecialStar.Hide(false);
				}
				else
				{
					this.m_SpecialStar.Hide(true);
				}
			}
			if (this.m_WearOutPic != null)
			{
				bool worn = false;
				// Only the first durability attribute counts, because the loop stops there. The
				// item is marked worn when that value is 0; with no durability attribute the
				// marker stays hidden.
				foreach (SItemAttributeInfo current in item.property)
				{
					if (current.attrID == SItemAttribTypeEnum.SITEMATTR_DURABILITY)
					{
						if (current.attrVal == 0)
						{
							worn = true;
						}
						break;
					}
				}
				this.m_WearOutPic.Hide(!worn);
			}
		}
		// Goes through the Count setter so the label text refreshes.
		this.Count = item.count;
		this.ItemInfo = item;
		this.m_CanDoubleClick = canDoubleclick;
	}
	public void OnEZDragDrop(EZDragDropParams parms)
	{
		switch (parms.evt)
		{
		case EZDragDropEvent.Rejected:
			// A rejected drop that came from a different button is passed on to the parent slot to
			// handle. A rejected drag of this item's own button is not rerouted.
			// ShowTooltip(false) runs in both cases.
			if (parms.dragObj != base.GetComponent<UIButton>() && this.m_Slot != null)
			{
				LogManager.Log_Info("Reroute to slot.");
				this.m_Slot.GetComponent<GUI_ItemEquipSlot>().OnEZDragDrop(parms);
			}
			this.ShowTooltip(false);
			break;
		case EZDragDropEvent.Started:
			this.ShowTooltip(true);
			break;
		}
	}
	public void RemoveCount(int i)
	{
		// Subtracts only when enough remain; otherwise it logs an error and leaves the count
		// unchanged. For example, Count 3 with RemoveCount(5) logs and keeps 3.
		if (this.Count >= i)
		{
			this.Count -= i;
			return;
		}
		Debug.LogError("Can't remove this much!");
	}
	private void ShowTooltip(bool isOn)
	{
		// Items that cannot be double-clicked, have no info, or sit in an equipment slot never
		// change the selection. Otherwise on selects this item's type and off resets the selection
		// to ANY.
		if (!this.m_CanDoubleClick || this.ItemInfo == null || this.m_Slot.GetComponent<GUI_ItemEquipSlot>().IsEquipSlot)
		{
			return;
		}
		if (isOn)
		{
			MenuObject.Instance.On_UserSelectItem(this.m_ItemType);
		}
		else
		{
			MenuObject.Instance.On_UserSelectItem(ItemType.ANY);
		}
	}
	public void OnSelect(bool isOn)
	{
		this.ShowTooltip(isOn);
	}
	private void OnBoosterSurePopUpCloseEvent(PopupEndResult result)
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null. A popup
		// that closes after this item is gone therefore sends nothing; the other popup delegates
		// rely on the same check.
		if (this == null)
		{
			return;
		}
		if (result == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UseItem(2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
		}
	}
	/// <summary>
	/// Returns true when the double-click is handled here: a popup was shown, or the item data is
	/// unknown, in which case nothing is sent. Returns false when the caller should use the booster
	/// straight away; items in an equipment slot always return false.
	/// </summary>
	private bool CheckBoosterReplace()
	{
		if (this.m_Slot.GetComponent<GUI_ItemEquipSlot>().IsEquipSlot)
		{
			return false;
		}
		ItemData itemData;
		if (!ItemManager.Instance.Items.TryGetValue(this.m_ItemInfo.ID, out itemData))
		{
			return true;
		}
		foreach (SItemInfo current in MenuObject.Instance.GetCurrentEquipmentList())
		{
			// Only filled equipment entries in slots 17 to 21 are compared with the new booster.
			if (current.slot >= 17 && current.slot <= 21 && current.count > 0)
			{
				ItemData itemData2 = null;
				if (ItemManager.Instance.Items.TryGetValue(current.ID, out itemData2))
				{
					// For the same SubType, a higher Id asks to replace and a lower or equal Id
					// shows an error. Either case ends the search.
					if (itemData2.SubType == itemData.SubType)
					{
						if (itemData.Id > itemData2.Id)
						{
							GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_BoosterReplace"), new PopUpEndEvent(this.OnBoosterSurePopUpCloseEvent));
						}
						else
						{
							GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "You already have a more powerful booster!", null);
						}
						return true;
					}
					// SubType 5 conflicts with SubTypes 2, 3 and 4 in both directions, so these
					// pairs also ask for replacement.
					if ((itemData.SubType == 5 && (itemData2.SubType == 2 || itemData2.SubType == 3 || itemData2.SubType == 4)) || (itemData2.SubType == 5 && (itemData.SubType == 2 || itemData.SubType == 3 || itemData.SubType == 4)))
					{
						GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_BoosterReplace"), new PopUpEndEvent(this.OnBoosterSurePopUpCloseEvent));
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Scans from TargetSlot to TargetSlotMax for the first index missing from EquipmentDict. If
	/// every slot in range is taken, the start of the range is returned; a type mapped to -1 yields
	/// -1.
	/// </summary>
	private int FindEmptySlot(ItemType _type)
	{
		int slot = GUI_DraggableItem.TargetSlot[(int)_type];
		int lastSlot = GUI_DraggableItem.TargetSlotMax[(int)_type];
		Dictionary<int, SItemInfo> equipmentDict = PlayerInfomation.Instance.EquipmentDict;
		for (int i = slot; i <= lastSlot; i++)
		{
			if (!equipmentDict.ContainsKey(i))
			{
				slot = i;
				break;
			}
		}
		return slot;
	}
	public void OnClick()
	{
		if (this.m_ItemInfo != null && this.Slot != null)
		{
			// Uses bag ID 1 for items in an equipment slot and 2 for the bag. The same 2 is passed
			// to the use, equip, open and renew requests in this class.
			int bagID = (!this.Slot.GetComponent<GUI_ItemEquipSlot>().IsEquipSlot) ? 2 : 1;
			MenuObject.Instance.On_UserClickItem(this.m_ItemInfo, bagID);
		}
	}
	public void OnDoubleClick()
	{
		// Double-click acts only in the home panel's bag view (the inventory).
		if (PanelManagerCtrl.CurrentPanel.name != "PlayerHome_Panel")
		{
			return;
		}
		if (PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt != GUI_Home.currentOption.eBag)
		{
			return;
		}
		if (!this.m_CanDoubleClick)
		{
			return;
		}
		LogManager.Log_Info("DoubleClicked!");
		if (this.m_Slot != null && this.m_Slot.GetComponent<GUI_ItemEquipSlot>() != null)
		{
			if (this.m_ItemType == ItemType.TREASURE)
			{
				// Fewer than 4 free bag places (capacity minus held entries) triggers a warning
				// before opening. For example, capacity 40 with 37 entries leaves 3 and warns.
				if (PlayerInfomation.Instance.BagCapacity - PlayerInfomation.Instance.PlayerBagItemDict.Count < 4)
				{
					GUI_PopUpManager.Instance.ShowSimplePopup(Localization.instance.Get("WARNING"), Localization.instance.Get("Warn_ChestOpen"), new PopUpEndEvent(this.TreasureBoxOpenPopupDelegate));
				}
				else
				{
					GUI_PopUpManager.Instance.ShowWaitPopup();
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.OpenTreasureBox(2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
				}
			}
			else if (this.m_ItemType == ItemType.BOOSTER)
			{
				if (!this.CheckBoosterReplace())
				{
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UseItem(2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
				}
			}
			else if (this.m_ItemType == ItemType.ENERGY)
			{
				// Energy and VIP items are identified by ItemInfo.slot, not by the grid slot ID
				// that chests and boosters use.
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UseItem(2, (uint)this.ItemInfo.slot));
			}
			else if (this.m_ItemType == ItemType.VIP)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UseItem(2, (uint)this.ItemInfo.slot));
			}
			else if (this.m_ItemType == ItemType.ITEMSKIN)
			{
				GUI_WeaponSkinSlot.Show(this.m_ItemInfo.slot, this.m_ItemInfo.ID);
			}
			else if (this.m_ItemType == ItemType.GEM || this.m_ItemType == ItemType.MATERIAL)
			{
				return;
			}
			else if (this.m_ItemType == ItemType.WALLPAPER || this.m_ItemType == ItemType.FLOOR || this.m_ItemType == ItemType.HOMEITEM || this.m_ItemType == ItemType.HOMESET)
			{
				return;
			}
			else
			{
				// Bag items go through CheckBound to be equipped, while items already in an
				// equipment slot are unequipped.
				if (!this.m_Slot.GetComponent<GUI_ItemEquipSlot>().IsEquipSlot)
				{
					this.CheckBound();
				}
				else
				{
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnequipItem((byte)this.ItemInfo.slot, 2, 65535u));
				}
			}
		}
	}
	private void CheckBound()
	{
		// Expired rentals are checked before binding. An item with flag bit 4 whose valid time has
		// passed gets the renew popup and is not equipped. An item without bit 1 gets a binding
		// confirmation, and anything else, including other types, is equipped at once.
		if (this.m_ItemType == ItemType.WEAPON || this.m_ItemType == ItemType.BELT || this.m_ItemType == ItemType.NECKLACE || this.m_ItemType == ItemType.RING || this.m_ItemType == ItemType.WING || this.m_ItemType == ItemType.AVATAR)
		{
			if ((this.m_ItemInfo.flag & 4) > 0 && SyncTime.GetLeftTime(this.m_ItemInfo.validTime).TotalSeconds < 0.0)
			{
				// Rent data is keyed by the ID rounded down to a multiple of 100, plus 1; for
				// example, ID 12345 looks up 12301.
				ShopItemRentData shopItemRentData = ItemManager.Instance.ShopRentItems[this.m_ItemInfo.ID / 100 * 100 + 1];
				string oneDayPrice = (shopItemRentData.BaseCost * shopItemRentData.onedaysTime).ToString();
				string sevenDayPrice = (shopItemRentData.BaseCost * shopItemRentData.sevendaysTime).ToString();
				// Currency type 1 gets the plain gold marker, and other types get the same marker
				// wrapped in a colour tag.
				if (shopItemRentData.CurrencyType == 1)
				{
					oneDayPrice = "#$Gold#" + oneDayPrice;
					sevenDayPrice = "#$Gold#" + sevenDayPrice;
				}
				else
				{
					oneDayPrice = "[ffdd00]#$Gold#[-]" + oneDayPrice;
					sevenDayPrice = "[ffdd00]#$Gold#[-]" + sevenDayPrice;
				}
				GUI_PopUpManager.Instance.ShowAltPopup(string.Empty, string.Format(Localization.instance.Get("Confirm_RenewItem"), oneDayPrice, sevenDayPrice), "CANCEL", "1 DAY", "7 DAYS", new PopUpEndEvent(this.RentRenewPopupDelegate));
				return;
			}
			if ((this.m_ItemInfo.flag & 1) == 0)
			{
				GUI_PopUpManager.Instance.ShowSimplePopup("Binding", Localization.instance.Get("Confirm_Bind"), new PopUpEndEvent(this.BoundCheckPopupDelegate));
				return;
			}
		}
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipItem((byte)this.FindEmptySlot(this.m_ItemType), 2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
	}
	private void BoundCheckPopupDelegate(PopupEndResult res)
	{
		if (this == null)
		{
			return;
		}
		// Sends the equip request only on OK, into the same empty slot CheckBound would choose.
		if (res == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipItem((byte)this.FindEmptySlot(this.m_ItemType), 2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
		}
	}
	private void TreasureBoxOpenPopupDelegate(PopupEndResult res)
	{
		if (this == null)
		{
			return;
		}
		if (res == PopupEndResult.OK)
		{
			GUI_PopUpManager.Instance.ShowWaitPopup();
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.OpenTreasureBox(2, this.m_Slot.GetComponent<GUI_ItemEquipSlot>().GridSlotId));
		}
	}
	private void RentRenewPopupDelegate(PopupEndResult res)
	{
		if (this == null)
		{
			return;
		}
		// OK renews with a last argument of 1 and ALT with 0. Any other result sends nothing.
		if (res == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RenewItem(2, this.m_ItemInfo.slot, 1));
		}
		else if (res == PopupEndResult.ALT)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RenewItem(2, this.m_ItemInfo.slot, 0));
		}
	}
}
