/*
 * Fills a tooltip for non-equipment items from an owned item, a shop entry or a bare item ID. Each
 * overload sets the name, introduction, sell price and icon, and picks the time line by the
 * numeric item type. It then calls the base Set, aligns the introduction and resizes the
 * background from a base height of 450.
 */
using UnityEngine;

public class GUI_ToolTipItemTreasure : GUI_ToolTipItemBase 
{
	[SerializeField]
	private NGUILabel m_ItemName;

	[SerializeField]
	private NGUITexture m_Icon;	

	[SerializeField]
	private NGUILabel m_RemainTimeText;

	[SerializeField]
	private NGUILabel m_SellPriceText;

	
	public override void Set(SItemInfo itemInfo)
	{
		ItemData itemdata = ItemManager.Instance.Items[itemInfo.ID];
		m_ItemName.text = itemdata.Name.ToString();
		m_DetailInfo.text = itemdata.Introduction.ToString();	
		if (CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_SellZero))
		{
			m_SellPriceText.text = "0";
		}
		else
		{
			m_SellPriceText.text = itemdata.CoinSell.ToString();
		}

		StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		
		if(itemdata.Type == 7 || itemdata.Type == 20)
		{
			// With no expiry time, a time attribute is shown as a duration. Its value divided by
			// 60 with integer division gives hours, e.g. 150 gives 2H, and anything under 60 shows
			// "30MIN".
			if( itemInfo.validTime == 0){
				m_RemainTimeText.text = Localization.instance.Get("Tip_Own");
				bool isRent = false;
				//if uses rent item
				foreach (SItemAttributeInfo iter in itemInfo.property)
				{
					if(iter.attrID == SItemAttribTypeEnum.SITEMATTR_TIME)
					{
						int totalTime = iter.attrVal / 60;

						m_RemainTimeText.text = totalTime == 0? "30MIN" : totalTime + "H";
						isRent = true;
						break;
					}
				}

				// Type 20 without a time attribute shows the bound state instead.
				if(!isRent && itemdata.Type == 20)
				{
					m_RemainTimeText.text = CheckItemFlag(itemInfo.flag, ItemFlag.ItemFlag_Bind)? Localization.instance.Get("Tip_Bound") : Localization.instance.Get("Tip_Unbound");
				}
			}
			else
			{
				m_RemainTimeText.text = GetLeftTimeString(itemInfo.validTime);
			}
			
		}
		else if(itemdata.Type == 5)
		{
			// Param times 10 is appended as a float, e.g. Param 3 gives "DELAY:30".
			m_RemainTimeText.text = "DELAY:" + itemdata.Param * 10f;
		}
		else if(itemdata.Type == 10)
		{
			m_RemainTimeText.text = "Double-click to open the chest";
		}
		else if(itemdata.Type == 33 || itemdata.Type == 32)
		{
			m_RemainTimeText.text = "Double-click to use";
		}
		else
		{
			m_RemainTimeText.text = string.Empty;
		}

		base.Set(itemInfo);
		CenterText();
		UpdateSize(450);
	}
	
	/// <summary>
	/// Shop entries carry no instance flags or timestamps, so the price is always the table price
	/// and type 7 shows a fixed custom-days text.
	/// </summary>
	public override void Set(ShopItem itemInfo)
	{
		ItemData itemdata = ItemManager.Instance.Items[itemInfo.Id];
		m_ItemName.text = itemdata.Name.ToString();
		m_DetailInfo.text = itemdata.Introduction.ToString();	

		m_SellPriceText.text = itemdata.CoinSell.ToString();
		StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		
		if(itemdata.Type == 7)
		{
				m_RemainTimeText.text = "Custom DAYS";
		}
		else if(itemdata.Type == 5)
		{
			m_RemainTimeText.text = "DELAY:" + itemdata.Param * 10f;
		}
		else if(itemdata.Type == 10)
		{
			m_RemainTimeText.text = string.Empty;
		}
		else
		{
			m_RemainTimeText.text = string.Empty;
		}

		base.Set(itemInfo);
		CenterText();
		UpdateSize(450);
	}

	public override void Set(int itemID)
	{
		ItemData itemdata = ItemManager.Instance.Items[itemID];
		m_ItemName.text = itemdata.Name.ToString();
		m_DetailInfo.text = itemdata.Introduction.ToString();	
		
		m_SellPriceText.text = itemdata.CoinSell.ToString();
		StartCoroutine(IconManager.LoadIcon(itemdata.BundleName, m_Icon));	
		
		if(itemdata.Type == 7)
		{

				m_RemainTimeText.text = "Custom DAYS";
		}
		else if(itemdata.Type == 5)
		{
			m_RemainTimeText.text = "DELAY:" + itemdata.Param * 10f;
		}
		else if(itemdata.Type == 10)
		{
			m_RemainTimeText.text = string.Empty;
		}
		else
		{
			m_RemainTimeText.text = string.Empty;
		}
		
		base.Set(itemID);
		CenterText();
		UpdateSize(450);
	}

	/// <summary>
	/// A detail label taller than one line is aligned top-left; a single line is centered at the
	/// top.
	/// </summary>
	private void CenterText()
	{
		if(m_DetailInfo.relativeSize.y > 1)
		{
			m_DetailInfo.alignment = NGUIWidget.Pivot.TopLeft;
		}
		else
		{
			m_DetailInfo.alignment = NGUIWidget.Pivot.Top;
		}
	}
}
