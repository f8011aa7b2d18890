using UnityEngine;

/// <summary>
/// Reward dialog (QuestSuccess_Dlg) shown after the server granted a daily quest's reward. The
/// lobby quest list sets m_GetRewardID and then brings the dialog in.
/// </summary>
public class GUI_DailyQuestFinish : MonoBehaviour
{
	/// <summary>
	/// Quest whose reward was just received.
	/// </summary>
	public int m_GetRewardID;

	[SerializeField] private NGUILabel m_QuestNameText;
	[SerializeField] private XUIButton m_OKButton;

	private int m_ShownID;

	void Start()
	{
		m_OKButton.AddClickDelegate(OKDelegate);
	}

	/// <summary>
	/// The id is a plain field, so the text follows it here; it is set before the dialog is
	/// brought in, which may be before this object's first frame.
	/// </summary>
	void Update()
	{
		if (m_ShownID != m_GetRewardID)
		{
			m_ShownID = m_GetRewardID;
			m_QuestNameText.text = GUI_DailyQuestItem.GetQuestName(m_GetRewardID);
		}
	}

	void OKDelegate(GameObject obj)
	{
		PanelManagerCtrl.DestroyDialog("QuestSuccess_Dlg");
	}
}
