/*
 * Fills a name plate. A zero rank removes the rank icon, and an empty guild name removes the guild
 * icon and label.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour 
{
	[SerializeField] NGUILabel m_NameText;
	[SerializeField] NGUILabel m_GuildNameText;
	[SerializeField] GUI_ClanIcon m_GuildIcon;
	[SerializeField] NGUISlider m_HealthBar;
	[SerializeField] UIPicture m_RankIcon;
	
	
	public void Set(string name, int rank, string guildName, int guildIcon, int teamID, bool isBoss)
	{
		m_NameText.text = name;
		
		// Destroyed parts cannot return, so Set fits one call per plate.
		if(rank == 0)
			Destroy(m_RankIcon.gameObject);
		else{
		}
		
		if(guildName != string.Empty)
		{
			m_GuildNameText.text = guildName;
			m_GuildIcon.Value = guildIcon;
		}else{
			Destroy(m_GuildIcon.gameObject);
			Destroy(m_GuildNameText.gameObject);
		}
		
		if(isBoss)
		{
			
		}
	}
}
