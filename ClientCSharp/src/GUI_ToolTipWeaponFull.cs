/*
 * Extends the weapon tooltip with special abilities, a PVP rank requirement and set-bonus lines.
 * Each overload runs the base Set first, then colours the name green, or yellow for set items. For
 * owned items, set data appears only when SetID > 0 and the flag bit with value 2 is present. The
 * equipped items that share the SetID and carry the set flag are then counted to highlight a bonus
 * line. Shop entries show gray set lines and placeholder specials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_ToolTipWeaponFull : GUI_ToolTipWeapon
{
	[SerializeField]
	private SpriteText m_Special1Text;
	
	[SerializeField]
	private SpriteText m_Special2Text;
	
	[SerializeField]
	private SpriteText m_SetTitle;
	
	[SerializeField]
	private SpriteText m_Set1Text;
	
	[SerializeField]
	private SpriteText m_Set2Text;
	
	[SerializeField]
	private SpriteText m_PVPLvLimit;
	
	[SerializeField]
	private NGUITexture m_PVPIcon;
	
	[SerializeField]
	private SpriteText m_WeaponTypeText;
	
	public override void Set(SItemInfo itemInfo)
	{
		base.Set(itemInfo);
		
		ItemData item = ItemManager.Instance.Items[itemInfo.ID];
		
		
		m_WeaponNameText.Color = Color.green;
		
		m_SetTitle.Text = string.Empty;
		if(item.PvpRequirement > 0 && (itemInfo.flag & 2) > 0)
		{
			m_PVPLvLimit.Text = "Required PVP Level";
			m_PVPIcon.enabled = true;
			// RankIcon is indexed by requirement - 1, so requirement 1 uses element 0.
			m_PVPIcon.mainTexture = IconManager.Instance.RankIcon[item.PvpRequirement-1];
			// Red means the requirement is below the player's PvpRank. Example: requirement 3 with
			// rank 5 is red; with rank 3 it is white.
			if(item.PvpRequirement < PlayerInfomation.Instance.PvpRank)
			{
				m_PVPLvLimit.SetColor(Color.red);
			}else
			{
				m_PVPLvLimit.SetColor(Color.white);
			}
		}else
		{
			m_PVPLvLimit.Text = string.Empty;
			m_PVPIcon.enabled = false;
		}

		m_WeaponTypeText.Text = Enum.GetName(typeof(ItemType), ((ItemType)item.Type));
		
		int index = 0;
		m_Special1Text.Text = string.Empty;
		m_Special2Text.Text = string.Empty;
		// Only the first two special entries are shown; index keeps counting past 1 but later
		// entries are ignored.
		foreach(SItemAttributeInfo attributeInfo in itemInfo.specialproperty)
		{
			SItemAttribTypeEnum attributeType = new SItemAttribTypeEnum(attributeInfo.attrID);
			switch(index)
			{
			case 0:
				m_Special1Text.Text = "Special :" + GetAttributeString(attributeInfo.attrID, attributeInfo.attrVal);
				m_Special1Text.Color = Color.green;
				break;
			case 1:
				m_Special2Text.Text = "Special :" + GetAttributeString(attributeInfo.attrID, attributeInfo.attrVal);
				m_Special2Text.Color = Color.green;
				break;
			default:
				break;
			}
			index++;
		}
		
		m_Set1Text.Text = string.Empty;
		m_Set2Text.Text = string.Empty;
		if(item.SetID > 0 && (itemInfo.flag & 2) > 0)
		{
			m_SetTitle.Text = "Magical Set:";
			m_WeaponNameText.Color = Color.yellow;
			SetData setData = DataManager.Instance.SetData[item.SetID];
			m_Set1Text.Text = "2 Set: " + GetSetEffectString(setData.HalfEffect1Type, setData.HalfEffect1Value) + " " + GetSetEffectString(setData.HalfEffect2Type, setData.HalfEffect2Value);
			m_Set2Text.Text = "4 Set: " + GetSetEffectString(setData.FullEffect1Type, setData.FullEffect1Value) + " " + GetSetEffectString(setData.FullEffect2Type, setData.FullEffect2Value);
			List<SItemInfo> equipList = MenuObject.Instance.GetCurrentEquipmentList();
			int setEquipmentCount = 0;
			// Counts equipped items from MenuObject whose ItemData shares this SetID and whose
			// flag has ItemFlag_Set.
			foreach(SItemInfo info in equipList)
			{
				if(ItemManager.Instance.Items[info.ID].SetID == item.SetID && CheckItemFlag(info.flag, ItemFlag.ItemFlag_Set))
				{
					setEquipmentCount++;
				}
			}
			
			m_Set1Text.Color = Color.gray;
			m_Set2Text.Color = Color.gray;
			// Because of else-if, only one line lights. Example: a count of 3 lights the 2-set
			// line, and a count of 4 lights only the 4-set line.
			if(setEquipmentCount >= 4)
			{
				m_Set2Text.Color = Color.yellow;
			}else if(setEquipmentCount >= 2)
			{
				m_Set1Text.Color = Color.yellow;
			}
		}
	}
	
	public override void Set (ShopItem itemInfo)
	{
		base.Set (itemInfo);
		
		
		m_WeaponNameText.Color = Color.green;
		
		m_SetTitle.Text = string.Empty;
		
		ItemData item = ItemManager.Instance.Items[itemInfo.Id];
		// The set title is shown here only when a PVP requirement exists as well; otherwise it
		// stays cleared from above.
		if(item.PvpRequirement > 0 && itemInfo.IsSet)
		{
			m_PVPLvLimit.Text = "Required PVP Level";
			m_SetTitle.Text = "Magical Set:";
			m_PVPIcon.enabled = true;
			m_PVPIcon.mainTexture = IconManager.Instance.RankIcon[item.PvpRequirement-1];
			if(item.PvpRequirement < PlayerInfomation.Instance.PvpRank)
			{
				m_PVPLvLimit.SetColor(Color.red);
			}else
			{
				m_PVPLvLimit.SetColor(Color.white);
			}
		}else
		{
			m_PVPLvLimit.Text = string.Empty;
			m_PVPIcon.enabled = false;
		}
		
		m_Special1Text.Text = string.Empty;
		m_Special2Text.Text = string.Empty;
		
		m_WeaponTypeText.Text = Enum.GetName(typeof(ItemType), ((ItemType)item.Type));
		
		m_Set1Text.Text = string.Empty;
		m_Set2Text.Text = string.Empty;
		if(item.SetID > 0 && itemInfo.IsSet)
		{
			m_WeaponNameText.Color = Color.yellow;
			SetData setData = DataManager.Instance.SetData[item.SetID];
			m_Set1Text.Text = "2 Set: " + GetSetEffectString(setData.HalfEffect1Type, setData.HalfEffect1Value) + " " + GetSetEffectString(setData.HalfEffect2Type, setData.HalfEffect2Value);
			m_Set2Text.Text = "4 Set: " + GetSetEffectString(setData.FullEffect1Type, setData.FullEffect1Value) + " " + GetSetEffectString(setData.FullEffect2Type, setData.FullEffect2Value);
			// Shop set lines stay gray because nothing is counted from the current equipment.
			m_Set1Text.Color = Color.gray;
			m_Set2Text.Color = Color.gray;
		}
		
		m_Special1Text.Text = string.Empty;
		m_Special2Text.Text = string.Empty;
		// SpecialCount 1 fills one placeholder line, and 2 or more fills both.
		if(itemInfo.SpecialCount > 0)
		{
			m_Special1Text.Text = "Random Special Ability";
			m_Special1Text.Color = Color.green;
		}
		if(itemInfo.SpecialCount > 1)
		{
			m_Special2Text.Text = "Random Special Ability";
			m_Special2Text.Color = Color.green;
		}
	}
}
