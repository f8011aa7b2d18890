using UnityEngine;

/// <summary>
/// Attachment slot of the compose-mail dialog. The picker slot takes an item dragged from the bag;
/// the shown slot gets the picked item through SetItem. Bound and equipped items cannot be sent.
/// </summary>
public class GUI_MailItemSlot : MonoBehaviour
{
	[SerializeField]
	private UIButton m_Icon;

	private SItemInfo m_ItemInfo;
	public SItemInfo ItemInfo { get { return m_ItemInfo; } }

	void Start()
	{
		// The dialog may set an item before the first frame.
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
	/// The mail names the item by its main-bag slot, so only bag items are taken; the dragged icon
	/// itself stays in the bag.
	/// </summary>
	private void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped on mail slot!");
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
		if ((dragItem.ItemInfo.flag & (ushort)ItemFlag.ItemFlag_Bind) > 0)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_MailBindItem"), null);
			return;
		}
		SetItem(dragItem.ItemInfo);
	}
}
