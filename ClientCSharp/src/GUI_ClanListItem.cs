/*
 * One row of the clan ranking list: Set fills rank, name, power, member count and badge from a
 * guild record and enables the row's button, MakeEmpty blanks the row and hides the badge, and
 * checking the row's checkbox reports its guild back to the owning list through SelectItem.
 */
using UnityEngine;

public class GUI_ClanListItem : MonoBehaviour {

    [SerializeField]
    NGUILabel m_RankText;
    [SerializeField]
    NGUILabel m_NameText;
    [SerializeField]
    NGUILabel m_PowerText;
    [SerializeField]
    NGUILabel m_NumberText;
    [SerializeField]
    GUI_ClanIcon m_Icon;
    [SerializeField]
    GUI_ClanList m_ClanList;

    NGUICheckbox m_Btn;
    XUIButton m_XBtn;

    public SGuildInfo GuildInfo { get; private set; }

	// Use this for initialization
	void Start () {
        m_Btn = gameObject.GetComponent<NGUICheckbox>();
        m_Btn.onStateChange += OnButtonSelect;
        m_XBtn = gameObject.GetComponent<XUIButton>();
	}

    public void Set(SGuildInfo info, int rank)
    {
        m_XBtn.isEnabled = true;
        // Ranks 1 to 3 get ordinal text; any other value, e.g. 4, is shown as the plain number
        // "4".
        switch (rank)
        {
            case 1: m_RankText.text = "1st";
                break;
            case 2: m_RankText.text = "2nd";
                break;
            case 3: m_RankText.text = "3rd";
                break;
            default: m_RankText.text = rank.ToString();
                break;
        }
        m_NameText.text = info.guildName;
        m_PowerText.text = info.power.ToString();
        m_NumberText.text = info.currentNum + "/" + info.maxNum;
        m_Icon.Value = info.guildBadge;
        GuildInfo = info;
    }

    public void MakeEmpty()
    {
        GuildInfo = null;
        m_XBtn.isEnabled = false;
        m_RankText.text = string.Empty;
        m_NameText.text = string.Empty;
        m_PowerText.text = string.Empty;
        m_NumberText.text = string.Empty;
        m_Icon.Hide();
    }

    public void SetSelect()
    {
        m_Btn.isChecked = true;
    }

    void OnButtonSelect(bool value)
    {
        if (value)
            m_ClanList.SelectItem(GuildInfo);
    }
}
