using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Daily quest dialog (DailyQuest_Dlg): pages through PlayerInfomation.QuestList and shows the
/// picked quest, whose reward can be claimed once finished or which can be swapped for another
/// quest while unfinished. FindID picks the quest to open on.
/// </summary>
public class GUI_DailyQuest : MonoBehaviour
{
	[SerializeField] List<GUI_DailyQuestItem> m_Items = new List<GUI_DailyQuestItem>();
	[SerializeField] XUIButton m_PrevPageButton;
	[SerializeField] XUIButton m_NextPageButton;
	[SerializeField] NGUILabel m_PageText;

	[SerializeField] NGUILabel m_NameText;
	[SerializeField] NGUILabel m_StateText;
	[SerializeField] XUIButton m_RewardButton;
	[SerializeField] XUIButton m_ChangeButton;
	[SerializeField] XUIButton m_CloseButton;

	int m_FindID;
	int m_CurrentPage = 1;
	int m_AllPage = 1;
	bool m_Started;
	SMissionTrackInfo m_Selected;
	/// <summary>
	/// Quests already reported as seen while this dialog lives, so each is sent once.
	/// </summary>
	List<int> m_SeenIDs = new List<int>();

	/// <summary>
	/// Id of the quest to show; its page is opened and it is picked.
	/// </summary>
	public int FindID
	{
		get { return m_FindID; }
		set
		{
			m_FindID = value;
			if (m_Started)
			{
				Refresh();
			}
		}
	}

	List<SMissionTrackInfo> Quests
	{
		get { return PlayerInfomation.Instance.QuestList; }
	}

	void Start()
	{
		foreach (GUI_DailyQuestItem item in m_Items)
		{
			item.GetComponent<XUIButton>().AddClickDelegate(ItemDelegate);
		}
		m_PrevPageButton.AddClickDelegate(PrevPageDelegate);
		m_NextPageButton.AddClickDelegate(NextPageDelegate);
		m_RewardButton.AddClickDelegate(RewardDelegate);
		m_ChangeButton.AddClickDelegate(ChangeDelegate);
		m_CloseButton.AddClickDelegate(CloseDelegate);

		MenuObject.Instance.onSendDayMissionTrackInfos += On_SendDayMissionTrackInfos;
		MenuObject.Instance.onUpdateDayMissionTrackInfo += On_UpdateDayMissionTrackInfo;
		MenuObject.Instance.onChangeDayMissionOK += On_ChangeDayMissionOK;

		m_Started = true;
		Refresh();
	}

	void OnDestroy()
	{
		CancelCallBack();
	}

	void CancelCallBack()
	{
		MenuObject.Instance.onSendDayMissionTrackInfos -= On_SendDayMissionTrackInfos;
		MenuObject.Instance.onUpdateDayMissionTrackInfo -= On_UpdateDayMissionTrackInfo;
		MenuObject.Instance.onChangeDayMissionOK -= On_ChangeDayMissionOK;
	}

	/// <summary>
	/// Opens the page holding FindID and picks it; a quest no longer listed (for example one whose
	/// reward was taken) gives way to the first quest of the current page.
	/// </summary>
	void Refresh()
	{
		int perPage = System.Math.Max(1, m_Items.Count);
		m_AllPage = (Quests.Count - 1) / perPage + 1;

		int index = Quests.FindIndex(x => x.id == m_FindID);
		if (index >= 0)
		{
			m_CurrentPage = index / perPage + 1;
		}
		m_CurrentPage = System.Math.Min(System.Math.Max(m_CurrentPage, 1), m_AllPage);
		if (index < 0)
		{
			index = (m_CurrentPage - 1) * perPage;
		}

		for (int i = 0; i < m_Items.Count; i++)
		{
			int itemIndex = (m_CurrentPage - 1) * perPage + i;
			if (itemIndex < Quests.Count)
				m_Items[i].Set(Quests[itemIndex]);
			else
				m_Items[i].MakeEmpty();
		}
		m_PageText.text = m_CurrentPage.ToString() + "/" + m_AllPage.ToString();

		Select(index < Quests.Count ? Quests[index] : null);
	}

	void Select(SMissionTrackInfo info)
	{
		m_Selected = info;
		m_FindID = info != null ? info.id : 0;

		m_NameText.text = info != null ? GUI_DailyQuestItem.GetQuestName(info.id) : string.Empty;
		m_StateText.text = info != null ? GUI_DailyQuestItem.GetStateText(info) : string.Empty;
		m_RewardButton.isEnabled = info != null && info.finish && !info.reward;
		m_ChangeButton.isEnabled = info != null && !info.finish;

		// A new quest counts as seen once it is shown here; the server answers with a quest update.
		if (info != null && info.newmission && !m_SeenIDs.Contains(info.id))
		{
			m_SeenIDs.Add(info.id);
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeMissionNewState(info.id));
		}
	}

	void ItemDelegate(GameObject obj)
	{
		SMissionTrackInfo info = obj.GetComponent<GUI_DailyQuestItem>().ItemInfo;
		if (info != null)
		{
			Select(info);
		}
	}

	void PrevPageDelegate(GameObject obj)
	{
		ShowPage(m_CurrentPage > 1 ? m_CurrentPage - 1 : m_AllPage);
	}

	void NextPageDelegate(GameObject obj)
	{
		ShowPage(m_CurrentPage < m_AllPage ? m_CurrentPage + 1 : 1);
	}

	/// <summary>
	/// Turning the page picks its first quest.
	/// </summary>
	void ShowPage(int page)
	{
		int index = (page - 1) * System.Math.Max(1, m_Items.Count);
		m_CurrentPage = page;
		m_FindID = index < Quests.Count ? Quests[index].id : 0;
		Refresh();
	}

	/// <summary>
	/// The reward answer is handled by the lobby quest list, which opens the reward dialog.
	/// </summary>
	void RewardDelegate(GameObject obj)
	{
		if (m_Selected != null && m_Selected.finish && !m_Selected.reward)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetDayMissionReward(m_Selected.id));
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}

	void ChangeDelegate(GameObject obj)
	{
		if (m_Selected != null && !m_Selected.finish)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChangeDayMission(m_Selected.id));
		}
	}

	void CloseDelegate(GameObject obj)
	{
		PanelManagerCtrl.DestroyDialog("DailyQuest_Dlg");
	}

	void On_SendDayMissionTrackInfos(vectorMissionTrackInfos trackinfos)
	{
		if (!this)
		{
			CancelCallBack();
			return;
		}
		Refresh();
	}

	void On_UpdateDayMissionTrackInfo(SMissionTrackInfo trackinfo)
	{
		if (!this)
		{
			CancelCallBack();
			return;
		}
		Refresh();
	}

	/// <summary>
	/// The swapped quest keeps its place in the list under the new id, and stays picked.
	/// </summary>
	void On_ChangeDayMissionOK(int ID, SMissionTrackInfo trackinfo)
	{
		if (!this)
		{
			CancelCallBack();
			return;
		}
		if (m_FindID == ID)
		{
			m_FindID = trackinfo.id;
		}
		Refresh();
	}
}
