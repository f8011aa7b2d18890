/*
 * Displays one leaderboard row, filled from either a player entry or a clan entry, or blanked by
 * MakeEmpty. Player rows show the rank icon and hide the clan badge, and clan rows do the reverse.
 */
using UnityEngine;

public class GUI_ClanBoardItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_RankText;
    [SerializeField]
    private NGUILabel m_NameText;
    [SerializeField]
    private NGUILabel m_ScoreText;
    [SerializeField]
    private GUI_ClanIcon m_ClanIcon;
    [SerializeField]
    private NGUITexture m_RankIcon;

    private void Start()
    {
        MakeEmpty();
    }

    public void Set(SLeaderboardInfo info)
    {
        // Ranks 1 to 3 get ordinal text, and any other number is shown as it is; for example, 12
        // shows "12".
        switch (info.no)
        {
            case 1:
                m_RankText.text = "1st";
                break;
            case 2:
                m_RankText.text = "2nd";
                break;
            case 3:
                m_RankText.text = "3rd";
                break;
            default:
                m_RankText.text = info.no.ToString();
                break;
        }

        // m_RankIcon is optional and checked for null, while the other fields are used directly.
        if (m_RankIcon != null)
        {
            m_RankIcon.enabled = true;
        }

        // pvprank 는 인덱스 -1 이다
        if (m_RankIcon != null)
        {
            // pvprank 1 picks RankIcon[0], so pvprank must be at least 1.
            m_RankIcon.mainTexture = IconManager.Instance.RankIcon[info.pvprank - 1];
        }

        m_NameText.text = info.nickname;
        m_ScoreText.text = info.value.ToString();
        m_ClanIcon.Hide();
    }

    public void Set(SGuildLeaderboardInfo info)
    {
        switch (info.rank)
        {
            case 1:
                m_RankText.text = "1st";
                break;
            case 2:
                m_RankText.text = "2nd";
                break;
            case 3:
                m_RankText.text = "3rd";
                break;
            default:
                m_RankText.text = info.rank.ToString();
                break;
        }

        if (m_RankIcon != null)
        {
            m_RankIcon.enabled = false;
        }

        m_NameText.text = info.guildName;
        m_ScoreText.text = info.score.ToString();
        // Clan rows pass their guild badge to the clan icon instead of hiding it.
        m_ClanIcon.Value = info.guildBadge;
    }

    public void MakeEmpty()
    {
        // Blanks all the text and hides both icons; FillPage uses this for rows past the end of a
        // table.
        m_RankText.text = string.Empty;
        m_NameText.text = string.Empty;
        m_ScoreText.text = string.Empty;
        m_ClanIcon.Hide();
        if (m_RankIcon != null)
        {
            m_RankIcon.enabled = false;
        }
    }
}
