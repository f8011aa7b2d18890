/*
 * Guild talent panel that pages every talent record across a fixed set of slots. One tab holds all
 * of DataManager's talent data, and the other three tab lists stay empty. Detail-info events
 * update the unlock-point label and redraw the page so slots show newly unlocked talents.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ClanTalent : MonoBehaviour {

    [SerializeField]
    List<GUI_ClanTalentItem> m_Items;
    [SerializeField]
    XUIButton m_NextPageBtn;
    [SerializeField]
    XUIButton m_PrevPageBtn;
    [SerializeField]
    SpriteText m_PageText;
    [SerializeField]
    NGUILabel m_UnlockPointText;

    List<ClanTalentData> m_CurrentList;
    int m_CurrentPage = 1;
    int m_AllPage = 1;

    List<ClanTalentData> m_Tab1List = new List<ClanTalentData>();
    List<ClanTalentData> m_Tab2List = new List<ClanTalentData>();
    List<ClanTalentData> m_Tab3List = new List<ClanTalentData>();
    List<ClanTalentData> m_Tab4List = new List<ClanTalentData>();

	// Use this for initialization
	void Start () {
        m_NextPageBtn.AddClickDelegate(NextPageDelegate);
        m_PrevPageBtn.AddClickDelegate(PrevPageDelegate);

        MenuObject.Instance.onGetGuildDetailInfoResult += On_GetGuildDetailInfo;

        foreach (KeyValuePair<int, ClanTalentData> data in DataManager.Instance.ClanTalentData)
        {
            m_Tab1List.Add(data.Value);
        }
        // Order matters: ShowTab1Delegate sets m_CurrentList before On_GetGuildDetailInfo calls
        // FillPage, which reads it.
        ShowTab1Delegate(true);
        // Called once directly so the label and slots show the current detail info without waiting
        // for the next event.
        On_GetGuildDetailInfo();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetGuildDetailInfoResult -= On_GetGuildDetailInfo;
    }

    void On_GetGuildDetailInfo()
    {
        if (!this)
        {
            MenuObject.Instance.onGetGuildDetailInfoResult -= On_GetGuildDetailInfo;
            return;
        }
        m_UnlockPointText.text = PlayerInfomation.Instance.GuildDetailInfo.guildunlockpoint.ToString();
        FillPage();
    }

    #region Tab Delegate
    void ShowTab1Delegate(bool value)
    {
        if (value)
        {
            m_CurrentList = m_Tab1List;
            m_CurrentPage = 1;
            // Ceiling division: 10 talents over 4 slots gives (9 / 4) + 1 = 3 pages.
            m_AllPage = (m_CurrentList.Count - 1) / m_Items.Count + 1;
            FillPage();
        }
    }
    #endregion

    void FillPage()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            // Slot i on page p shows entry (p - 1) * slots + i; slots past the end are hidden.
            int index = m_Items.Count * (m_CurrentPage - 1) + i;
            if (index < m_CurrentList.Count)
                m_Items[i].Set(m_CurrentList[index]);
            else
                m_Items[i].MakeEmpty();
        }
        m_PageText.Text = m_CurrentPage + "/" + m_AllPage;
    }


    #region Button Delegate

    void NextPageDelegate(GameObject obj)
    {
        // Paging wraps at both ends, as in the shop panel.
        if (m_CurrentPage < m_AllPage)
            m_CurrentPage++;
        else
            m_CurrentPage = 1;
        FillPage();
    }
    void PrevPageDelegate(GameObject obj)
    {
        if (m_CurrentPage > 1)
            m_CurrentPage--;
        else
            m_CurrentPage = m_AllPage;
        FillPage();
    }
    #endregion
}
