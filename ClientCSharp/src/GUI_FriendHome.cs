/*
 * Fills a read-only view of another player's home from an SPlayerHomeInfo: stats, rank, level,
 * name, equipped items on their slots, the avatar model and the home decoration. Awake indexes the
 * serialized equip slots by SlotId so CreateEquipment can place each new item instance. SetInfo
 * clears every slot before refilling them, and the back button returns to the previous panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_FriendHome : MonoBehaviour 
{
	[SerializeField]List<GUI_ItemEquipSlot> m_EquipmentSlotsList;
	
	Dictionary<int,GUI_ItemEquipSlot> m_EquipmentSlotsDict = new Dictionary<int, GUI_ItemEquipSlot>();
	
	[SerializeField]GUI_ModelHolder m_ModelHolder;
	
	[SerializeField]SpriteText m_HPText;
	
	[SerializeField]SpriteText m_AtkText;
	
	[SerializeField]SpriteText m_DefText;
	
	[SerializeField]NGUILabel m_NameText;
	
	[SerializeField]NGUISprite m_RankIcon;
	
	[SerializeField]SpriteText m_LevelText;
	
	[SerializeField]GUI_HomeDecoDisplay m_HomeDeco;
	
	[SerializeField] XUIButton m_BackBtn;

	
	void Awake()
	{
		foreach (GUI_ItemEquipSlot slot in m_EquipmentSlotsList)
		{
			// Slots with a negative SlotId stay in the list, so SetInfo still clears them, but
			// they never receive items. A duplicate SlotId makes Add throw.
			if (slot.SlotId >= 0)
			{
				m_EquipmentSlotsDict.Add(slot.SlotId,slot);
			}
		}
		m_BackBtn.AddClickDelegate(BackDelegate);
	}
	
	public void SetInfo(SPlayerHomeInfo info)
	{
		foreach (SCharacterAttributeInfo attri in info.characterAttribute)
		{
			// Attribute IDs 0, 1 and 3 set the HP, attack and defence labels. Any other ID is
			// ignored.
			switch(attri.attrID)
			{
			case 1:
		        m_AtkText.Text = attri.finalattrVal.ToString();
		        break;
		    case 0:
		        m_HPText.Text = attri.finalattrVal.ToString();
		        break;
		    case 3:
		        m_DefText.Text = attri.finalattrVal.ToString();
		        break;
			}
		}
		// pvpRank is read as 1-based, so rank 1 selects element 0 of the icon names.
		m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.pvpRank - 1];
		m_RankIcon.MakePixelPerfect();
		m_LevelText.Text = "Lv. " + info.level;	
		m_NameText.text = info.nickname;

		foreach (GUI_ItemEquipSlot slot in m_EquipmentSlotsList)
		{
			slot.DestroyChild();
		}
		
		m_ModelHolder.Set(info);
		
		List<SItemInfo> items = new List<SItemInfo>();
		foreach (SItemInfo item in info.equipbag.iteminfos)
		{
			// Hand-fashion items get neither a slot icon nor a place in the list handed to the
			// avatar loader.
			if (item.slot == (int)ePutOnSolt.HANDFASHION)
				continue;
			
			CreateEquipment(item);
			items.Add(item);	
		}
		GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[info.avatar],m_ModelHolder.HolderTransform,false,null,items);
		m_HomeDeco.ApplySetting(info.homebag);
	}
	
	void CreateEquipment(SItemInfo itemInfo)
	{
		ItemData itemData;
		GameObject itemPrefab;
		// An item is shown only when both its ItemData and a prefab for its type are found;
		// otherwise it is skipped without any message.
		if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID,out itemData)
			&& IconManager.Instance.ItemPrefabs.TryGetValue(itemData.Type,out itemPrefab))
		{
		    GameObject go = (GameObject)Object.Instantiate(itemPrefab);
		    GUI_DraggableItem draggableItem = go.GetComponent<GUI_DraggableItem>();
		    draggableItem.Set(itemInfo,itemData,false);
			// Dragging is switched off, so the item cannot be dragged out of this display slot.
			go.GetComponent<UIButton>().isDraggable = false;
		    if (m_EquipmentSlotsDict.ContainsKey(itemInfo.slot))
			{
				m_EquipmentSlotsDict[itemInfo.slot].SetChild(go.transform,itemInfo.slot);
		    }
		}
	}
	
	
	void BackDelegate(GameObject obj)
	{
		PanelManagerCtrl.MoveBack();
	}
	
}
