/*
 * Fills a treasure tooltip from an owned item or a shop entry. Both overloads look up ItemData by
 * id and set the name, the sell price and the icon before calling base.Set.
 */
using UnityEngine;

public class GUI_ToolTipTreasure : GUI_ToolTipBehaviour
{
	[SerializeField]
	private SpriteText m_TreasureNameText;
	[SerializeField]
	private SpriteText m_SellPriceText;
	
	[SerializeField]
	private UIButton m_Icon;

	public override void Set(SItemInfo itemInfo)
	{
		ItemData item = ItemManager.Instance.Items[itemInfo.ID];
		m_TreasureNameText.Text = item.Name.ToString();
		m_SellPriceText.Text = item.CoinSell.ToString();
		// The icon loads in a coroutine started on this component, so it can finish after Set has
		// returned.
		StartCoroutine(IconManager.LoadIcon(item.BundleName, m_Icon.gameObject));
		
		base.Set(itemInfo);
	}
	
	public override void Set(ShopItem itemInfo)
	{
		ItemData item = ItemManager.Instance.Items[itemInfo.Id];
		m_TreasureNameText.Text = item.Name.ToString();
		m_SellPriceText.Text = item.CoinSell.ToString();
		StartCoroutine(IconManager.LoadIcon(item.BundleName, m_Icon.gameObject));
		
		base.Set(itemInfo);
	}
}
