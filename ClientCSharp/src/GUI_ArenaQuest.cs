/*
 * Shows the player's daily quests a page at a time across a fixed list of item widgets, with
 * paging that wraps at both ends. Start wires the buttons, subscribes to the MenuObject mission
 * events and fills from the mission infos already held. A full mission list recomputes the page
 * count, while a single update only redraws the current page. Clicking a finished, unclaimed quest
 * requests its reward and waits for On_AckDayMissionReward; any other click opens the daily quest
 * dialog at that quest.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_ArenaQuest : MonoBehaviour {

    [SerializeField]
    XUIButton m_PrevPageButton;
    [SerializeField]
    XUIButton m_NextPageButton;
    [SerializeField]
    SpriteText m_PageText;
    [SerializeField]
    List<GUI_DailyQuestItem> m_Items;

    int m_CurrentPage = 1;
    int m_AllPage = 1;

    // Use this for initialization
    void Start()
    {
        m_NextPageButton.AddClickDelegate(NextPageDelegate);
        m_PrevPageButton.AddClickDelegate(PrevPageDelegate);

		foreach (GUI_DailyQuestItem item in m_Items)
		{
			item.GetComponent<XUIButton>().AddClickDelegate(ClickDelegate);
		}

        RegCallBack();
        On_SendDayMissionTrackInfos(MenuObject.Instance.CurrentDayMissionInfos);
    }

    void NextPageDelegate(GameObject obj)
    {
        // With a single page there is nothing to wrap to, so the page isn't redrawn.
        if (m_AllPage == 1)
            return;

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
    void PrevPageDelegate(GameObject obj)
    {
        if (m_AllPage == 1)
            return;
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

    /// <summary>
    /// With 4 widgets on page 3, indices 8 to 11 are used; if there are 9 quests, only the first
    /// widget is filled and the rest are emptied.
    /// </summary>
    void FillPage()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            int index = (m_CurrentPage - 1) * m_Items.Count + i;
            if (index < PlayerInfomation.Instance.QuestList.Count && index >= 0)
                m_Items[i].Set(PlayerInfomation.Instance.QuestList[index]);
            else
                m_Items[i].MakeEmpty();
        }
        m_PageText.Text = m_CurrentPage.ToString() + "/" + m_AllPage.ToString();
    }

    void OnDestroy()
    {
        CancelCallBack();
    }

    void RegCallBack()
    {
        MenuObject.Instance.onSendDayMissionTrackInfos += On_SendDayMissionTrackInfos;
        MenuObject.Instance.onUpdateDayMissionTrackInfo += On_UpdateDayMissionTrackInfo;
        MenuObject.Instance.onAckDayMissionReward += On_AckDayMissionReward;
    }
    void CancelCallBack()
    {

        MenuObject.Instance.onSendDayMissionTrackInfos -= On_SendDayMissionTrackInfos;
        MenuObject.Instance.onUpdateDayMissionTrackInfo -= On_UpdateDayMissionTrackInfo;
        MenuObject.Instance.onAckDayMissionReward -= On_AckDayMissionReward;
    }

    /// <summary>
    /// Uses PlayerInfomation.QuestList, not the argument. With 4 widgets and 9 quests there are (9
    /// - 1) / 4 + 1 = 3 pages, and an empty list still gives 1.
    /// </summary>
    public void On_SendDayMissionTrackInfos(vectorMissionTrackInfos trackinfos)
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        m_AllPage = (PlayerInfomation.Instance.QuestList.Count - 1) / m_Items.Count + 1;
        FillPage();
    }
    public void On_UpdateDayMissionTrackInfo(SMissionTrackInfo trackinfo)
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        FillPage();
    }

    void ClickDelegate(GameObject obj)
    {
        SMissionTrackInfo info = obj.GetComponent<GUI_DailyQuestItem>().ItemInfo;
        // A reward can be claimed only when the quest is finished and not yet rewarded; the wait
        // popup stays up until the acknowledgement arrives.
        if (info.finish && !info.reward)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetDayMissionReward(info.id));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
        else
        {
            PanelManagerCtrl.ShowDialog("DailyQuest_Dlg");
            // The dialog is shown before its component is fetched, so FindID is set on the live
            // instance.
            PanelManagerCtrl.GetDialogComponent<GUI_DailyQuest>("DailyQuest_Dlg").FindID = obj.GetComponent<GUI_DailyQuestItem>().ItemInfo.id;
        }
    }

    public void On_AckDayMissionReward(EServerErrorType result, int ID)
    {
        if (!this)
        {
            CancelCallBack();
            return;
        }
        if (result.Get() == EServerErrorType.eServerResult_Success)
        {
            GUI_PopUpManager.Instance.HideWaitPopup();
            // The reward ID is set on the success dialog before it is shown, so the dialog can
            // read it when it opens.
            PanelManagerCtrl.GetDialogComponent<GUI_DailyQuestFinish>("QuestSuccess_Dlg").m_GetRewardID = ID;
            PanelManagerCtrl.ShowDialog("QuestSuccess_Dlg");
        }
        else
        {
            // On failure, the server error code's string is used as the localization key for the
            // popup text.
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }
    }
}
