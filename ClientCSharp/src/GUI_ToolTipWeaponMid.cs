/*
 * A compact weapon tooltip that reuses its two special lines. For owned items that carry the set
 * flag, the lines show the set bonuses and the PVP requirement. For other owned items, they show
 * the first two special attributes. Shop entries show the PVP requirement without colouring, and
 * show "No Set Bonus" when SetID is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_ToolTipWeaponMid : GUI_ToolTipWeapon
{
	[SerializeField]
	private SpriteText m_Special1Text;
	[SerializeField]
	private SpriteText m_Special2Text;
	[SerializeField]
	private SpriteText m_PVPLvLimit;
	[SerializeField]
	private SpriteText m_WeaponTypeText;
	
	public override void Set(SItemInfo itemInfo)
	{
		base.Set(itemInfo);
		
		ItemData item = ItemManager.Instance.Items[itemInfo.ID];
		
		m_PVPLvLimit.Text = string.Empty;
		m_WeaponTypeText.Text = Enum.GetName(typeof(ItemType), ((ItemType)item.Type));
		
		m_Special1Text.Text = string.Empty;
		m_Special2Text.Text = string.Empty;
		
		// The set flag alone picks this branch; with SetID 0 the name turns yellow but both lines
		// stay empty.
		if(CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Set))
		{
			m_WeaponNameText.Color = Color.yellow;
			if(item.SetID > 0)
			{
				SetData setData = DataManager.Instance.SetData[item.SetID];
				m_Special1Text.Text = "2 Set: " + GetSetEffectString(setData.HalfEffect1Type, setData.HalfEffect1Value) + " " + GetSetEffectString(setData.HalfEffect2Type, setData.HalfEffect2Value);
				m_Special2Text.Text = "4 Set: " + GetSetEffectString(setData.FullEffect1Type, setData.FullEffect1Value) + " " + GetSetEffectString(setData.FullEffect2Type, setData.FullEffect2Value);
				List<SItemInfo> equipList = MenuObject.Instance.GetCurrentEquipmentList();
				int setEquipmentCount = 0;
				foreach(SItemInfo info in equipList)
				{
					if(ItemManager.Instance.Items[info.ID].SetID == item.SetID && CheckItemFlag(info.flag, ItemFlag.ItemFlag_Set))
					{
						setEquipmentCount++;
					}
				}
				
				m_Special1Text.Color = Color.gray;
				m_Special2Text.Color = Color.gray;
				// Two separate ifs: unlike the full tooltip, four or more matching pieces light
				// both lines.
				if(setEquipmentCount >= 2)
				{
					m_Special1Text.Color = Color.yellow;
				}if(setEquipmentCount >= 4)
				{
					m_Special2Text.Color = Color.yellow;
				}
				
				//如果有PVP等级要求
				if(item.PvpRequirement > 0)
				{
					m_PVPLvLimit.Text = "Require PVP Level " + item.PvpRequirement.ToString();
					// Red means the requirement is below the player's PvpRank, the same test as in
					// the full tooltip.
					if(item.PvpRequirement < PlayerInfomation.Instance.PvpRank)
					{
						m_PVPLvLimit.SetColor(Color.red);
					}else
					{
						m_PVPLvLimit.SetColor(Color.white);
					}
				}
			}
		}else
		{
			int index = 0;
			m_WeaponNameText.Color = Color.green;
			// Only the first two special entries are written, each in green.
			foreach(SItemAttributeInfo attributeInfo in itemInfo.specialproperty)
			{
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
		}
		
		
	}
	
	public override void Set (ShopItem itemInfo)
	{
		base.Set (itemInfo);
		
		ItemData item = ItemManager.Instance.Items[itemInfo.Id];
		
		// Shop entries show the requirement text without comparing it to the player's rank.
		if(item.PvpRequirement > 0)
		{
			m_PVPLvLimit.Text = "Require PVP Level " + item.PvpRequirement.ToString();
		}else
		{
			m_PVPLvLimit.Text = string.Empty;
		}
		
		m_WeaponTypeText.Text = Enum.GetName(typeof(ItemType), ((ItemType)item.Type));
		
		m_Special1Text.Text = string.Empty;
		m_Special2Text.Text = string.Empty;
		
		// For a set item nothing is written to the two lines, so they stay empty from the reset
		// above.
		if(item.SetID > 0)
		{
			SetData setData = DataManager.Instance.SetData[item.SetID];
		}else
		{
			m_Special1Text.Text = "No Set Bonus";
			m_Special2Text.Text = "No Set Bonus";
		}
	}
}
