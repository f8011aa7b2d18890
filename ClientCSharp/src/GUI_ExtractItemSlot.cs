using UnityEngine;

/// <summary>
/// Drop target of the extract page: takes a piece of equipment from the bag and hands it to
/// GUI_WeaponExtract, which shows what taking its special properties off costs.
/// </summary>
public class GUI_ExtractItemSlot : GUI_CraftPageItemSlot
{
	[SerializeField]
	private GUI_WeaponExtract m_Extract;

	/// <summary>Any equipment (the request decomposes bag 2).</summary>
	protected override bool Accepts(GUI_DraggableItem dragItem)
	{
		return IsEquipment(dragItem);
	}

	protected override void Notify(SItemInfo item)
	{
		m_Extract.On_CraftItemChange(item);
	}
}
