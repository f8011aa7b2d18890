/*
 * Fills an equipment tooltip from either an owned SItemInfo or a ShopItem. Both overloads look up
 * ItemData by id and write the level requirement, the stat bonuses, the sell price and, for listed
 * types, the icon. Unless m_IsCompareTip is set, they also show m_CompareBox with the matching
 * equipped item through GetCurrentEquipmentAttribute. The protected helpers format attribute and
 * set-effect strings and test flag bits for the Full and Mid subclasses, which call base.Set first
 * and then overwrite fields.
 */
using System;
using UnityEngine;

public class GUI_ToolTipWeapon : GUI_ToolTipBehaviour
{
	[SerializeField]
	protected SpriteText m_WeaponNameText;
	[SerializeField]
	private SpriteText m_WeaponLevelText;
	[SerializeField]
	private SpriteText m_BindText;
	[SerializeField]
	private SpriteText m_AttackBonusText;
	[SerializeField]
	private SpriteText m_DefenseBonusText;
	[SerializeField]
	private SpriteText m_HPBonusText;
	[SerializeField]
	private GUI_ToolTipCompare m_CompareBox;	
	[SerializeField]
	private SpriteText m_LvLimit;
	[SerializeField]
	private SpriteText m_ItemDescText;
	[SerializeField]
	private SpriteText m_SellPriceText;
	
	[SerializeField]
	private SpriteText m_TimeText;
	
	[SerializeField]
	private UIButton m_Icon;
	
	/// <summary>
	/// When set, Set skips GetCurrentEquipmentAttribute, so this instance never opens a compare box
	/// of its own.
	/// </summary>
	[SerializeField]
	private bool m_IsCompareTip = false;
	
	
	public override void Set(SItemInfo itemInfo)
	{
		ItemData item = ItemManager.Instance.Items[itemInfo.ID];
		m_WeaponNameText.Text = item.Name.ToString();
		m_WeaponLevelText.Text = "LV."+itemInfo.level.ToString();
		m_BindText.Text = CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Bind) ? "(Soulbound)" : "(Unbound)";
		
		if(item.LevelRequirement > 0)
		{
			m_LvLimit.Text = "Required Level " + item.LevelRequirement.ToString();
			// The text turns red only when the requirement is above the player level. Example:
			// requirement 10 with level 9 is red; with level 10 it is white.
			if(item.LevelRequirement > PlayerInfomation.Instance.Level)
			{
				m_LvLimit.SetColor(Color.red);
			}else
			{
				m_LvLimit.SetColor(Color.white);
			}
		}else
		{
			m_LvLimit.Text = string.Empty;
		}
		m_ItemDescText.Text = string.Empty;
		
		//获取当前所相同类型的装备信息。
		if(!m_IsCompareTip)
		{
			GetCurrentEquipmentAttribute(item);
		}
		
		// Resetting to "0" before the loop keeps stats that are missing from property from showing
		// the previous item's text. A later entry of the same type overwrites an earlier one.
		m_HPBonusText.Text = "0";
		m_AttackBonusText.Text = "0";
		m_DefenseBonusText.Text = "0";

		foreach(SItemAttributeInfo attributeInfo in itemInfo.property)
		{
			SItemAttribTypeEnum attributeType = new SItemAttribTypeEnum(attributeInfo.attrID);
			int enumValue = attributeType.Get();
			switch(enumValue)
			{
			case SItemAttribTypeEnum.SItemAttribType_HpBonus:
				m_HPBonusText.Text = "+"+attributeInfo.attrVal;
				break;
			case SItemAttribTypeEnum.SItemAttribType_AttackBonus:
				m_AttackBonusText.Text = "+"+attributeInfo.attrVal;
				break;
			case SItemAttribTypeEnum.SItemAttribType_DenfenceBonus:
				m_DefenseBonusText.Text = "+"+attributeInfo.attrVal;
				break;
			default:
				break;
			}
		}
		
		m_SellPriceText.Text = item.CoinSell.ToString();
		
