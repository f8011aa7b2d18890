/*
 * Drives an overhead name plate and health bar. Awake clears the labels and records the name
 * background's default scale; Setup, SetPlayerName, SetTeam and SetHP then fill the plate, and
 * SetPosition moves it. Show enables or disables every listed panel together.
 */
using System.Collections.Generic;
using UnityEngine;
public class GUI_HealthBar : MonoBehaviour
{
	public NGUILabel PlayerName;
	public Transform PlayerNameBG;
	public NGUILabel GuildName;
	public NGUISprite RankIcon;
	public NGUISlider HealthBar;
	public Transform SliderBackGround;
	public Transform BarBackGround;
	private Transform mTrans;
	public List<NGUIPanel> Panels = new List<NGUIPanel>();
	private Vector3 mBGScaleDefault = Vector3.zero;
	private void Awake()
	{
		this.GuildName.text = string.Empty;
		this.PlayerName.text = string.Empty;
		this.RankIcon.enabled = false;
		this.mTrans = base.transform;
		this.mBGScaleDefault = this.PlayerNameBG.localScale;
	}
	public void Show(bool bVisible)
	{
		int count = this.Panels.Count;
		for (int i = 0; i < count; i++)
		{
			this.Panels[i].enabled = bVisible;
		}
	}
	public void Setup(SRoomPlayerInfo info)
	{
		if (info != null)
		{
			// Rank is 1-based, so pvpRank 1 reads index 0 of RankIconName.
			this.RankIcon.spriteName = IconManager.Instance.RankIconName[info.pvpRank - 1];
			this.RankIcon.enabled = true;
			if (info.guildName != string.Empty)
			{
				this.GuildName.text = "<" + info.guildName + ">";
			}
			else
			{
				this.GuildName.text = string.Empty;
			}
		}
		else
		{
			this.GuildName.text = string.Empty;
			this.RankIcon.enabled = false;
		}
	}
	public void SetPlayerName(string name)
	{
		this.PlayerName.text = name;
		Vector3 bgScale = this.mBGScaleDefault;
		// Estimated label width plus one font size of padding. For example, relativeSize.x 5 with
		// fontSize 14 gives 5*14/0.7+14 = 114. The background grows only past its default width
		// and never shrinks below it.
		float nameWidth = this.PlayerName.relativeSize.x * this.PlayerName.fontSize / 0.7f + this.PlayerName.fontSize;
		if (nameWidth > bgScale.x)
		{
			bgScale.x = nameWidth;
		}
		this.PlayerNameBG.localScale = bgScale;
	}
	public void SetBossHp()
	{
		// Widens the bar to 386 and places the foreground at -193, half that width. The slider
		// background's x is doubled from its current value, so each call doubles it again.
		this.HealthBar.foreground.localScale = new Vector3(386f, this.HealthBar.foreground.localScale.y, 1f);
		this.HealthBar.foreground.localPosition = new Vector3(-193f, -0.5f, 0f);
		this.BarBackGround.localScale = new Vector3(386f, this.BarBackGround.localScale.y, 1f);
		this.SliderBackGround.localScale = new Vector3(this.SliderBackGround.localScale.x * 2f, this.SliderBackGround.localScale.y, 1f);
	}
	public void SetTeam(int teamID)
	{
		this.PlayerName.color = Agent.TeamColor[teamID];
	}
	public void SetHP(float hp)
	{
		this.HealthBar.sliderValue = hp;
	}
	public void SetPosition(Vector3 newPos)
	{
		this.mTrans.position = newPos;
	}
}
