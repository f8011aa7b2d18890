using UnityEngine;

/// <summary>
/// Drop target of the enchant page: takes a piece of equipment from the bag and hands it to
/// GUI_WeaponEnchant, which lists the gems and the cost for its next special property.
/// </summary>
public class GUI_EnchantItemSlot : GUI_CraftPageItemSlot
{
	[SerializeField]
	private GUI_WeaponEnchant m_Enchant;

	/// <summary>Equipment with weapon data (the enchant table is chosen by it).</summary>
	protected override bool Accepts(GUI_DraggableItem dragItem)
	{
		return IsEquipment(dragItem) && ItemManager.Instance.WeaponItems.ContainsKey(dragItem.ItemInfo.ID);
	}

	protected override void Notify(SItemInfo item)
	{
		m_Enchant.On_CraftItemChange(item);
	}
}
