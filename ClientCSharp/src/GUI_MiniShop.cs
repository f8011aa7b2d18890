/*
 * Pages one category's item list through a fixed set of item slots. Reset loads the list and shows
 * page 1. The previous and next buttons change the page, wrapping at both ends, and FillPage
 * writes that page into the slots and empties the rest. Reset or SetCategory must run before any
 * paging, since Reset loads m_ItemList.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_MiniShop : MonoBehaviour
{
	[SerializeField] private GUI_Store.StoreCategory m_Category;
	[SerializeField] private string m_PageTextPrefix = string.Empty;
	[SerializeField] private List<GUI_StoreItem> m_StoreItemList;
	[SerializeField] private SpriteText m_PageText;
	[SerializeField] private UIButton m_Prev;
	[SerializeField] private UIButton m_Next;
	[SerializeField] private GUI_Store m_Store;

	private int m_CurrentPage;
	private int m_AllPage;
	private List<ShopItem> m_ItemList;

	void Start()
	{
		m_Prev.AddValueChangedDelegate(PrevPageDelegate);
		m_Next.AddValueChangedDelegate(NextPageDelegate);
	}

	public void Reset()
	{
		m_ItemList = GUI_Store.GetItemList(m_Category);
		m_CurrentPage = 1;
		// Ceiling division that gives at least one page: 10 items in 4 slots give 9 / 4 + 1 = 3,
		// and 0 items give (-1) / 4 + 1 = 1, because integer division truncates toward zero.
		m_AllPage = (m_ItemList.Count-1) / m_StoreItemList.Count + 1;
        FillPage();
	}

    public void SetCategory(GUI_Store.StoreCategory newcat)
    {
        m_Category = newcat;
        Reset();
    }

	void PrevPageDelegate(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		
		if (button != null)
		{
			// Going back from page 1 wraps to the last page.
			if (m_CurrentPage - 1 > 0)
				--m_CurrentPage;
			else
				m_CurrentPage = m_AllPage;

			FillPage();
		}
	}
	
	void NextPageDelegate(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		
		if (button != null)
		{
			// Going forward from the last page wraps to page 1.
			if (m_CurrentPage >= m_AllPage)
				m_CurrentPage = 1;
			else
				++m_CurrentPage;

			FillPage();
		}
	}

	void FillPage()
	{
        int unitElementCount = m_StoreItemList.Count;

		m_PageText.Text = m_PageTextPrefix + m_CurrentPage + "/" + m_AllPage;

		// e.g. page 3 of 10 items in 4 slots starts at index 8, fills slots 0 and 1, and empties
		// slots 2 and 3.
		int startindex = (m_CurrentPage-1)*unitElementCount;
		int totalcount = m_ItemList.Count - startindex;
		int pagecount = totalcount > unitElementCount ? unitElementCount : totalcount;
		for (int count = 0; count < pagecount; count++)
		{
			m_StoreItemList[count].Set(m_ItemList[startindex + count]);
		}

		for (int count = pagecount; count < unitElementCount; count++)
		{
			m_StoreItemList[count].MakeEmpty();
		}
	}
}
