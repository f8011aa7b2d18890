using UnityEngine;

/// <summary>
/// Attachment slot of the compose-mail dialog. The picker slot takes an item dragged from the bag;
/// the shown slot gets the picked item through SetItem. Bound and equipped items cannot be sent
/// (the mail names the item by its main-bag slot).
/// </summary>
public class GUI_MailItemSlot : GUI_CraftPageItemSlot
{
	protected override string ItemSound { get { return null; } }

	protected override bool Accepts(GUI_DraggableItem dragItem)
	{
		if ((dragItem.ItemInfo.flag & (ushort)ItemFlag.ItemFlag_Bind) > 0)
		{
			GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_MailBindItem"), null);
			return false;
		}
		return true;
	}

	/// <summary>The dialog reads the picked item from the slot itself.</summary>
	protected override void Notify(SItemInfo item)
	{
	}
}