		ItemType itemtype = (ItemType)item.Type;
		// The icon is loaded only for these seven types; for any other type m_Icon keeps its
		// previous image.
		if(itemtype == ItemType.WEAPON || itemtype == ItemType.BELT || itemtype == ItemType.NECKLACE
			|| itemtype == ItemType.RING || itemtype == ItemType.CARD || itemtype == ItemType.TREASURE
			|| itemtype == ItemType.GEM)
		{
			StartCoroutine(IconManager.LoadIcon(item.BundleName, m_Icon.gameObject));
		}
		
		//时间计算
		m_TimeText.Text = "Owned";
		// Owned items show "Owned"; only the rent flag replaces this with a countdown.
		if(CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Rent))
		{
			// validTime is taken as seconds after 1970-01-01 and converted to local time together
			// with SyncTime.Now before subtracting. Example: 1 day 2 h 5 min gives "1D 2H 5M"; 3 h
			// 0 min gives "3H 0M"; 45 min gives "45M".
			TimeSpan time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1).AddSeconds(itemInfo.validTime)).Subtract(TimeZone.CurrentTimeZone.ToLocalTime(SyncTime.Now));
			/// Returns the number of whole days.
			/// It does not take into account remainders.
			string d = time.Days > 0 ? time.Days.ToString()+"D " : string.Empty;
			/// Returns the number of hours remaining.
			/// The number of minutes and seconds are ignored.
			string h = (time.Days == 0 && time.Hours == 0) ? string.Empty : (time.Hours.ToString()+"H "); 
			/// Returns the number of minutes remaining.
			/// The number of seconds is ignored.
			string m = time.Minutes.ToString()+"M";
			string result = d + h + m;
			m_TimeText.Text = result;
		}
	
		base.Set(itemInfo);
	}
	
	public override void Set (ShopItem itemInfo)
	{
		ItemData item = ItemManager.Instance.Items[itemInfo.Id];
		m_WeaponNameText.Text = item.Name.ToString();
		// A shop entry has no instance level or bind state, so the level comes from ItemData and
		// the bind text is cleared.
		m_WeaponLevelText.Text = "LV."+item.Level.ToString();
		m_BindText.Text = string.Empty;
		
		m_ItemDescText.Text = string.Empty;
		//获取当前所相同类型的装备信息。
		if(!m_IsCompareTip)
		{
			GetCurrentEquipmentAttribute(item);
		}
		
		// An uncustomized rent entry has no fixed stats, so placeholder text is shown instead of
		// WeaponItems totals and the level check is skipped.
		if (itemInfo.ItemType==ShopItem.ShopItemType.Rent && !itemInfo.Customized)
		{
			m_LvLimit.Text = string.Empty;
			m_HPBonusText.Text = "+???";
			m_AttackBonusText.Text = "+???";
			m_DefenseBonusText.Text = "+???";
			m_WeaponLevelText.Text = "CUSTOM LEVEL";
			m_TimeText.Text = "Custom DAYS";
		}
		else
		{
			if(item.LevelRequirement > 0)
			{
				m_LvLimit.Text = "Required Level " + item.LevelRequirement.ToString();
				if(item.LevelRequirement > PlayerInfomation.Instance.Level)
				{
					m_LvLimit.SetColor(Color.red);
				}else
				{
					m_LvLimit.SetColor(Color.white);
				}
			}else
			{
				m_LvLimit.Text = string.Empty;
			}
			// Stats come from the WeaponItems table under the same id, which must contain an entry
			// for it.
			WeaponItemData weaponItem = ItemManager.Instance.WeaponItems[itemInfo.Id];
			m_HPBonusText.Text = "+"+weaponItem.TotalHp;
			m_AttackBonusText.Text = "+"+weaponItem.TotalAttack;
			m_DefenseBonusText.Text = "+"+weaponItem.TotalDefence;
			m_TimeText.Text = string.Empty;
		}
		m_SellPriceText.Text = item.CoinSell.ToString();
		
		ItemType itemtype = (ItemType)item.Type;
		if(itemtype == ItemType.WEAPON || itemtype == ItemType.BELT || itemtype == ItemType.NECKLACE
			|| itemtype == ItemType.RING || itemtype == ItemType.CARD || itemtype == ItemType.TREASURE
			|| itemtype == ItemType.GEM)
		{
			StartCoroutine(IconManager.LoadIcon(item.BundleName, m_Icon.gameObject));
		}
		
		base.Set(itemInfo);
	}
	
	/// <summary>
	/// Gets the attribute string.
	/// </summary>
	/// <returns>
	/// The attribute string.
	/// </returns>
	/// <param name='attr'>
	/// SItemAttribTypeEnum .
	/// </param>
	/// <param name='attrVal'>
	/// Value.
	/// </param>
	protected string GetAttributeString(int attr, int attrVal)
	{
		// Any id that is not listed falls back to a bare "+value". Ids 7 to 9 add a percent sign.
		string attributeStr = "+"+attrVal.ToString();
		switch(attr)
		{
		case SItemAttribTypeEnum.SItemAttribType_HpBonus:
			attributeStr = "HP+"+attrVal.ToString();
			break;
		case SItemAttribTypeEnum.SItemAttribType_AttackBonus:
			attributeStr = "ATK+"+attrVal.ToString();
			break;
		case SItemAttribTypeEnum.SItemAttribType_DenfenceBonus:
			attributeStr = "DEF+"+attrVal.ToString();
			break;
		case 7:
			attributeStr = "DODGE+"+attrVal.ToString()+"%";
			break;
		case 8:
			attributeStr = "CRT+"+attrVal.ToString()+"%";
			break;
		case 9:
			attributeStr = "EXP+"+attrVal.ToString()+"%";
			break;
		default:
			break;
		}
		return attributeStr;
	}
	
	protected string GetSetEffectString(int attr, int attrVal)
	{
		string attributeStr = string.Empty;
		// A zero value yields an empty string, so an unused effect slot leaves only the separating
		// space in the "2 Set:" or "4 Set:" line.
		if(attrVal == 0)
		{
			return string.Empty;
		}
		switch((SetType)attr)
		{
		case SetType.Hp:
			attributeStr = "HP+"+attrVal.ToString()+"%";
			break;
		case SetType.Attack:
			attributeStr = "ATK+"+attrVal.ToString()+"%";
			break;
		case SetType.Defence:
			attributeStr = "DEF+"+attrVal.ToString()+"%";
			break;
		case SetType.Dodge:
			attributeStr = "DODGE+"+attrVal.ToString()+"%";
			break;
		case SetType.Critical:
			attributeStr = "CRT+"+attrVal.ToString()+"%";
			break;
		case SetType.Money:
			attributeStr = "MONEY+"+attrVal.ToString()+"%";
			break;
		case SetType.Energy:
			attributeStr = "MOVE+"+attrVal.ToString()+"%";
			break;
		default:
			break;
		}
		return attributeStr;
	}
	
	protected bool CheckItemFlag(ushort itemflag, ItemFlag flag)
	{
		// True when any bit of flag is also set in itemflag.
		return (itemflag&(ushort)flag) > 0;
	}
	
	protected void GetCurrentEquipmentAttribute(ItemData itemdata)
	{
		// Types other than the four listed keep index -1, which is still looked up as a key in
		// EquipmentDict.
		int index = -1;
		switch((ItemType)itemdata.Type)
		{
		case ItemType.WEAPON:
			index = 0;
			break;
		case ItemType.BELT:
			index = 5;
			break;
		case ItemType.NECKLACE:
			index = 4;
			break;
		case ItemType.RING:
			index = 2;
			break;
		default:
			break;
		}	
		if(PlayerInfomation.Instance.EquipmentDict.ContainsKey(index))
		{
			m_CompareBox.Set(PlayerInfomation.Instance.EquipmentDict[index]);
			// Reparents the compare box under the container of a GUI_ToolTipPanel that must sit on
			// this same GameObject, and centres it there.
			m_CompareBox.transform.parent = this.gameObject.GetComponent<GUI_ToolTipPanel>().Container;
			m_CompareBox.transform.localPosition = Vector3.zero;
			m_CompareBox.Show();
		}
		if(index == 2)
		{
			if(PlayerInfomation.Instance.EquipmentDict.ContainsKey(3))
			{
				SItemInfo itemInfo = PlayerInfomation.Instance.EquipmentDict[3];
			}
		}
	}
}
