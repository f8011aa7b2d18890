/*
 * Pages the friends list or the blacklist from RelationsManager across a fixed set of
 * GUI_FriendItem rows. The two checkboxes choose the state, the page buttons step through pages
 * with wrap-around, and each change recomputes the page count and calls FillPage to fill or blank
 * every row. A RelationsChanged subscription refreshes the view when the lists change. Ending
 * transition 0 or 1 resets the view to page 1 of the friends list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GUI_Friends : MonoBehaviour 
{
	/// <summary>
	/// Chooses which RelationsManager list backs the page. Each row also receives it for its
	/// context menu.
	/// </summary>
	public enum FriendState
	{
		Friends,
		BlackList
		
	}
	[SerializeField]List<GUI_FriendItem> m_Items;
	
	[SerializeField]NGUICheckbox m_FriendsButton;
	
	[SerializeField]NGUICheckbox m_BlackListButton;
	
	[SerializeField]UIButton m_PrevPageButton;
	
	[SerializeField]UIButton m_NextPageButton;
	
	[SerializeField]SpriteText m_TitleText;
	
	[SerializeField]SpriteText m_PageText;
	
	FriendState m_CurrentState;
	
	int m_CurrentPage = 1;
	
	int m_AllPage = 1;
	
	UIPanel m_Panel;
	
	void Awake()
	{
		m_Panel = GetComponent<UIPanel>();
		if (m_Panel != null)
		{
			m_Panel.GetTransition(0).AddTransitionEndDelegate(StartDelegate);
			m_Panel.GetTransition(1).AddTransitionEndDelegate(StartDelegate);
		}
	}

	void Start()
	{
		if (m_FriendsButton != null)
		{
			m_FriendsButton.onStateChange += FriendsDelegate;
			m_BlackListButton.onStateChange += BlackListDelegate;
		}
		
		m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
		
		m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
		
		// OnDestroy unsubscribes, and the handler also unsubscribes itself if it fires after the
		// object is destroyed.
		RelationsManager.Instance.RelationsChanged += On_RelationsChanged;
	}
	void OnDestroy()
	{
		RelationsManager.Instance.RelationsChanged -= On_RelationsChanged;
	}
	
	
	public void AddClickDelegate(NGUIEventListener.VoidDelegate del)
	{
		foreach (GUI_FriendItem item in m_Items)
		{
			item.GetComponent<XUIButton>().AddClickDelegate(del);
		}
	}

	void On_RelationsChanged()
	{
		// A destroyed Unity object compares false here, even though the event delegate still
		// references it.
		if (!this)
		{
			RelationsManager.Instance.RelationsChanged -= On_RelationsChanged;
			return;
		}
		Debug.LogWarning("Relations Changed.");
		// Ceiling division with at least one page. With 5 rows, 0 entries gives (0-1)/5+1 = 1,
		// because C# truncates -1/5 to 0. 5 entries gives 1 page and 6 entries gives 2.
		m_AllPage = (GetCurrentDataList().Count - 1) / m_Items.Count + 1;
		// Pulls the page back when entries were removed, for example from page 3 after the list
		// shrinks to two pages.
		if (m_CurrentPage > m_AllPage) m_CurrentPage = m_AllPage;
		FillPage();	
	}
	
	void StartDelegate(EZTransition transition)
	{
		if (m_FriendsButton != null)
		{
			m_CurrentPage = 1;
			m_FriendsButton.isChecked = true;
			FillPage();
		}
	}
	
	void EndDelegate(EZTransition transition)
	{
		
	}
	
	void FriendsDelegate(bool value)
	{
		if (value)
		{
			m_CurrentState = FriendState.Friends;
			m_AllPage = (GetCurrentDataList().Count - 1) / m_Items.Count + 1;
			FillPage();
		}	
	}
	
	void BlackListDelegate(bool value)
	{
		if (value)
		{
			m_CurrentState = FriendState.BlackList;
			m_AllPage = (GetCurrentDataList().Count - 1) / m_Items.Count + 1;
			FillPage();		
		}
	}
	
	void PrevPageDelegate(IUIObject obj)
	{
		// Previous on page 1 wraps to the last page. Next on the last page wraps back to page 1.
		if (m_CurrentPage > 1)
		{
			m_CurrentPage--;
		}
		else
		{
			m_CurrentPage = m_AllPage;
		}
		FillPage();
	}
	
	void NextPageDelegate(IUIObject obj)
	{
		if (m_CurrentPage < m_AllPage)
		{
			m_CurrentPage++;
		}
		else
		{
			m_CurrentPage = 1;
		}
		FillPage();
	}
	
	void FilterInputDelegate(IUIObject obj)
	{
		UITextField field = obj as UITextField;
		if (field != null)
		{
			FillPage();
		}
	}
	
	public void Reset()
	{
		m_CurrentPage = 1;
		m_AllPage = (GetCurrentDataList().Count - 1) / m_Items.Count + 1;
		FillPage();
		
	}
	
	List<SFriendInfo> GetCurrentDataList()
	{
		switch(m_CurrentState)
		{
		case FriendState.Friends:
			return ApplyFilter(RelationsManager.Instance.FriendsList);
		case FriendState.BlackList:
			return ApplyFilter(RelationsManager.Instance.BlackList);
		}
		return null;
	}
	
	List<SFriendInfo> ApplyFilter(List<SFriendInfo> list)
	{
		string filter = string.Empty;
		// With filter empty, the manager's list itself is returned. The branch below would keep
		// only nicknames that start with the filter, ignoring case.
		if (string.IsNullOrEmpty(filter))
			return list;
		return list.Where(n=>n.nickname.StartsWith(filter,System.StringComparison.OrdinalIgnoreCase)).ToList();
	}
	
	void FillPage()
	{
		List<SFriendInfo> list =  GetCurrentDataList();
		int count = list.Count;
		m_PageText.Text = m_CurrentPage.ToString() + "/" + m_AllPage;
		for (int i = 0; i < m_Items.Count; i++)
		{
			// Row i of page p shows entry (p-1) × rows + i. With 5 rows, page 2 shows entries 5 to
			// 9, and any row past the end of the list is blanked.
			int index = (m_CurrentPage - 1) * m_Items.Count + i;
			if (index < count)
			{
				m_Items[i].Set(list[index],m_CurrentState);
			}
			else
			{
				m_Items[i].MakeEmpty();
			}
		}
	}
	
}
