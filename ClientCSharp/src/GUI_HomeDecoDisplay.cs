/*
 * Draws a home layout from equipped decoration items and turns drops onto it into equip requests.
 * Wallpaper, floor and set are three fixed pictures. Each home item becomes a child icon, placed
 * from its stored position attributes. The room is treated as 28 by 21 units centred on this
 * transform. Positions travel as 16-bit values with 32767 at the centre, and ApplyChange sends
 * pending moves and copies them into the local data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_HomeDecoDisplay : MonoBehaviour {
	[SerializeField] UIPicture m_WallPaper;
	[SerializeField] UIPicture m_Floor;
	[SerializeField] UIPicture m_Set;
	
	[SerializeField] bool m_EnableDragDrop;
	
	#region Drag & Drop
	public void OnEZDragDrop(EZDragDropParams parms)
	{
		switch(parms.evt)
		{
		case EZDragDropEvent.Dropped:
			HandleDroppedCase(parms);
			break;
		}
	}
	
	void HandleDroppedCase(EZDragDropParams parms)
	{
		LogManager.Log_Debug(parms.dragObj.name + " was dropped!");
		
		GUI_DraggableItem draggableItem = parms.dragObj.gameObject.GetComponent<GUI_DraggableItem>();
		// Objects without GUI_DraggableItem are ignored.
		if (draggableItem == null) return;
		ItemType type = draggableItem.ItemType;
		
		GUI_ItemEquipSlot slot = draggableItem.Slot.GetComponent<GUI_ItemEquipSlot>();
		uint gridSlot = slot.GridSlotId;
		int homeSlot = slot.SlotId;
		
		switch (type)
		{
		case ItemType.WALLPAPER:
			// Wallpaper goes to home slot 0 and floor to slot 1, both at position zero. A set also
			// uses slot 0.
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipHomeItem(0, 0, 0, (byte)BODY_POSITION.PACK1, (uint)draggableItem.ItemInfo.slot));
			break;
		case ItemType.FLOOR:
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipHomeItem(1, 0, 0, (byte)BODY_POSITION.PACK1, (uint)draggableItem.ItemInfo.slot));
			break;
		case ItemType.HOMEITEM:
			Vector3 vPos = parms.dragObj.transform.position - this.transform.position;
			int size = ItemManager.Instance.DecoItems[draggableItem.ItemInfo.ID].Size;
			// Keeps the item's footprint inside the room: each half-extent shrinks by 1.4 per size
			// unit. For size 2, x clamps to [-11.2, 11.2] and y to [-7.7, 7.7].
			float xCoord = Mathf.Clamp(vPos.x, -14f + 1.4f * size, 14f - 1.4f * size);
			float yCoord = Mathf.Clamp(vPos.y, -10.5f + 1.4f * size, 10.5f - 1.4f * size);
			vPos = new Vector3(xCoord, yCoord, vPos.z);
			
			LogManager.Log_Debug(vPos.ToString());
			
			int toSlot = -1;
			// Free-standing items use home slots 2 to 11. The first slot missing from
			// DecoHomeItemDict is taken; if all ten are taken, a full-slots warning is shown.
			for( int iIndex = 2; iIndex <= 11; ++iIndex )
			{
				if( !PlayerInfomation.Instance.DecoHomeItemDict.ContainsKey(iIndex) )
				{
					toSlot = iIndex;
					LogManager.Log_Debug("to slot:" + iIndex );
					break;
				}
			}
			if( toSlot != -1 )
			{
				// Maps the centred coordinate onto 0..65535. For example, x = 7 gives
				// 7/28*65535+32767 = 49150.75, stored as 49150, and x = 0 gives 32767.
				ushort ScreenPosition_x = (ushort)(vPos.x/28f*65535f+32767f);
				ushort ScreenPosition_y = (ushort)(vPos.y/21f*65535f+32767f);
				LogManager.Log_Debug("Send Equipitem: " + ScreenPosition_x + " " + ScreenPosition_y );
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipHomeItem((byte)toSlot, ScreenPosition_x, ScreenPosition_y, (byte)BODY_POSITION.PACK1, (uint)draggableItem.ItemInfo.slot));
			}
			else
			{
				GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_HomeDecoSlotFull"));	
			}
			break;
		case ItemType.HOMESET:
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.EquipHomeItem(0, 0, 0, (byte)BODY_POSITION.PACK1, (uint)draggableItem.ItemInfo.slot));
			break;
		default:
			// Any other item type is rejected and the drag is cancelled.
			parms.dragObj.CancelDrag();
			break;
		}
	}
	#endregion
	
	public void ApplySetting(SBagInfo decoBag)
	{
		if (decoBag == null)
			return;
		
		// Only children carrying GUI_HomeDecoItem are removed, so the three fixed pictures stay.
		// GameObject.Destroy takes effect at the end of the frame.
		foreach (Transform children in this.transform)
		{
			if (children.gameObject.GetComponent<GUI_HomeDecoItem>() != null)
				GameObject.Destroy(children.gameObject);
		}
		
		m_WallPaper.Hide(true);
		m_Floor.Hide(true);
		m_Set.Hide(true);
		
		foreach (SItemInfo item in decoBag.iteminfos)
		{
			ItemType type = (ItemType)ItemManager.Instance.Items[item.ID].Type;
			// Item types other than these four are skipped; both overloads behave this way.
			switch (type)
			{
			case ItemType.WALLPAPER:
				SetWallPaper(item);
				break;
			case ItemType.FLOOR:
				SetFloor(item);
				break;
			case ItemType.HOMEITEM:
				SetItem(item);
				break;
			case ItemType.HOMESET:
				SetSet(item);
				break;
			}
		}
	}
	
	public void ApplySetting(List<SItemInfo> items)
	{
		// Unlike MakeEmpty, an empty list returns early and leaves the previous layout on screen.
		if (items.Count <= 0 )
			return;
		
		foreach (Transform children in this.transform)
		{
			if (children.gameObject.GetComponent<GUI_HomeDecoItem>() != null)
				GameObject.Destroy(children.gameObject);
		}
		
		m_WallPaper.Hide(true);
		m_Floor.Hide(true);
		m_Set.Hide(true);
		
		int itemcount = items.Count;
		for (int j = 0, count = itemcount; j < count; j++) {
			SItemInfo item = items[j];
			ItemType type = (ItemType)ItemManager.Instance.Items[item.ID].Type;
			switch (type)
			{
			case ItemType.WALLPAPER:
				SetWallPaper(item);
				break;
			case ItemType.FLOOR:
				SetFloor(item);
				break;
			case ItemType.HOMEITEM:
				SetItem(item);
				break;
			case ItemType.HOMESET:
				SetSet(item);
				break;
			}
		}
	}
	
	public void MakeEmpty()
	{
		foreach (Transform children in this.transform)
		{
			if (children.gameObject.GetComponent<GUI_HomeDecoItem>() != null)
				GameObject.Destroy(children.gameObject);
		}
		
		m_WallPaper.Hide(true);
		m_Floor.Hide(true);
		m_Set.Hide(true);
	}
	
	public void ApplyChange()
	{
		LogManager.Log_Debug("ApplyChange()");
		foreach (Transform children in this.transform)
		{
			GUI_HomeDecoItem item = children.gameObject.GetComponent<GUI_HomeDecoItem>();
			// A zero screenPosition marks an unmoved item, so only items dropped since the last
			// apply are sent.
			if (item != null && item.screenPosition != Vector2.zero)
			{
				LogManager.Log_Debug("SetHomeItemPosition: " + item.screenPosition + " slot: " + item.ItemInfo.slot );	
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.SetHomeItemPosition((byte)item.ItemInfo.slot, (ushort)item.screenPosition.x, (ushort)item.screenPosition.y));
				
				//	save locally
				foreach (SItemAttributeInfo attr in item.ItemInfo.property)
				{
					// Writes the new position into the item's attributes and the dictionary, so a
					// later ApplySetting draws the item where it was dropped. screenPosition is
					// then reset so the move is not sent twice.
					if (attr.attrID == SItemAttribTypeEnum.SITEMATTR_HOMEPOSX)
						attr.attrVal = (ushort)item.screenPosition.x;
					else if (attr.attrID == SItemAttribTypeEnum.SITEMATTR_HOMEPOSY)
						attr.attrVal = (ushort)item.screenPosition.y;
				}
				PlayerInfomation.Instance.DecoHomeItemDict[item.ItemInfo.slot] = item.ItemInfo;
				
				item.screenPosition = Vector2.zero;
			}
		}
	}
	
	public void SetWallPaper( SItemInfo item )
	{
		ItemType type = (ItemType)ItemManager.Instance.Items[item.ID].Type;
		// A set passed here goes to SetSet. A wallpaper hides the set picture, so the two are
		// never shown together.
		if (type == ItemType.WALLPAPER)
		{	
			m_WallPaper.Hide(false);
			StartCoroutine(IconManager.LoadIcon( ItemManager.Instance.DecoItems[item.ID].BundleName, m_WallPaper.gameObject));
			m_Set.Hide (true);
		}
		else if (type == ItemType.HOMESET)
		{
			SetSet(item);
		}
	}
	
	public void SetFloor( SItemInfo item )
	{
		m_Floor.Hide(false);
		StartCoroutine(IconManager.LoadIcon( ItemManager.Instance.DecoItems[item.ID].BundleName, m_Floor.gameObject));
	}
	
	public void SetSet( SItemInfo item )
	{
		m_Set.Hide(false);
		StartCoroutine(IconManager.LoadIcon( ItemManager.Instance.DecoItems[item.ID].BundleName, m_Set.gameObject));
	}
	
	public void SetItem( SItemInfo item )
	{
		GameObject icon = Object.Instantiate(IconManager.Instance.ItemPrefabs[13].GetComponent<GUI_DraggableItem>().m_Icon) as GameObject;
		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.DecoItems[item.ID].BundleName, icon));
		
		icon.transform.parent = this.transform;
		Object.Destroy(icon.transform.GetChild(0).gameObject);
		
		float screenPosX = 0f, screenPosY = 0f;
		foreach (SItemAttributeInfo attr in item.property)
		{
			// Converts the stored value back into a fraction of the room around the centre: 49150
			// gives (49150-32767)/65536 ≈ 0.25.
			if (attr.attrID == SItemAttribTypeEnum.SITEMATTR_HOMEPOSX)
				screenPosX = (attr.attrVal-32767) / 65536f;
			else if (attr.attrID == SItemAttribTypeEnum.SITEMATTR_HOMEPOSY)
				screenPosY = (attr.attrVal-32767) / 65536f;
		}
		
		// y is scaled by width*0.75 to match the 28 by 21 ratio. With width 28, the fraction 0.25
		// lands at x = 7, the point it was sent from.
		icon.transform.localPosition = new Vector3(screenPosX * m_WallPaper.width, screenPosY * m_WallPaper.width * 0.75f, -0.1f);
		
		// ItemInfo is attached only to draggable icons; ApplyChange sends moves only for those.
		if (m_EnableDragDrop)
		{
			icon.transform.localScale = Vector3.one;
			icon.GetComponent<GUI_HomeDecoItem>().EnableDrag();
			icon.GetComponent<GUI_HomeDecoItem>().ItemInfo = item;
		}
		else
		{
			// Without drag, the room is drawn at display size, so icons scale by width/28 to stay
			// in proportion.
			icon.transform.localScale = Vector3.one * (m_WallPaper.width/28f);
		}
		
		int size = ItemManager.Instance.DecoItems[item.ID].Size;
		icon.transform.localScale = icon.transform.localScale * size;
	}
	
	public int SetRandom()
	{
		m_Set.Hide(false);
		// Random.Range excludes its upper bound, so ids run from 904001 to 904007, and 904003 is
		// replaced by 904002.
		int setid = Random.Range(904001, 904008);
		if (setid == 904003) setid --;
		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.DecoItems[setid].BundleName, m_Set.gameObject));
		return setid;
	}
}
