using UnityEngine;

/// <summary>
/// Drop target of the extract page: takes a piece of equipment from the bag and hands it to
/// GUI_WeaponExtract, which shows what taking its special properties off costs.
/// </summary>
public class GUI_ExtractItemSlot : MonoBehaviour
{
	[SerializeField]
	private UIButton m_Icon;
	[SerializeField]
	private GUI_WeaponExtract m_Extract;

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
	/// Shows the item; it does not tell the extract page, since the page calls this itself when the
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
	/// Takes weapons, rings, necklaces and belts from the bag (the request decomposes bag 2); the
	/// dragged icon itself stays in the bag.
	/// </summary>
	private void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on extract slot!");
		GUI_DraggableItem dragItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		parms.dragObj.CancelDrag();
		if (dragItem == null || dragItem.ItemInfo == null)
		{
			return;
		}
		if (dragItem.Slot != null)
		{
			GUI_ItemEquipSlot from = dragItem.Slot.GetComponent<GUI_ItemEquipSlot>();
			if (from != null && from.IsEquipSlot)
			{
				return;
			}
		}
		ItemType type = dragItem.ItemType;
		if (type == ItemType.WEAPON || type == ItemType.RING || type == ItemType.NECKLACE || type == ItemType.BELT)
		{
			SetItem(dragItem.ItemInfo);
			m_Extract.On_CraftItemChange(m_ItemInfo);
		}
	}
}
