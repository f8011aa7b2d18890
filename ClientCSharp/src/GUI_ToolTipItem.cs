/*
 * Fills an equipment tooltip from either an owned item or a shop entry, then lays out its text.
 * Each Set overload writes the fixed labels directly. It also stores the variable lines (level and
 * PVP requirements, special properties, set effects, enchant, description) and their colors in
 * fields, then calls BuildDesc. BuildDesc joins the non-empty lines into the detail label, resizes
 * the background and places the panel. When this tooltip is not the compare tooltip, Set also
 * fills m_CompareBox with the player's equipped item for the same slot. The isCompare flag chooses
 * between the compare tag and the price tag and decides how BuildDesc positions the panel.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// GetSetEffectString reads these codes from set data; Hp is 1 and each later member is one higher,
/// so Protect is 9.
/// </summary>
public enum SetType
{
	Hp = 1,  //HP 
	Attack,//ATK
	Defence,// DEF
	Dodge,// Dodge
	Critical,//CRIT
	Money,//Money
	Energy,  //Energy
	PowerUp,
	Protect 
};     

public class GUI_ToolTipItem : GUI_ToolTipItemBase
{
	[SerializeField]
	protected NGUILabel m_WeaponNameText;
	[SerializeField]
	private NGUILabel m_WeaponLevelText;
	[SerializeField]
	private NGUILabel m_BindText;
	[SerializeField]
	private NGUILabel m_WeaponTypeText;
	[SerializeField]
	private NGUILabel m_AttackBonusText;
	[SerializeField]
	private NGUILabel m_DefenseBonusText;
	[SerializeField]
	private NGUILabel m_HPBonusText;
	[HideInInspector]
	public GUI_ToolTipItem m_CompareBox;
	[SerializeField]
	protected Transform m_CompareTag;
	[SerializeField]
	protected Transform m_PriceTag;
	/// <summary>
	/// For a compare tooltip BuildDesc keeps this transform's x magnitude but may flip its sign;
	/// otherwise it resets the position to zero.
	/// </summary>
	[SerializeField]
	private Transform m_Offset;
	[SerializeField]
	private NGUILabel m_SellPriceText;
	[SerializeField]
	private NGUILabel m_WearOutText;
	[SerializeField]
	private NGUITexture m_Icon;
	[SerializeField]
	private NGUILabel m_TimeText;
	[SerializeField]
	private NGUITexture m_PVPIcon;
	private bool m_IsCompareTip;

	/// <summary>
	/// Skin from the item's skin attribute; Set resets it to 0, and a nonzero value switches the
	/// weapon icon and fills the enchant line.
	/// </summary>
	private int m_SkinID; 
	/// <summary>
	/// Pending description lines: the Set overloads fill them and BuildDesc turns each non-empty
	/// one into a colored line, so an empty string drops that line.
	/// </summary>
	private string m_SetTitle = string.Empty;
	private string m_LvLimit = string.Empty;
	private string m_PVPLvLimit = string.Empty;
	private string m_Special1Text = string.Empty;
	private string m_Special2Text = string.Empty;
	private string m_Special3Text = string.Empty;
	private string m_Special4Text = string.Empty;
	private string m_Set1Text = string.Empty;
	private string m_Set2Text = string.Empty;
	private string m_EnchantText = string.Empty;
	private string m_DescText = string.Empty;

	/// <summary>
	/// Colors paired with the lines above; Set changes several of them (red or white for
	/// requirements, green, gray or yellow for specials and set lines).
	/// </summary>
	private Color m_SetTitleColor = new Color(1f, 0.8f, 0f); 
	private Color m_LvLimitColor = new Color(1f, 1f, 1f);
	private Color m_PVPLvLimitColor = new Color(1f, 1f, 1f);
	private Color m_Special1TextColor = new Color(1f, 1f, 1f);
	private Color m_Special2TextColor = new Color(1f, 1f, 1f);
	private Color m_Set1TextColor = new Color(1f, 1f, 1f);
	private Color m_Set2TextColor = new Color(1f, 1f, 1f);
	private Color m_EnchantColor = new Color(0.7058824f, 0.3921569f, 0.9411765f);//0xb464f0ff
	private Color m_DescColor = new Color(1f, 1f, 1f);
	private Color m_EpicColor = new Color(0.4901961f, 0.2509804f, 1f);//0x7D40FFFF
	private Color m_EnhanceColor = new Color(0.2196078f, 0.4431373f, 1f);

	/// <summary>
	/// The tags are refreshed only when the value changes; BuildDesc also calls updateVisible on
	/// every layout.
	/// </summary>
	public bool isCompare
	{
		get
		{
			return m_IsCompareTip;
		}
		set
		{
			if(m_IsCompareTip != value)
			{
				m_IsCompareTip = value;
				updateVisible();
			}
		}
	}
	
	/// <summary>
	/// Exactly one of the compare tag and the price tag is active at a time.
	/// </summary>
	private void updateVisible()
	{
		if(m_IsCompareTip)
		{
			NGUITools.SetActive(m_CompareTag.gameObject, true);
			NGUITools.SetActive(m_PriceTag.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_CompareTag.gameObject, false);
			NGUITools.SetActive(m_PriceTag.gameObject, true);
		}
	}
	
	/// <summary>
	/// Shows an owned item. The name color is set in stages and the later stage wins: white, then
	/// green if any special property exists, then yellow for a set, then the epic or blue flag
	/// color. The line fields are cleared before refilling because the same object keeps the
	/// previous item's values.
	/// </summary>
	public override void Set(SItemInfo itemInfo)
	{
		m_SkinID = 0;

		ItemData itemdata = ItemManager.Instance.Items[itemInfo.ID];
		m_WeaponNameText.text = itemdata.Name.ToString();
		m_WeaponNameText.color = Color.white;
		m_WeaponLevelText.text = "LV." + itemInfo.level.ToString();
		m_BindText.text = CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Bind)? Localization.instance.Get("Tip_Bound") : Localization.instance.Get("Tip_Unbound");
		
		if(itemdata.LevelRequirement > 0)
		{
			m_LvLimit = string.Format(Localization.instance.Get("Tip_LvRequire"), itemdata.LevelRequirement );

			// Red when the requirement exceeds the player's level, e.g. requirement 30 at level
			// 25.
			if(itemdata.LevelRequirement > PlayerInfomation.Instance.Level)
			{
				m_LvLimitColor = Color.red;
			}
			else
			{
				m_LvLimitColor = Color.white;
			}
		}
		else
		{
			m_LvLimit = string.Empty;

		}
	
		// Only the main tooltip fills the compare box, so the compare tooltip never opens a
		// compare box of its own.
		if(!isCompare)
		{
			//get current value
			GetCurrentEquipmentAttribute(itemdata);
		}
		
		m_EnchantText = string.Empty;

		// Bonuses default to "0" and change only when the matching attribute is present;
		// maxDurability stays -1 when there is no durability attribute.
		m_HPBonusText.text = "0";
		m_AttackBonusText.text = "0";
		m_DefenseBonusText.text = "0";

		int maxDurability = -1;
		foreach (SItemAttributeInfo iter in itemInfo.property)
		{
			SItemAttribTypeEnum ss = new SItemAttribTypeEnum(iter.attrID);
			switch(ss.Get())
			{
			case SItemAttribTypeEnum.SITEMATTR_HP:
				m_HPBonusText.text = "+" + iter.attrVal.ToString();
				break;
			case SItemAttribTypeEnum.SITEMATTR_PHYATK:
				m_AttackBonusText.text = "+" + iter.attrVal.ToString();
				break;
			case SItemAttribTypeEnum.SITEMATTR_PHYDEF:
				m_DefenseBonusText.text = "+" + iter.attrVal.ToString();
				break;
			case SItemAttribTypeEnum.SITEMATTR_SKIN:
				m_SkinID = iter.attrVal;
				break;			
			case SItemAttribTypeEnum.SITEMATTR_DURABILITY:
				maxDurability = iter.attrVal;
				break;
			default:
				break;
			}
		}

		// The sell-zero flag forces a price of 0 whatever the table price is.
		if (CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_SellZero))
		{
			m_SellPriceText.text = "0";
		}
		else
		{
			m_SellPriceText.text = itemdata.CoinSell.ToString();
		}

		ItemType t = (ItemType)itemdata.Type;

		m_TimeText.text = Localization.instance.Get("Tip_Own") ;

		if(t == ItemType.WEAPON)
		{
			if(m_SkinID != 0)
			{
				// The bundle table key is the item ID rounded down to a multiple of 100, plus 1,
				// e.g. ID 1234 uses 1201. Skin IDs start at 1, so skin 2 picks bundle name index
				// 1.
				StartCoroutine(IconManager.LoadIcon(DataManager.Instance.WpSpecBundleData[itemdata.Id - (itemdata.Id%100) + 1].BundleNames[m_SkinID -1], m_Icon));	
				m_EnchantText = DataManager.Instance.WeaponHexData[m_SkinID].Desc;
			}
			else
			{
				StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
			}
		}
		else
		{
			StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		}
		
		//set wearout text
		m_WearOutText.color = Color.white;
		if(t == ItemType.WING)
		{
			m_WearOutText.text = "--";
		}
		else
		{
			// Without a durability attribute the text is 100%. Otherwise it is the ceiling of
			// maxDurability times 100 divided by the item's durability, e.g. 30 and 40 give 75.
			// The text turns red only when the result is exactly 0.
			int percent = 0;

			if(maxDurability == -1)
			{
				percent = 100;
			}
			else
			{
				percent = Mathf.CeilToInt((maxDurability) * 100.0f / (itemInfo.durability  ));
			}
			m_WearOutText.text = string.Format("{0}%", percent);

			if(percent == 0)
			{
				m_WearOutText.color = Color.red;
			}
		}

		// For rented items the "own" text is replaced by the remaining time.
		if(CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Rent))
		{
			m_TimeText.text = GetLeftTimeString(itemInfo.validTime);
		}

		m_SetTitle = string.Empty;

		// The PVP line needs a PVP requirement, bit 0x2 in the flags and no rent flag; otherwise
		// the line is cleared along with the icon's texture and material.
		if(itemdata.PvpRequirement > 0 && (itemInfo.flag & 0x2) > 0 && !CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Rent))
		{
			m_PVPLvLimit = Localization.instance.Get("Tip_PVPRequire");
			// The icon name pads the requirement to two digits, e.g. 5 gives Rank05.
			StartCoroutine(IconManager.LoadIcon(string.Format("Rank{0:D2}", itemdata.PvpRequirement), m_PVPIcon));

			if(itemdata.PvpRequirement < PlayerInfomation.Instance.PvpRank)
			{
				m_PVPLvLimitColor = Color.red;
			}
			else
			{
				m_PVPLvLimitColor = Color.white;
			}
		}
		else
		{
			m_PVPLvLimit = string.Empty;
			m_PVPIcon.mainTexture = null;
			m_PVPIcon.material = null;
		}


		m_WeaponTypeText.text = System.Enum.GetName(typeof(ItemType), (ItemType)itemdata.Type);

		int counter = 0;
		m_Special1Text = string.Empty;
		m_Special2Text = string.Empty;
		m_Special3Text = string.Empty;
		m_Special4Text = string.Empty;

		// Only the first four special properties get a line; any further ones still turn the name
		// green but are otherwise ignored.
		foreach(SItemAttributeInfo iter in itemInfo.specialproperty)
		{
			SItemAttribTypeEnum ss = new SItemAttribTypeEnum(iter.attrID);
		 	m_WeaponNameText.color = Color.green;
			switch(counter)
			{
			case 0:
				m_Special1Text =  Localization.instance.Get("Tip_Special") + GetAttributeString(iter.attrID, iter.attrVal);
				m_Special1TextColor = Color.green;
				break;
			case 1:
				m_Special2Text =  Localization.instance.Get("Tip_Special") + GetAttributeString(iter.attrID, iter.attrVal);
				m_Special2TextColor = Color.green;
				break;
			case 2:
				m_Special3Text =  Localization.instance.Get("Tip_Special") + GetAttributeString(iter.attrID, iter.attrVal);
				break;
			case 3:
				m_Special4Text =  Localization.instance.Get("Tip_Special") + GetAttributeString(iter.attrID, iter.attrVal);				
				break;
			default:
				break;
			}

		
			counter ++;

		}

	
		m_Set1Text = string.Empty;
		m_Set2Text = string.Empty;
		
		// Set lines need a set ID and bit 0x2 in the flags, the same bit the PVP line tests.
		if(itemdata.SetID > 0  && (itemInfo.flag & 0x2) > 0) 
		{
			m_SetTitle = Localization.instance.Get("Tip_Set");
			//fill set effect
			m_WeaponNameText.color = Color.yellow;
			SetData setData = DataManager.Instance.SetData[itemdata.SetID];
			m_Set1Text =Localization.instance.Get("Tip_Set2") + GetSetEffectString(setData.HalfEffect1Type, setData.HalfEffect1Value) + " " + GetSetEffectString(setData.HalfEffect2Type, setData.HalfEffect2Value);
			m_Set2Text =Localization.instance.Get("Tip_Set4")+ GetSetEffectString(setData.FullEffect1Type, setData.FullEffect1Value) + " " + GetSetEffectString(setData.FullEffect2Type, setData.FullEffect2Value);
           
			// Counts equipped pieces of the same set that carry the set flag. At 4 or more only
			// the full-set line turns yellow; at 2 or 3 only the half-set line does. For example,
			// 3 pieces light the half-set line and leave the full-set line gray.
			List<SItemInfo> list = MenuObject.Instance.GetCurrentEquipmentList(); 
			int counter2 = 0;
			foreach(SItemInfo info in list)
			{
				ItemData itemdata2 = ItemManager.Instance.Items[info.ID];
				if(itemdata2.SetID == itemdata.SetID && CheckItemFlag(info.flag, ItemFlag.ItemFlag_Set))
				{
					counter2 ++;
				}
			}

			m_Set1TextColor = Color.gray;
			m_Set2TextColor = Color.gray;
			if(counter2 >= 4)
			{
				m_Set2TextColor = Color.yellow;
			}
			else if(counter2 >= 2)
			{
				m_Set1TextColor = Color.yellow;
			}
		}
	
		// Epic is tested first, so an item with both flags gets the epic color.
		if((itemInfo.flag & (int)ItemFlag.ItemFlag_Epic) > 0)
		{
			m_WeaponNameText.color = m_EpicColor;
		}
		else if((itemInfo.flag & (int)ItemFlag.ItemFlag_Blue) > 0)
		{
			m_WeaponNameText.color = m_EnhanceColor;
		}


		// Weapons and wings show their introduction here, while the shop overload shows it only
		// for wings.
		if(t == ItemType.WING || t == ItemType.WEAPON)
		{
			m_DescText = itemdata.Introduction;
		}
		else
		{
			m_DescText = string.Empty;
		}

		BuildDesc();
	}

	/// <summary>
	/// Shows a shop entry, which has no instance data. Bonuses come from weapon table totals, bind
	/// text is empty, durability shows "--", and the PVP parts are always cleared.
	/// </summary>
	public override void Set(ShopItem itemInfo)
	{
		ItemData itemdata = ItemManager.Instance.Items[itemInfo.Id];
		m_WeaponNameText.text = itemdata.Name.ToString();
		m_WeaponNameText.color = Color.white;
		m_WeaponLevelText.text = "LV." + itemdata.Level.ToString();
		m_BindText.text = string.Empty;
		m_WearOutText.text = "--";
		m_WearOutText.color = Color.white;

		if(!isCompare)
		{
			GetCurrentEquipmentAttribute(itemdata);
		}

		// A non-customized rental has no fixed stats yet, so bonuses show "+???" and the level and
		// time labels use localized placeholder texts.
		if(itemInfo.ItemType == ShopItem.ShopItemType.Rent && !itemInfo.Customized)
		{
			m_LvLimit = string.Empty;
			m_HPBonusText.text = "+???";
			m_AttackBonusText.text = "+???";
			m_DefenseBonusText.text = "+???";
			m_WeaponLevelText.text = Localization.instance.Get("Tip_CustomLevel");
			m_TimeText.text = Localization.instance.Get("Tip_CustomDays");
		}
		else
		{

			if(itemdata.LevelRequirement > 0)
			{
				m_LvLimit = string.Format(Localization.instance.Get("Tip_LvRequire"), itemdata.LevelRequirement );
				
				if(itemdata.LevelRequirement > PlayerInfomation.Instance.Level)
				{
					m_LvLimitColor = Color.red;
				}
				else
				{
					m_LvLimitColor = Color.white;
				}
			}
			else
			{
				m_LvLimit = string.Empty;			
			}
			// Other entries read totals from the weapon table keyed by the same item ID, so the ID
			// must exist there.
			WeaponItemData weaponInfo = ItemManager.Instance.WeaponItems[itemInfo.Id];
			m_HPBonusText.text = "+" + weaponInfo.TotalHp.ToString();
			m_AttackBonusText.text = "+" + weaponInfo.TotalAttack.ToString();
			m_DefenseBonusText.text = "+" + weaponInfo.TotalDefence.ToString();
			m_TimeText.text = string.Empty;
		}
		
		m_SellPriceText.text = itemdata.CoinSell.ToString();
		ItemType t = (ItemType)itemdata.Type;
		if(t == ItemType.WEAPON && itemInfo.ItemType == ShopItem.ShopItemType.Rent)
		{
			StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		}
		else
		{
			StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		}
		
		
		// base.Set runs before the line fields below are reset and refilled.
		base.Set(itemInfo);
		
		m_SetTitle = string.Empty;
		m_PVPLvLimit = string.Empty;
		m_PVPIcon.mainTexture = null;
		m_PVPIcon.material = null;
		
		// Random special placeholders appear only for non-wing rentals when GUI_Login.ClientType
		// is 0.
		if(t != ItemType.WING && itemInfo.ItemType == ShopItem.ShopItemType.Rent && GUI_Login.ClientType == 0)
		{
			m_WeaponNameText.color = Color.green;
			m_Special1Text = Localization.instance.Get("Tip_SpecialRandom");
			m_Special1TextColor = Color.green;
			m_Special2Text = Localization.instance.Get("Tip_SpecialRandom");
			m_Special2TextColor = Color.green;
		}
		else
		{
			m_Special1Text = string.Empty;
			m_Special2Text = string.Empty;
		}
		m_Special3Text = string.Empty;
		m_Special4Text = string.Empty;
		
		
		m_WeaponTypeText.text = System.Enum.GetName(typeof(ItemType), (ItemType)itemdata.Type);
		
		
		m_Set1Text = string.Empty;
		m_Set2Text = string.Empty;
		m_EnchantText = string.Empty;
		
		// Set effects are listed but stay gray, because this overload counts no equipped pieces.
		if(itemdata.SetID > 0 && itemInfo.ItemType == ShopItem.ShopItemType.Rent && GUI_Login.ClientType == 0) 
		{
			//fill set effect
			m_WeaponNameText.color = Color.yellow;
			SetData setData = DataManager.Instance.SetData[itemdata.SetID];
			m_Set1Text =Localization.instance.Get("Tip_Set2") + GetSetEffectString(setData.HalfEffect1Type, setData.HalfEffect1Value) + " " + GetSetEffectString(setData.HalfEffect2Type, setData.HalfEffect2Value);
			m_Set2Text =Localization.instance.Get("Tip_Set4")+ GetSetEffectString(setData.FullEffect1Type, setData.FullEffect1Value) + " " + GetSetEffectString(setData.FullEffect2Type, setData.FullEffect2Value);
			
			m_Set1TextColor = Color.gray;
			m_Set2TextColor = Color.gray;
		}
		

		if(t == ItemType.WING)
		{
			m_DescText = itemdata.Introduction;
		}
		else
		{
			m_DescText = string.Empty;
		}
		
		BuildDesc();
	}

	/// <summary>
	/// Builds the detail text in a fixed order: level, PVP, four specials, set title, two set
	/// lines, enchant, description. Each non-empty line becomes NGUI color markup "[RRGGBB]text[-]"
	/// plus a newline. The background is then resized from the label and the panel is placed.
	/// </summary>
	protected void BuildDesc()
	{
		//description
		string desc = string.Empty;
		
		if(!string.IsNullOrEmpty(m_LvLimit))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_LvLimitColor), 
			                      m_LvLimit);
		}

		if(!string.IsNullOrEmpty(m_PVPLvLimit))
		{
			// A blank line replaces a missing level line, so the PVP line still lands on the
			// second row.
			if(string.IsNullOrEmpty(m_LvLimit))
			{
				desc += "\n";
			}

			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_PVPLvLimitColor), 
			                      m_PVPLvLimit);
		}

		if(!string.IsNullOrEmpty(m_Special1Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Special1TextColor), 
			                      m_Special1Text);
		}

		if(!string.IsNullOrEmpty(m_Special2Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Special2TextColor), 
			                      m_Special2Text);
		}

		if(!string.IsNullOrEmpty(m_Special3Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Special1TextColor), 
			                      m_Special3Text);
		}

		if(!string.IsNullOrEmpty(m_Special4Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Special2TextColor), 
			                      m_Special4Text);
		}

		if(!string.IsNullOrEmpty(m_SetTitle))
		{
			// The leading newline leaves an empty row between the specials and the set block.
			desc += string.Format("\n[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_SetTitleColor), 
			                      m_SetTitle);
		}

		if(!string.IsNullOrEmpty(m_Set1Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Set1TextColor), 
			                      m_Set1Text);
		}

		if(!string.IsNullOrEmpty(m_Set2Text))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_Set2TextColor), 
			                      m_Set2Text);
		}
	
		if(!string.IsNullOrEmpty(m_EnchantText))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_EnchantColor), 
			                      m_EnchantText);
		}
		
		if(!string.IsNullOrEmpty(m_DescText))
		{
			desc += string.Format("[{0}]{1}[-]\n", 
			                      NGUITools.EncodeColor(m_DescColor), 
			                      m_DescText);
		}


		m_DetailInfo.text = desc;


		// 490 is the base height; the label's height in lines times its font size is added to it.
		UpdateSize(490);

		// A compare tooltip moves to the side away from the last touch: a touch in the right half
		// of the screen gives a negative x, one in the left half a positive x.
		if(isCompare)
		{
			Vector3 pos = m_Offset.localPosition;
			pos.y = 0;
			pos.z = 0;
			if(NGUICamera.lastTouchPosition.x > (Screen.width/2))
			{
				pos.x = -Mathf.Abs(pos.x);
			}
			else
			{
				pos.x = Mathf.Abs(pos.x);
			}
			
			m_Offset.localPosition = pos;
		}
		else
		{
			m_Offset.localPosition = Vector3.zero;
		}

		updateVisible();
	}

	/// <summary>
	/// Attribute IDs 1, 2, 4, 7, 8 and 9 get a localized name prefix, and the last three also get
	/// "%". Any other ID gives just "+value". For example, ID 8 with value 5 gives the CRT text
	/// followed by "+5%".
	/// </summary>
	protected string GetAttributeString(int attr, int attrVal)
	{
		string rt = "+" + attrVal.ToString();

		switch(attr)
		{
		case 1:
			rt = Localization.instance.Get("HP") + "+" + attrVal.ToString();
			break;
		case 2:
			rt = Localization.instance.Get("ATK") + "+" + attrVal.ToString();
			break;
		case 4:
			rt = Localization.instance.Get("DEF") + "+" + attrVal.ToString();
			break;
		case 7:
			rt = Localization.instance.Get("DODGE") + "+" + attrVal.ToString() + "%";
			break;
		case 8:
			rt = Localization.instance.Get("CRT") + "+" + attrVal.ToString() + "%";
			break;
		case 9:
			rt = Localization.instance.Get("EXP") + "+" + attrVal.ToString() + "%";
			break;
		default:
			break;

		}


		return rt;
	}

	/// <summary>
	/// A zero value or an unknown type yields an empty string, so the caller's " " joiner can leave
	/// a lone space. PowerUp and Protect insert the value into a localized template instead of
	/// appending "+value%".
	/// </summary>
	protected string GetSetEffectString(int attr, int attrVal)
	{
		string rt = string.Empty;
		if(attrVal == 0)
		{
			return string.Empty;
		}

		switch((SetType)attr)
		{
		case SetType.Hp:
			rt = Localization.instance.Get("HP") + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Attack:
			rt =Localization.instance.Get("ATK")  + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Defence:
			rt = Localization.instance.Get("DEF") + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Dodge:
			rt = Localization.instance.Get("DODGE") + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Critical:
			rt = Localization.instance.Get("CRT") + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Money:
			rt = Localization.instance.Get("ATT_MONEY") + "+" + attrVal.ToString() + "%";
			break;
		case SetType.Energy:
			rt = Localization.instance.Get("ATT_MOVE") + "+" + attrVal.ToString() + "%"; 
			break;
		case SetType.PowerUp:
			rt = string.Format(Localization.instance.Get("ATT_POWERUP"), attrVal);
			break;
		case SetType.Protect:
			rt = string.Format(Localization.instance.Get("ATT_PROTECT"), attrVal);
			break;
		default:
			break;
			
		}
		
		
		return rt;
	}

	/// <summary>
	/// Maps the item type to an equipment slot key (weapon 0, ring 2, necklace 4, belt 5). If the
	/// player has something in that slot, it is shown in the compare box; other types keep the key
	/// -1.
	/// </summary>
	protected void GetCurrentEquipmentAttribute(ItemData itemdata)
	{
		int typeIndex = -1;
		switch((ItemType)itemdata.Type)
		{
		case ItemType.WEAPON:
			typeIndex = 0;
			break;
		case ItemType.BELT:
			typeIndex = 5;
			break;
		case ItemType.NECKLACE:
			typeIndex = 4;
			break;
		case ItemType.RING:
			typeIndex = 2;
			break;
		default:
			break;
		}
		
		
		
		if(PlayerInfomation.Instance.EquipmentDict.ContainsKey(typeIndex ))
		{
			m_CompareBox.gameObject.GetComponent<GUI_ToolTipPanel>().Show(PlayerInfomation.Instance.EquipmentDict[typeIndex]);
		}
		
		if(typeIndex == 2 && PlayerInfomation.Instance.EquipmentDict.ContainsKey(3 ))
		{
			SItemInfo it = PlayerInfomation.Instance.EquipmentDict[3];
		}
	}

}
