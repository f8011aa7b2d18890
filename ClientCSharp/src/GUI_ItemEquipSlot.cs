using UnityEngine;

/// <summary>
/// One cell of an item screen: a bag grid cell or an equipment slot. It holds at most one item icon
/// (a GUI_DraggableItem child) and takes the icons dropped on it. A drop becomes the equip, unequip
/// or swap request; the dragged icon goes back to where it was and the screen redraws the slots
/// when the server's swap notice arrives.
/// </summary>
public class GUI_ItemEquipSlot : MonoBehaviour
{
	/// <summary>
	/// Equipment part (or home slot) this slot stands for; negative for plain grid cells.
	/// </summary>
	[SerializeField]
	private int m_SlotId = -1;
	[SerializeField]
	private bool m_IsEquipSlot;
	/// <summary>
	/// Item type an equipment slot takes; also the type that lights it up while such an item is
	/// selected.
	/// </summary>
	[SerializeField]
	private ItemType m_ItemType = ItemType.ANY;
	[SerializeField]
	private UIPicture m_HighLight;

	private Transform m_ItemChild;
	/// <summary>
	/// The held item's own slot in its bag (for an equipment slot, its equipment part).
	/// </summary>
	private uint m_GridSlotId;
	private bool m_Locked;

	// Equip request that waits for the bind confirmation.
	private int m_PendingPart;
	private uint m_PendingBagSlot;

	public int SlotId
	{
		get { return m_SlotId; }
	}

	public bool IsEquipSlot
	{
		get { return m_IsEquipSlot; }
	}

	public ItemType ItemType
	{
		get { return m_ItemType; }
	}

	public uint GridSlotId
	{
		get { return m_GridSlotId; }
	}

	/// <summary>
	/// A locked slot takes no drops and gives none (the bag shown beside the furnace is only a
	/// source to drag from).
	/// </summary>
	public bool Locked
	{
		get { return m_Locked; }
		set { m_Locked = value; }
	}

	/// <summary>
	/// Cleared by GUI_DraggableItem when its icon moves to another slot.
	/// </summary>
	public Transform ItemChild
	{
		get { return m_ItemChild; }
		set { m_ItemChild = value; }
	}

	public bool HasItem
	{
		get { return m_ItemChild != null; }
	}

	void Start()
	{
		HighLight(false);
	}

	/// <summary>
	/// Puts an item icon into this slot, replacing the one it held; slot is the item's own bag slot.
	/// </summary>
	public void SetChild(Transform child, int slot)
	{
		if (m_ItemChild != null && m_ItemChild != child)
		{
			DestroyChild();
		}
		GUI_DraggableItem item = child.GetComponent<GUI_DraggableItem>();
		if (item != null)
		{
			// Reparents the icon and clears the slot it came from.
			item.Slot = transform;
		}
		else
		{
			child.parent = transform;
		}
		// Slightly in front of the slot so the icon draws over it.
		child.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
		m_ItemChild = child;
		m_GridSlotId = (uint)slot;
	}

	public void DestroyChild()
	{
		if (m_ItemChild != null)
		{
			Destroy(m_ItemChild.gameObject);
		}
		m_ItemChild = null;
	}

	public void HighLight(bool isOn)
	{
		if (m_HighLight != null)
		{
			m_HighLight.Hide(!isOn);
		}
	}

	public void OnEZDragDrop(EZDragDropParams parms)
	{
		switch (parms.evt)
		{
		// Also what the icon lying in this slot passes on when another icon is dropped on it.
		case EZDragDropEvent.Dropped:
			HandleDroppedCase(parms);
			break;
		}
	}

	private void HandleDroppedCase(EZDragDropParams parms)
	{
		GUI_DraggableItem dragItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		GUI_ItemEquipSlot from = null;
		if (dragItem != null && dragItem.Slot != null)
		{
			from = dragItem.Slot.GetComponent<GUI_ItemEquipSlot>();
		}
		parms.dragObj.CancelDrag();

		if (from == null || from == this || m_Locked || from.Locked || dragItem.ItemInfo == null)
		{
			return;
		}
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on slot " + name);

		if (m_IsEquipSlot)
		{
			// An equipment slot takes only its own item type.
			if (dragItem.ItemType != m_ItemType)
			{
				return;
			}
			if (from.IsEquipSlot)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SwapItem(GUI_Inventory.EquipmentBag, (uint)from.SlotId, (uint)m_SlotId));
			}
			else
			{
				Equip(dragItem, m_SlotId, from.GridSlotId);
			}
		}
		else if (from.IsEquipSlot)
		{
			// Dropped on a bag item of the same type, that item is equipped in its place and the
			// server swaps the two; otherwise the item goes to the first free bag slot (65535).
			GUI_DraggableItem bagItem = HasItem ? m_ItemChild.GetComponent<GUI_DraggableItem>() : null;
			if (bagItem != null && bagItem.ItemInfo != null && bagItem.ItemType == dragItem.ItemType)
			{
				Equip(bagItem, from.SlotId, m_GridSlotId);
			}
			else
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnequipItem((byte)from.SlotId, GUI_Inventory.MainItemBag, 65535u));
			}
		}
	}

	/// <summary>
	/// Equipping binds the item, so an unbound piece of equipment asks first, as a double-click does.
	/// </summary>
	private void Equip(GUI_DraggableItem item, int part, uint bagSlot)
	{
		m_PendingPart = part;
		m_PendingBagSlot = bagSlot;
		ItemType type = item.ItemType;
		bool bindsOnEquip = type == ItemType.WEAPON || type == ItemType.BELT || type == ItemType.NECKLACE
			|| type == ItemType.RING || type == ItemType.WING || type == ItemType.AVATAR;
		if (bindsOnEquip && (item.ItemInfo.flag & (ushort)ItemFlag.ItemFlag_Bind) == 0)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup("Binding", Localization.instance.Get("Confirm_Bind"), new PopUpEndEvent(BindPopupDelegate));
		}
		else
		{
			SendEquip();
		}
	}

	private void BindPopupDelegate(PopupEndResult res)
	{
		if (this == null)
		{
			return;
		}
		if (res == PopupEndResult.OK)
		{
			SendEquip();
		}
	}

	private void SendEquip()
	{
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipItem((byte)m_PendingPart, GUI_Inventory.MainItemBag, m_PendingBagSlot));
	}
}
