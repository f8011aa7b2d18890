/*
 * Row widget for the clan member panel that shows either a member or an applicant record. Set for
 * a member stores it in MemberInfo and clears ApplicantInfo, Set for an applicant does the
 * reverse, and MakeEmpty clears both and disables the button. Clicking an enabled row opens the
 * context menu for this item.
 */
using UnityEngine;

public class GUI_ClanMemberItem : MonoBehaviour {

    [SerializeField]
    NGUILabel m_LvText;
    [SerializeField]
    NGUILabel m_NameText;
    [SerializeField]
    NGUILabel m_PowerText;
    [SerializeField]
    NGUILabel m_MarksText;
    [SerializeField]
    NGUISprite m_RankIcon;
    [SerializeField]
    NGUISprite m_UserTypeIcon;
    [SerializeField]
    NGUISprite m_GuildLevelIcon;

    XUIButton m_Btn;

    public SGuildPlayerInfo MemberInfo { get; private set; }
    public SGuildApplyPlayerInfo ApplicantInfo { get; private set; }

	void Awake () {
        m_Btn = gameObject.GetComponent<XUIButton>();
        m_Btn.AddClickDelegate(ClickDelegate);
	}

    public void Set(SGuildPlayerInfo info)
    {
        MemberInfo = info;
        ApplicantInfo = null;
        m_LvText.text = "LV." + info.level;
        m_NameText.text = info.nickname;
        m_PowerText.text = info.power.ToString();
        m_MarksText.text = info.score.ToString();
        m_RankIcon.enabled = true;
        m_UserTypeIcon.enabled = true;
        m_GuildLevelIcon.enabled = true;
        // pvprank and privilege are 1-based indexes into IconManager's name tables, so rank 1
        // reads entry 0.
        m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.pvprank-1];
        m_UserTypeIcon.spriteName = IconManager.Instance.GetUserTypeName(info.userType, new EClientType(0));
        m_GuildLevelIcon.spriteName = IconManager.Instance.GuildLevelIconName[info.privilege-1];
        // Resizes the sprite to match the newly chosen privilege image.
        m_GuildLevelIcon.MakePixelPerfect();
        m_Btn.isEnabled = true;
    }

    public void Set(SGuildApplyPlayerInfo info)
    {
        MemberInfo = null;
        ApplicantInfo = info;
        m_LvText.text = "LV." + info.level;
        m_NameText.text = info.nickname;
        m_PowerText.text = info.power.ToString();
        // Applicants have no score and no guild privilege, so the marks column shows a dash and
        // the privilege icon is hidden.
        m_MarksText.text = "-";
        m_RankIcon.enabled = true;
        m_UserTypeIcon.enabled = true;
        m_GuildLevelIcon.enabled = false;
        m_RankIcon.spriteName = IconManager.Instance.RankIconName[info.pvprank-1];
        m_UserTypeIcon.spriteName = IconManager.Instance.GetUserTypeName(info.userType, new EClientType(0));
        m_Btn.isEnabled = true;
    }

    public void MakeEmpty()
    {
        MemberInfo = null;
        ApplicantInfo = null;
        m_LvText.text = string.Empty;
        m_NameText.text = string.Empty;
        m_PowerText.text = string.Empty;
        m_MarksText.text = string.Empty;
        if (m_RankIcon != null)
            m_RankIcon.enabled = false;
        if (m_UserTypeIcon != null)
            m_UserTypeIcon.enabled = false;
        m_GuildLevelIcon.enabled = false;
        m_Btn.isEnabled = false;
    }

    /// <summary>
    /// Passes this item, a position offset from the row, and the viewer's own GuildPrivilege, which
    /// GUI_ClanMember sets from the member-list reply.
    /// </summary>
    void ClickDelegate(GameObject go)
    {
        GUI_ContextMenu.Show(this, new Vector3(transform.position.x + 17f, transform.position.y + 0.45f, transform.position.z - 1f),
            PlayerInfomation.Instance.GuildPrivilege);
    }
}
