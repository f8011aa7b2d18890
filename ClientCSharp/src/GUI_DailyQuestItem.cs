using UnityEngine;

/// <summary>
/// One row of a daily quest list: quest name, progress or state, and a mark for quests not seen
/// yet. The row is a button; the list decides what its click does.
/// </summary>
public class GUI_DailyQuestItem : MonoBehaviour
{
	[SerializeField] NGUILabel m_TitleText;
	[SerializeField] NGUILabel m_StateText;
	[SerializeField] NGUISprite m_NewIcon;

	SMissionTrackInfo m_ItemInfo;

	XUIButton m_Button;

	public SMissionTrackInfo ItemInfo
	{
		get { return m_ItemInfo; }
	}

	void Awake()
	{
		m_Button = gameObject.GetComponent<XUIButton>();
	}

	/// <summary>
	/// Enables the row again, since MakeEmpty disables it for unused slots.
	/// </summary>
	public void Set(SMissionTrackInfo info)
	{
		m_ItemInfo = info;
		if (m_Button != null)
		{
			m_Button.isEnabled = true;
		}
		m_TitleText.text = GetQuestName(info.id);
		m_StateText.text = GetStateText(info);
		m_NewIcon.enabled = info.newmission;
	}

	/// <summary>
	/// Clears the slot and disables its button, so clicks on empty rows give no ItemInfo.
	/// </summary>
	public void MakeEmpty()
	{
		m_ItemInfo = null;
		m_TitleText.text = string.Empty;
		m_StateText.text = string.Empty;
		m_NewIcon.enabled = false;
		if (m_Button != null)
		{
			m_Button.isEnabled = false;
		}
	}

	/// <summary>
	/// Name from the quest table; a quest missing from it shows its id.
	/// </summary>
	public static string GetQuestName(int questID)
	{
		if (DataManager.Instance.QuestData.ContainsKey(questID))
		{
			return DataManager.Instance.QuestData[questID].Name;
		}
		return questID.ToString();
	}

	/// <summary>
	/// A claimed reward, a reward waiting to be claimed, or the count reached so far.
	/// </summary>
	public static string GetStateText(SMissionTrackInfo info)
	{
		if (info.finish)
		{
			return Localization.instance.Get(info.reward ? "Quest_Rewarded" : "Quest_Finished");
		}
		return info.nowcount.ToString();
	}
}
