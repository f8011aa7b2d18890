/*
 * Fills a player detail tooltip using three row-aligned labels: values, leaderboard ranks and
 * localized titles. Attribute values come from the character attribute list, and the win rate from
 * the win, loss and runaway counts. Ranks come from the leaderboard info; critical and dodge have
 * no rank and show dashes. An attribute missing from the list leaves its value row empty.
 */
using UnityEngine;

public class GUI_ToolTipItemChar : GUI_ToolTipItemBase 
{
	[SerializeField]
	private NGUILabel m_Values;

	[SerializeField]
	private NGUILabel m_Ranks;

	[SerializeField]
	private NGUILabel m_Titles;

	public override void Set(SPlayerDetailsInfo charaInfo)
	{
		string attack = string.Empty;
		string defence = string.Empty;
		string hp = string.Empty;
		string winStr = string.Empty;
		string winPercentStr = string.Empty;
		string critStr = string.Empty;
		string dodgeStr = string.Empty;

		string winRank = string.Empty;
		string attackRank = string.Empty;
		string defenceRank = string.Empty;
		string hpRank = string.Empty;
		string crtRank = string.Empty;
		string dodgeRank = string.Empty;

		uint dodge = 0;

		foreach(SCharacterAttributeInfo iter in charaInfo.characterAttribute)
		{
			AttribTypeEnum ss = new AttribTypeEnum(iter.attrID);
			switch(ss.Get())
			{
			case AttribTypeEnum.ATTR_PHYATK:	//attack
				attack = iter.finalattrVal.ToString();
				break;
			case AttribTypeEnum.ATTR_PHYDEF:	//defence
				defence = iter.finalattrVal.ToString();
				// Shown dodge is the dodge attribute plus one point per 200 defence, using integer
				// division, e.g. defence 450 and dodge 3 give 5%.
				dodge += iter.finalattrVal/200;
				break;
			case AttribTypeEnum.ATTR_MAXHP: //hp
				hp = iter.finalattrVal.ToString();
				break;
			case AttribTypeEnum.ATTR_DODGE:
				dodge += iter.finalattrVal;
				break;
			case AttribTypeEnum.ATTR_ATKCRITICAL:
				critStr = iter.finalattrVal.ToString() + "%";
				break;
			default:
				break;

			}
		}

		dodgeStr = dodge.ToString() + "%";
		//win & rank
		if(charaInfo.win + charaInfo.lose + charaInfo.runaway == 0)
		{
			// With no games the rate shows dashes, which avoids dividing by zero; otherwise 3
			// wins, 1 loss and 0 runaways give "75.00%".
			winPercentStr = "--  --";
		}
		else
		{
			winPercentStr = (((float)charaInfo.win/(float)(charaInfo.win + charaInfo.lose + charaInfo.runaway)) * 100).ToString("F2") + "%";
		}

		winRank = charaInfo.leaderboardinfo.rankWin.ToString();

		attackRank = charaInfo.leaderboardinfo.rankAtk.ToString();
		defenceRank = charaInfo.leaderboardinfo.rankDef.ToString();
		hpRank = charaInfo.leaderboardinfo.rankHp.ToString();

		crtRank = "--  --";
		dodgeRank = "--  --";

		//fill value
		m_Values.text = string.Format("{0}\n{1}\n{2}\n{3}{4}\n{5}\n{6}",  
		                              attack, 
		                              defence,
		                              hp,
		                              winStr,
		                              winPercentStr,
		                              critStr,
		                              dodgeStr);
		
		//rank
		m_Ranks.text = string.Format("{0}\n{1}\n{2}\n{3}{4}\n{5}\n{6}",  
		                             attackRank,
		                             defenceRank,
		                             hpRank,
		                             string.Empty,
		                             winRank,
		                             crtRank,
		                             dodgeRank);
		
		//titles
		m_Titles.text = string.Format("{0}\n{1}\n{2}\n{3}{4}\n{5}\n{6}", 
		                              Localization.instance.Get("ATK"),
		                              Localization.instance.Get("DEF"),
		                              Localization.instance.Get("HP"),
		                              string.Empty,
		                              Localization.instance.Get("ATT_WIN"),
		                              Localization.instance.Get("CRT"),
		                              Localization.instance.Get("DODGE"));
	}
}
