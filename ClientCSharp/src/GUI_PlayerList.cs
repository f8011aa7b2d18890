/*
 * Shows a paged list of either channel players or friends in a fixed set of GUI_PlayerListItem
 * rows. Channel players are copied from PlayerInfomation, sorted and recopied whenever that
 * singleton raises its list-result event, while friends are read from RelationsManager on each
 * fill. Tab checkboxes pick the source and return to page 1, the page buttons wrap around, and
 * FillPage writes the current page into the rows and the page label.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GUI_PlayerList : MonoBehaviour
{
	public enum ArenaListState	{Players, Friends}

	[SerializeField]
	private List<GUI_PlayerListItem>				m_PlayersList;

	[SerializeField]
	private NGUICheckbox							m_LobbyButton;
	[SerializeField]
	private NGUICheckbox							m_FriendsButton;

	//Lab for pages display
	[SerializeField]
	private SpriteText								m_PagesText;
	[SerializeField]
	private UIButton								m_PrevPageButton;
	[SerializeField]
	private UIButton								m_NextPageButton;

	/// <summary>
	/// Pages are 1-based.
	/// </summary>
	private int										m_CurrentPage = 1;
	private int										m_AllPage = 1;
	private ArenaListState							m_CurrentState;

	private List<SChannelPlayerInfo>				m_PlayerInfoList = new List<SChannelPlayerInfo>();
	
	private void Awake()
	{
		m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
		m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
		m_LobbyButton.onStateChange += PlayersDelegate;
		m_FriendsButton.onStateChange += FriendsDelegate;
	}
	
	
	private void Start()
	{
		// The list is filled once from the current data before subscribing, so it is not empty
		// until the next event.
		On_GetChannelPlayerInfoListResult();
		PlayerInfomation.Instance.onGetChannelPlayerInfoListResult += On_GetChannelPlayerInfoListResult;
	}

	void OnDestroy()
	{
		PlayerInfomation.Instance.onGetChannelPlayerInfoListResult -= On_GetChannelPlayerInfoListResult;
	}

	public void On_GetChannelPlayerInfoListResult()
	{
		// Runs after the component was destroyed if the event still holds it; it then unsubscribes
		// and stops.
		if (!this)
		{
			PlayerInfomation.Instance.onGetChannelPlayerInfoListResult -= On_GetChannelPlayerInfoListResult;
			return;
		}

		m_PlayerInfoList.Clear();
		if (PlayerInfomation.Instance.m_RoomPlayerList.Count>0)
		{
			foreach (SChannelPlayerInfo info in PlayerInfomation.Instance.m_RoomPlayerList)
			{
				m_PlayerInfoList.Add(info);
			}
			// The parameters are swapped, giving rank ascending and then level descending within a
			// rank: rank 1 comes before rank 2, and at equal rank level 30 comes before level 20.
			// The local player, matched by exact nickname, is then moved to the top.
			m_PlayerInfoList.Sort((b,a)=> {return (a.rank == b.rank) ? (a.level.CompareTo(b.level)) : (b.rank.CompareTo(a.rank));});
			int index = m_PlayerInfoList.FindIndex(x=> x.roleName.Equals(PlayerInfomation.Instance.NickName, System.StringComparison.Ordinal));
			if (index>=0)
			{
				SChannelPlayerInfo target = m_PlayerInfoList.ElementAt(index);
				m_PlayerInfoList.RemoveAt(index);
				m_PlayerInfoList.Insert(0, target);
			}
			else
				LogManager.Log_Error("Could not find me.");
		}

		Reset();
	}
	
	private void PrevPageDelegate(IUIObject obj)
	{
		UIButton b = obj as UIButton;
		
		if (b != null)
		{
			// Going back from page 1 wraps to the last page.
			if (m_CurrentPage - 1 > 0)
				--m_CurrentPage;
			else
				m_CurrentPage = m_AllPage;
			
			FillPage();
		}
	}

	private void Reset()
	{
		int totalCount;
		if (m_CurrentState == ArenaListState.Friends)
		{
			totalCount = RelationsManager.Instance.FriendsList.Count;
		}
		else
		{
			totalCount = m_PlayerInfoList.Count;
		}
		
		// Integer ceiling of count over rows, with a minimum of 1: 25 entries in 10 rows gives
		// 24/10+1 = 3, and 0 entries gives -1/10+1 = 1. The current page is kept if it still
		// exists.
		m_AllPage = ( totalCount - 1) / m_PlayersList.Count + 1;
		if (m_CurrentPage > m_AllPage)
			m_CurrentPage = 1;
		
		FillPage();
	}

	private void NextPageDelegate(IUIObject obj)
	{
		UIButton b = obj as UIButton;
		
		if (b != null)
		{
			// Going forward from the last page wraps to page 1.
			if (m_CurrentPage < m_AllPage)
				++m_CurrentPage;
			else
				m_CurrentPage = 1;
			
			FillPage();
		}
	}

	private void FriendsDelegate(bool value)
	{
		if (value == true)
		{
			m_CurrentPage = 1;
			m_CurrentState = ArenaListState.Friends;

			m_AllPage = (RelationsManager.Instance.FriendsList.Count - 1) / m_PlayersList.Count + 1;
			FillPage();
		}
	}
	
	private void PlayersDelegate(bool value)
	{
		if (value == true)
		{
			m_CurrentPage = 1;
			m_CurrentState = ArenaListState.Players;

			m_AllPage = (m_PlayerInfoList.Count - 1) / m_PlayersList.Count + 1;
			FillPage();
		}
	}

	private void FillPage()
	{
		int totalCount;
		if (m_CurrentState == ArenaListState.Players)
		{
			totalCount = m_PlayerInfoList.Count;
		}
		else
		{
			totalCount = RelationsManager.Instance.FriendsList.Count;
		}

		for (int i = 0; i < m_PlayersList.Count; ++i)
		{
			m_PlayersList[i].GetComponent<NGUICheckbox>().isChecked = false;
			// Row i shows entry (page-1)*rows+i; for example page 2 with 10 rows puts entry 13 in
			// row 3. Rows past the end are blanked.
			int index = (m_CurrentPage-1)*m_PlayersList.Count + i;
			if (index < totalCount)
			{
				if (m_CurrentState == ArenaListState.Players)
				{
					m_PlayersList[i].Set(m_PlayerInfoList[index], m_CurrentState);
				}
				else
				{
					m_PlayersList[i].Set(RelationsManager.Instance.FriendsList[index], m_CurrentState);
				}
			}
			else
			{
				m_PlayersList[i].MakeEmpty();
			}
		}

		m_PagesText.Text = m_CurrentPage + " / " + m_AllPage;
	}
}
