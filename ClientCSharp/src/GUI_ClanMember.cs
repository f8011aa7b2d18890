/*
 * Guild member and applicant panel that pages a fixed set of row items over one of two cached
 * lists. When either panel transition ends, On_Start blanks the rows, requests both lists from the
 * server and checks the member tab. The MenuObject result events then refill m_InfoMember or
 * m_InfoApplicant. FillPage picks the list by which tab is checked, and both tabs share
 * m_CurrentPage and m_AllPage, so each tab switch or list reload resets to page 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ClanMember : MonoBehaviour {
    [SerializeField]
    NGUICheckbox m_ShowMemberListBtn;
    [SerializeField]
    NGUICheckbox m_ShowApplicantBtn;
    [SerializeField]
    List<GUI_ClanMemberItem> m_Items;
    [SerializeField]
    UIButton m_NextPageButton;
    [SerializeField]
    UIButton m_PrevPageButton;
    [SerializeField]
    SpriteText m_PageText;

    UIPanel m_Panel;
    List<SGuildPlayerInfo> m_InfoMember = new List<SGuildPlayerInfo>();
    List<SGuildApplyPlayerInfo> m_InfoApplicant = new List<SGuildApplyPlayerInfo>();
    int m_CurrentPage = 1;
    int m_AllPage = 1;
    int m_SelectID = -1;

	void Awake () {
        m_Panel = gameObject.GetComponent<UIPanel>();
        m_Panel.GetTransition(0).AddTransitionEndDelegate(On_Start);
        m_Panel.GetTransition(1).AddTransitionEndDelegate(On_Start);
	}

    void Start()
    {
        m_ShowMemberListBtn.onStateChange += ShowMemberListDelegate;
        m_ShowApplicantBtn.onStateChange += ShowApplicantDelegate;
        m_NextPageButton.AddValueChangedDelegate(NextPageDelegate);
        m_PrevPageButton.AddValueChangedDelegate(PrevPageDelegate);
        // OnDestroy removes each of these subscriptions, and every handler also removes itself if
        // it runs after this component is gone.
        MenuObject.Instance.onGetGuildMemberInfoResult += On_GetGuildMemberInfoResult;
        MenuObject.Instance.onGetGuildApplyInfoResult += On_GetGuildApplyInfoResult;
        MenuObject.Instance.onApproveGuildResult += On_ApproveGuildResult;
        MenuObject.Instance.onKickGuildResult += On_KickGuildResult;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetGuildMemberInfoResult -= On_GetGuildMemberInfoResult;
        MenuObject.Instance.onGetGuildApplyInfoResult -= On_GetGuildApplyInfoResult;
        MenuObject.Instance.onApproveGuildResult -= On_ApproveGuildResult;
        MenuObject.Instance.onKickGuildResult -= On_KickGuildResult;
    }

    public void On_GetGuildMemberInfoResult(mapGuildPlayerInfos guildmembers)
    {
        // Unity's bool conversion is false for a destroyed component, so the handler removes
        // itself and returns before touching any field.
        if (!this)
        {
            // 이미 파괴된 경우에 대한 문제 해결하기 위함. 
            MenuObject.Instance.onGetGuildMemberInfoResult -= On_GetGuildMemberInfoResult;
            return;
        }
        m_InfoMember.Clear();
        foreach(KeyValuePair<int, SGuildPlayerInfo> info in guildmembers)
        {
            m_InfoMember.Add(info.Value);
            // The current player's own record also updates the stored GuildPrivilege, which member
            // rows pass to the context menu when clicked.
            if (info.Value.charID == PlayerInfomation.Instance.CharacterID)
                PlayerInfomation.Instance.GuildPrivilege = info.Value.privilege;
        }
        // Sorts by privilege ascending, then by level descending within the same privilege; e.g.
        // privilege 1 level 20, then privilege 1 level 10, then privilege 2 level 50.
        m_InfoMember.Sort((a, b) => {
            if (a.privilege == b.privilege)
                return b.level.CompareTo(a.level);
            else
                return a.privilege.CompareTo(b.privilege);
        });
        
        // The list is cached even while the applicant tab is showing; only a visible tab is
        // redrawn.
        if (m_ShowMemberListBtn.isChecked)
        {
            m_CurrentPage = 1;
            // Page count is a ceiling division: with 5 rows, 12 members give (11 / 5) + 1 = 3
            // pages, and 0 members give (-1 / 5) + 1 = 1, because C# integer division truncates
            // toward zero.
            m_AllPage = (m_InfoMember.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    public void On_GetGuildApplyInfoResult(mapGuildApplyPlayerInfos applymembers)
    {
        if (!this)
        {
            MenuObject.Instance.onGetGuildApplyInfoResult -= On_GetGuildApplyInfoResult;
            return;
        }
        m_InfoApplicant.Clear();
        foreach (KeyValuePair<int, SGuildApplyPlayerInfo> info in applymembers)
        {
            m_InfoApplicant.Add(info.Value);
        }
        if (m_ShowApplicantBtn.isChecked)
        {
            m_CurrentPage = 1;
            m_AllPage = (m_InfoApplicant.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    public void On_ApproveGuildResult(int charID, bool agree)
    {
        if (!this)
        {
            MenuObject.Instance.onApproveGuildResult -= On_ApproveGuildResult;
            return;
        }
        foreach(SGuildApplyPlayerInfo info in m_InfoApplicant)
        {
            if (info.charID == charID)
            {
                // The break right after Remove keeps the foreach from stepping over the changed
                // list.
                m_InfoApplicant.Remove(info);
                if (agree)
                {
                    // 수락을 하게 되면 멤버정보를 들고 온다.
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildMemberInfo(
                        PlayerInfomation.Instance.GuildID));
                    CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildInfo(
                        PlayerInfomation.Instance.GuildID));
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Success_GuildApprove"), info.nickname), null);
                }
                else
                {
                    GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Success_GuildDecline"), info.nickname), null);
                }
                FillPage();
                break;
            }
        }
    }
    public void On_KickGuildResult(int charID)
    {
        if (!this)
        {
            MenuObject.Instance.onKickGuildResult -= On_KickGuildResult;
            return;
        }
        foreach(SGuildPlayerInfo info in m_InfoMember)
        {
            if (info.charID == charID)
            {
                m_InfoMember.Remove(info);
                // Recomputes pages after removal; e.g. with 6 members over 5 rows on page 2, a
                // kick leaves 5, m_AllPage drops to 1 and the view returns to page 1.
                m_AllPage = (m_InfoMember.Count - 1) / m_Items.Count + 1;
                if (m_CurrentPage > m_AllPage)
                    m_CurrentPage = 1;
                FillPage();
                break;
            }
        }
    }

    #region Button Delegate

    /// <summary>
    /// Both tab handlers run on check and uncheck alike; FillPage decides which list to draw from
    /// the member checkbox alone, so unchecking it shows applicants.
    /// </summary>
    void ShowMemberListDelegate(bool value)
    {
        m_CurrentPage = 1;
        m_AllPage = (m_InfoMember.Count - 1) / m_Items.Count + 1;
        FillPage();
    }
    void ShowApplicantDelegate(bool value)
    {
        m_CurrentPage = 1;
        m_AllPage = (m_InfoApplicant.Count - 1) / m_Items.Count + 1;
        FillPage();
    }
    #endregion

    /// <summary>
    /// Blanks the rows first so stale entries don't show while both requests are pending; with the
    /// member tab checked, the member reply redraws the page.
    /// </summary>
    void On_Start(EZTransition trans)
    {
        foreach (GUI_ClanMemberItem item in m_Items)
            item.MakeEmpty();
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildMemberInfo(
            PlayerInfomation.Instance.GuildID));
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildApplyInfo(
            PlayerInfomation.Instance.GuildID));
        m_CurrentPage = 1;
        m_ShowMemberListBtn.isChecked = true;
    }

    void FillPage()
    {
        int count = 0;

        if (m_ShowMemberListBtn.isChecked)
            count = m_InfoMember.Count;
        else
            count = m_InfoApplicant.Count;
        for(int i = 0; i < m_Items.Count; i++)
        {
            // Slot i on page p shows entry (p - 1) * rows + i; e.g. 5 rows on page 2 cover entries
            // 5 to 9, and slots past the list end are emptied.
            int index = m_Items.Count * (m_CurrentPage - 1) + i;
            if (index < count)
            {
                if (m_ShowMemberListBtn.isChecked)
                    m_Items[i].Set(m_InfoMember[index]);
                else
                    m_Items[i].Set(m_InfoApplicant[index]);
            }
            else
            {
                m_Items[i].MakeEmpty();
            }
        }
        m_PageText.Text = m_CurrentPage + "/" + m_AllPage;
    }

    #region Page Button

    void NextPageDelegate(IUIObject obj)
    {
        // Paging wraps in both directions: Next on the last page goes to page 1, and Prev on page
        // 1 goes to m_AllPage.
        if (m_CurrentPage < m_AllPage)
            m_CurrentPage++;
        else
            m_CurrentPage = 1;
        FillPage();
    }
    void PrevPageDelegate(IUIObject obj)
    {
        if (m_CurrentPage > 1)
            m_CurrentPage--;
        else
            m_CurrentPage = m_AllPage;
        FillPage();
    }
    #endregion
}
