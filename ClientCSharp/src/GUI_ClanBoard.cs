/*
 * Shows a paged leaderboard that two checkboxes switch between player tournament scores and clan
 * scores. When the panel's first transition ends, OnStart requests both tables from the server.
 * The replies arrive through MenuObject events; each is stored and redraws the page if its view is
 * the checked one. FillPage reads m_CurrentPage and the checked view to fill the fixed set of
 * GUI_ClanBoardItem rows, and m_AllPage is recomputed whenever a table arrives or the view
 * changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUI_ClanBoard : MonoBehaviour {

    #region Inspector Data
    [SerializeField] private NGUITexture m_Wing1Tex;
    [SerializeField] private NGUITexture m_Wing2Tex;
    [SerializeField] private NGUITexture m_Wing3Tex;
    [SerializeField] private NGUILabel m_ClanTip;
    [SerializeField] private NGUILabel m_PlayerTip;
    [SerializeField] private XUIButton m_MyClanButton;
    [SerializeField] private XUIButton m_ClanListButton;
    [SerializeField] private XUIButton m_BackButton;
    [SerializeField] private NGUILabel m_MyScoreText;
    [SerializeField] private NGUILabel m_MyRankText;
    [SerializeField] private NGUILabel m_ClanScoreText;
    [SerializeField] private NGUILabel m_ClanRankText;
    [SerializeField] private List<GUI_ClanBoardItem> m_Items;

    [SerializeField] private NGUICheckbox m_ShowClanBtn;
    [SerializeField] private NGUICheckbox m_ShowPersonBtn;
    [SerializeField] private XUIButton m_NextPageBtn;
    [SerializeField] private XUIButton m_PrevPageBtn;
    [SerializeField] private SpriteText m_PageText;
    #endregion

    /// <summary>
    /// Pages count from 1, and m_AllPage is at least 1 even for an empty table.
    /// </summary>
    private int m_CurrentPage = 1;
    private int m_AllPage = 1;

    private vectorLeaderboardInfos m_ScoreTable = new vectorLeaderboardInfos();
    private vectorGuildLeaderboardInfos m_GuildScoreTable = new vectorGuildLeaderboardInfos();

    private void Start()
    {
        m_MyClanButton.AddClickDelegate(MyClanDelegate);
        m_ClanListButton.AddClickDelegate(ClanListDelegate);
        m_BackButton.AddClickDelegate(BackDelegate);
        m_NextPageBtn.AddClickDelegate(NextPageDelegate);
        m_PrevPageBtn.AddClickDelegate(PrevPageDelegate);

        m_ShowClanBtn.onStateChange += ShowClanDelegate;
        m_ShowPersonBtn.onStateChange += ShowPersonDelegate;

        gameObject.GetComponent<UIPanel>().GetTransition(0).AddTransitionEndDelegate(OnStart);

        // Everything is activated first, then the clan-view elements are hidden, so the board
        // starts in the player view.
        gameObject.SetActiveRecursively(true);

        // request icon image 
        StartCoroutine(IconManager.LoadIcon("AresWing", m_Wing1Tex));
        StartCoroutine(IconManager.LoadIcon("DevilWing", m_Wing2Tex));
        StartCoroutine(IconManager.LoadIcon("AngelWing", m_Wing3Tex));

        m_Wing2Tex.enabled = false;
        m_Wing3Tex.enabled = false;

        m_ClanTip.enabled = false;

        MenuObject.Instance.onAckLeaderboard += On_AckLeaderboard;
        MenuObject.Instance.onGetGuildLeaderboardInfosResult += On_GetGuildLeaderboardInfosResult;
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onAckLeaderboard -= On_AckLeaderboard;
        MenuObject.Instance.onGetGuildLeaderboardInfosResult -= On_GetGuildLeaderboardInfosResult;
    }

    public void On_AckLeaderboard(LeaderboardEnum type, SLeaderboardTable leaderboardtable)
    {
        if (!this)
        {
            MenuObject.Instance.onAckLeaderboard -= On_AckLeaderboard;
            return;
        }

        if (type.Get() == LeaderboardEnum.TPScoreTop100)
        {
            m_ScoreTable = leaderboardtable.leaderboardInfos;
            if (m_ShowPersonBtn.isChecked)
            {
                // The page count rounds up through integer division. For example, 25 entries over
                // 10 rows give 24/10+1 = 3, and 0 entries give -1/10+1 = 1, because C# division
                // truncates toward zero.
                m_AllPage = (m_ScoreTable.Count - 1) / m_Items.Count + 1;
                FillPage();
            }
        }
    }

    public void On_GetGuildLeaderboardInfosResult(vectorGuildLeaderboardInfos guildleaderboardinfos)
    {
        if (!this)
        {
            MenuObject.Instance.onGetGuildLeaderboardInfosResult -= On_GetGuildLeaderboardInfosResult;
            return;
        }

        // The clan table is always stored, so switching to the clan view later shows it without
        // another request.
        m_GuildScoreTable = guildleaderboardinfos;
        if (m_ShowClanBtn.isChecked)
        {
            m_AllPage = (m_GuildScoreTable.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }

    private void OnStart(EZTransition trans)
    {
        // Each time the panel finishes entering, paging restarts and both tables are requested
        // again.
        m_CurrentPage = 1;

        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildLeaderboardInfos());
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestLeaderboard(new LeaderboardEnum(LeaderboardEnum.TPScoreTop100)));

        m_MyScoreText.text = PlayerInfomation.Instance.TournamentScore.ToString();

        // A GuildID of 0 means no clan, which is shown as a dash.
        if (PlayerInfomation.Instance.GuildID == 0)
        {
            m_ClanScoreText.text = "-";
        }
        else
        {
            m_ClanScoreText.text = PlayerInfomation.Instance.GuildInfo.tournamentScore.ToString();
        }
    }

    private void BackDelegate(GameObject go)
    {
        PanelManagerCtrl.MoveBack();
    }

    private void MyClanDelegate(GameObject go)
    {
        // Members go to the clan panel; players with no clan go to the empty-clan panel.
        if (PlayerInfomation.Instance.GuildID > 0)
            PanelManagerCtrl.Replace("Clan_Panel");
        else
            PanelManagerCtrl.Replace("ClanEmpty_Panel");
    }

    private void ClanListDelegate(GameObject go)
    {
        PanelManagerCtrl.Replace("ClanList_Panel");
    }

    private void ShowClanDelegate(bool value)
    {
        // Acts only when checked. It then shows the clan tip and wings 2 and 3, hides the player
        // elements and restarts at page 1.
        if (value)
        {
            m_PlayerTip.enabled = false;
            m_Wing1Tex.enabled = false;        
            m_ClanTip.enabled = true;
            m_Wing2Tex.enabled = true;
            m_Wing3Tex.enabled = true;
            m_CurrentPage = 1;
            m_AllPage = (m_GuildScoreTable.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }

    private void ShowPersonDelegate(bool value)
    {
        if (value)
        {
            m_PlayerTip.enabled = true;
            m_Wing1Tex.enabled = true;
            m_ClanTip.enabled = false;
            m_Wing2Tex.enabled = false;
            m_Wing3Tex.enabled = false;
            m_CurrentPage = 1;
            m_AllPage = (m_ScoreTable.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }

    private void NextPageDelegate(UnityEngine.GameObject go)
    {
        // Paging wraps around: moving past the last page goes back to 1, and moving back from page
        // 1 goes to m_AllPage.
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

    private void PrevPageDelegate(UnityEngine.GameObject go)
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

    private void FillPage()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            // Row i shows entry (page-1)*rows+i. For example, page 2 with 10 rows shows entries 10
            // to 19, and rows past the end of the table are blanked.
            int itemIndex = (m_CurrentPage - 1) * m_Items.Count + i;
            // The player table is used while the person checkbox is checked, otherwise the clan
            // table.
            if (m_ShowPersonBtn.isChecked)
            {
                if (itemIndex < m_ScoreTable.Count)
                {
                    m_Items[i].Set((SLeaderboardInfo)m_ScoreTable[itemIndex]);
                }
                else
                {
                    m_Items[i].MakeEmpty();
                }
            }
            else
            {
                if (itemIndex < m_GuildScoreTable.Count)
                {
                    m_Items[i].Set((SGuildLeaderboardInfo)m_GuildScoreTable[itemIndex]);
                }
                else
                {
                    m_Items[i].MakeEmpty();
                }
            }
        }
    }
}
