using UnityEngine;

/// <summary>
/// Drop target of the enchant page: takes a piece of equipment from the bag and hands it to
/// GUI_WeaponEnchant, which lists the gems and the cost for its next special property.
/// </summary>
public class GUI_EnchantItemSlot : MonoBehaviour
{
	[SerializeField]
	private UIButton m_Icon;
	[SerializeField]
	private GUI_WeaponEnchant m_Enchant;

	private SItemInfo m_ItemInfo;
	public SItemInfo ItemInfo { get { return m_ItemInfo; } }

	void Start()
	{
		// SetItem may already have run before the first frame.
		if (m_ItemInfo == null)
		{
			m_Icon.Hide(true);
		}
	}

	public void OnEZDragDrop(EZDragDropParams parms)
	{
		if (parms.evt == EZDragDropEvent.Dropped)
		{
			HandleDroppedCase(parms);
		}
	}

	public void Reset()
	{
		m_ItemInfo = null;
		SetDraggableInfo(null);
		m_Icon.Hide(true);
	}

	/// <summary>
	/// Shows the item; it does not tell the enchant page, since the page calls this itself when the
	/// item is updated.
	/// </summary>
	public void SetItem(SItemInfo item)
	{
		m_ItemInfo = item;
		SetDraggableInfo(item);

		ItemData data;
		if (ItemManager.Instance.Items.TryGetValue(item.ID, out data))
		{
			m_Icon.Hide(false);
			MenuObject.Instance.LoadIcon(item, data, m_Icon.gameObject);
		}
		SoundManager.Instance.UISounds.Play("Furnace-ItemUpdate", gameObject);
	}

	/// <summary>
	/// The slot's own draggable (if any) carries the item too, for its tooltip and clicks.
	/// </summary>
	private void SetDraggableInfo(SItemInfo item)
	{
		GUI_DraggableItem draggable = gameObject.GetComponent<GUI_DraggableItem>();
		if (draggable != null)
		{
			draggable.ItemInfo = item;
		}
	}

	/// <summary>
	/// Takes weapons, rings, necklaces and belts from the bag that have weapon data (the enchant
	/// table is chosen by it); the dragged icon itself stays in the bag.
	/// </summary>
	private void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on enchant slot!");
		GUI_DraggableItem dragItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		parms.dragObj.CancelDrag();
		if (dragItem == null || dragItem.ItemInfo == null)
		{
			return;
		}
		if (dragItem.Slot != null)
		{
			// The request names a bag slot, so equipped items are refused.
			GUI_ItemEquipSlot from = dragItem.Slot.GetComponent<GUI_ItemEquipSlot>();
			if (from != null && from.IsEquipSlot)
			{
				return;
			}
		}
		ItemType type = dragItem.ItemType;
		if ((type == ItemType.WEAPON || type == ItemType.RING || type == ItemType.NECKLACE || type == ItemType.BELT)
			&& ItemManager.Instance.WeaponItems.ContainsKey(dragItem.ItemInfo.ID))
		{
			SetItem(dragItem.ItemInfo);
			m_Enchant.On_CraftItemChange(m_ItemInfo);
		}
	}
}
