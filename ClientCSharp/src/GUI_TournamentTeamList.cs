/*
 * Shows the tournament team list in pages of fixed item widgets and polls the server for it while
 * the lobby holds tournament info. Update sends a team list request about every three seconds. The
 * reply reaches On_TeamListResult, which copies the teams, recomputes the page count and redraws
 * through FillPage. The next and previous buttons wrap between the first and last page and redraw
 * the same way, so m_TeamInfo, m_CurrentPage and m_AllPage are shared by all three paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_TournamentTeamList : MonoBehaviour
{
	[SerializeField]
	private List<GUI_TournamentTeamItem> m_Items;
	[SerializeField]
    private UIButton m_NextButton;
    [SerializeField]
    private UIButton m_PrevButton;
    [SerializeField]
    private SpriteText m_PageText;
    [SerializeField]
    private GUI_TournamentLobby m_Lobby;

    private List<STeamInfo> m_TeamInfo = new List<STeamInfo>();
    private int m_CurrentPage = 1;
    private int m_AllPage;
    private float m_UpdateTime;


	private void Start()
    {
        m_NextButton.AddValueChangedDelegate(NextPageDelegate);
        m_PrevButton.AddValueChangedDelegate(PrevPageDelegate);
	}

    private void Update()
    {
        m_UpdateTime += Time.deltaTime;

        if (m_UpdateTime > 3.0f)
        {
            m_UpdateTime = 0.0f;

            if (m_Lobby.TournamentInfo != null)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetTeamList());
            }
        }
    }

	public void SetMaxCount(int value)
	{
		foreach (GUI_TournamentTeamItem item in m_Items)
		{
			item.MaxCount = value;
		}
	}

    public void On_TeamListResult(vectorTeamInfos teamrInfoVec)
    {
        m_TeamInfo.Clear();

        foreach (STeamInfo info in teamrInfoVec)
        {
            m_TeamInfo.Add(info);
        }

        // Ceiling division that relies on integer division truncating toward zero. With 5 slots,
        // 11 teams give 10/5+1 = 3 pages, and 0 teams give -1/5+1 = 1, so there is at least one
        // page.
        m_AllPage = ((m_TeamInfo.Count - 1) / m_Items.Count) + 1;

        // If the list shrank, the old page can lie past the end, so it falls back to page 1.
        if (m_CurrentPage > m_AllPage)
        {
            m_CurrentPage = 1;
        }
        FillPage();
    }

    private void FillPage()
    {
        for (int i = 0; i < m_Items.Count; ++i)
        {
            // With 5 slots, page 2 covers team indices 5 to 9; slots past the end of the list are
            // emptied.
            int index = (m_Items.Count * (m_CurrentPage - 1)) + i;

            if (index < m_TeamInfo.Count)
            {
                m_Items[i].Set(m_TeamInfo[index]);
            }
            else
            {
                m_Items[i].MakeEmpty();
            }
        }

        m_PageText.Text = m_CurrentPage + "/" + m_AllPage;
    }

    private void NextPageDelegate(IUIObject obj)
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

    private void PrevPageDelegate(IUIObject obj)
    {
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
}
