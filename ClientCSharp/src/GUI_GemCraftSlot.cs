/*
 * Drop target that holds the gem to exchange. A dropped item is accepted only if it is a GEM whose
 * ID lies strictly between 600001 and 600007, that is 600002 to 600006. The slot then shows the
 * icon, stores the item both on itself and on its GUI_DraggableItem, and notifies GUI_GemCraft so
 * the result slots are rebuilt. Reset clears both copies and hides the icon.
 */
using UnityEngine;

public class GUI_GemCraftSlot : MonoBehaviour 
{
	public SItemInfo ItemInfo
	{
		get{return m_CraftItemInfo;}
	}

	
	[SerializeField]UIPicture m_Icon;
	
	[SerializeField]GUI_GemCraft m_Crafting;
	
	SItemInfo m_CraftItemInfo;

	void Start()
	{
		m_Icon.Hide(true);
	}
	
	public void OnEZDragDrop(EZDragDropParams parms)
	{
	    EZDragDropEvent ezEvent = parms.evt;
	    // Only Dropped is handled; every other drag-drop event is ignored.
	    switch (ezEvent)
	    {
	        case EZDragDropEvent.Dropped:
	            HandleDroppedCase(parms);
	            break;
	    }
	}
	
	
	public void Reset()
	{
		gameObject.GetComponent<GUI_DraggableItem>().ItemInfo = null;
		m_CraftItemInfo = null;
		m_Icon.Hide(true);
	}
	
	public void SetItem(SItemInfo item)
	{
		m_CraftItemInfo = item;
		gameObject.GetComponent<GUI_DraggableItem>().ItemInfo = item;
		
        ItemData itemData;
        // The icon is loaded by a coroutine on this object only when the item's data is found. The
        // sound plays either way.
        if (ItemManager.Instance.Items.TryGetValue(item.ID, out itemData))
        {
			LogManager.Log_Debug("load icon");
            StartCoroutine(IconManager.LoadIcon(itemData.BundleName,m_Icon.gameObject));
        }
		
		SoundManager.Instance.UISounds.Play("Furnace-ItemUpdate", gameObject);
	}
	
	private void HandleDroppedCase(EZDragDropParams parms)
	{
	    LogManager.Log_Debug(parms.dragObj.name + " was dropped on craftingslot!");
	    GUI_DraggableItem temp = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
	    ItemType itemType = temp.ItemType;
		if (itemType == ItemType.GEM && temp.ItemInfo.ID > 600001 && temp.ItemInfo.ID < 600007)
		{
			m_Icon.Hide(false);
			SetItem(temp.ItemInfo);
			m_Crafting.On_CraftItemChange(temp.ItemInfo);
		}
	}
}
