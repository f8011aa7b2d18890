using UnityEngine;

/// <summary>
/// Drop target that takes one item from the bag, shows it and hands it to its page: a furnace
/// page's piece of equipment (enchant, extract), or a mail's attachment (GUI_MailItemSlot).
/// </summary>
public abstract class GUI_CraftPageItemSlot : MonoBehaviour
{
	[SerializeField]
	private UIButton m_Icon;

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
	/// Shows the item; it does not tell the page, since the page calls this itself when the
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
		if (ItemSound != null)
		{
			SoundManager.Instance.UISounds.Play(ItemSound, gameObject);
		}
	}

	/// <summary>The sound SetItem plays (none: null).</summary>
	protected virtual string ItemSound { get { return "Furnace-ItemUpdate"; } }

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

	/// <summary>Whether the page takes this item.</summary>
	protected abstract bool Accepts(GUI_DraggableItem dragItem);

	/// <summary>Tells the page about the item just placed.</summary>
	protected abstract void Notify(SItemInfo item);

	/// <summary>
	/// Takes what the page accepts from the bag; the dragged icon itself stays in the bag.
	/// </summary>
	private void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on " + name + "!");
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
		if (Accepts(dragItem))
		{
			SetItem(dragItem.ItemInfo);
			Notify(m_ItemInfo);
		}
	}

	/// <summary>Weapons, rings, necklaces and belts.</summary>
	protected static bool IsEquipment(GUI_DraggableItem dragItem)
	{
		ItemType type = dragItem.ItemType;
		return type == ItemType.WEAPON || type == ItemType.RING || type == ItemType.NECKLACE || type == ItemType.BELT;
	}
}
