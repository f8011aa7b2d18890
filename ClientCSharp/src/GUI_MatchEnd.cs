/*
 * Shows the end-of-match results panel. On_GameEnd, or On_TutorialEnd for the tutorial, fills the
 * player rows, reward icon, avatar model and starting experience bar from
 * PlayerInfomation.Instance, and sets m_Win when the local player is among the winners. When the
 * panel's transition 0 ends, StartDelegate starts Pacing. Pacing shows the win effect for one
 * second, then runs AnimateLvlExpBar and AddPvpExp side by side. The continue and post buttons
 * stop those coroutines by name and return control through MenuObject.SetEndWait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_MatchEnd : MonoBehaviour
{
	[SerializeField] private UIProgressBar m_ExperienceBar;
	[SerializeField] private SpriteText m_PvpRankEarnedText;
	[SerializeField] private Transform m_ModelHolder;
	[SerializeField] private SpriteText m_PvpRankText;
	[SerializeField] private GameObject m_LevelUpParticle;
	[SerializeField] private Transform m_BarEndParticlePos;
	[SerializeField] private Transform m_LevelParticlePos;
	[SerializeField] private List<GUI_MatchEndPlayerItem> m_PlayerItemsList;
	[SerializeField] private XUIButton m_ContinueButton;
	[SerializeField] private UIButton m_PvpLeaderBoardButton;
	[SerializeField] private GameObject m_LevelUpVFX;
	[SerializeField] private GameObject m_WinVFX;
	[SerializeField] private Transform m_WinVFXPos;
	[SerializeField] private UIPicture m_WinText;
	[SerializeField] private List<XUIButton> m_PostPVEButton;
	[SerializeField] private Transform m_PostButtonTransform;
	[SerializeField] private UIPanel m_LvUpPanel;
	[SerializeField] private UIButton[] m_RewardItemIcon;

	/// <summary>
	/// Set by On_GameEnd and read by Pacing, so the win effect depends on the data filled in before
	/// transition 0 finishes.
	/// </summary>
	bool m_Win;
	private UIPanel m_Panel;
	/// <summary>
	/// PvP experience currently shown, which AddPvpExp steps toward GainPvpExp; On_GameEnd resets
	/// it to 0.
	/// </summary>
	long m_pvpExp;
	int m_PrevLevel;

	void Awake()
	{
		m_ExperienceBar.Value = 0f;
		m_Panel = GetComponent<UIPanel>();
		m_ContinueButton.AddClickDelegate(MatchEndContinueDelegate);
		// The end of transition 0 starts the pacing animation; the handler for transition 2 is
		// empty.
		m_Panel.GetTransition(0).AddTransitionEndDelegate(StartDelegate);
		m_Panel.GetTransition(2).AddTransitionEndDelegate(EndDelegate);
		m_WinText.renderer.enabled = false;
		// The reward icon starts hidden and is shown only once a reward item ID is known.
		m_RewardItemIcon[0].Hide(true);
	}

	void Start()
	{
		foreach (XUIButton button in m_PostPVEButton)
		{
			button.AddClickDelegate(PostPVEStatusDelegate);
		}
	}


	public void On_GameEnd()
	{
		gameObject.SetActiveRecursively(true);
		m_WinText.renderer.enabled = false;
		foreach (GUI_MatchEndPlayerItem item in m_PlayerItemsList)
		{
			item.MakeEmpty();
		}
		// A reward ID of 0 means no reward, so the icon is hidden and the tooltip ID cleared;
		// otherwise the tooltip would keep the previous item.
		if (PlayerInfomation.Instance.MatchEndRewardID != 0)
		{
			m_RewardItemIcon[0].Hide(false);
			StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[PlayerInfomation.Instance.MatchEndRewardID].BundleName, m_RewardItemIcon[0].gameObject));
			m_RewardItemIcon[0].GetComponent<GUI_ToolTip>().m_ItemID = PlayerInfomation.Instance.MatchEndRewardID;
		}
		else
		{
			m_RewardItemIcon[0].Hide(true);
			m_RewardItemIcon[0].GetComponent<GUI_ToolTip>().m_ItemID = 0;
		}

		// Starts the bar at the pre-match fraction, e.g. 30 of 120 experience gives 0.25;
		// AnimateLvlExpBar fills it from here.
		m_ExperienceBar.Value = (float)PlayerInfomation.Instance.PreviousExp / (float)PlayerInfomation.Instance.PreviousNeededExp;
		m_Win = false;

		// In team modes winners fill rows from slot 0 and losers from slot 4, each with their own
		// team ID; the last argument marks a loser row.
		if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameType.Get() != EGameType.eGameType_Single)
		{
			int count = 0;
			for (; count < PlayerInfomation.Instance.MatchEndWinners.Count; count++)
			{
				m_PlayerItemsList[count].Set(PlayerInfomation.Instance.MatchEndWinners[count].AgentName, false, PlayerInfomation.Instance.MatchEndWinners[count].teamId, false);
				// Reference comparison with MatchEndMe decides whether the local player won.
				if (PlayerInfomation.Instance.MatchEndWinners[count] == PlayerInfomation.Instance.MatchEndMe)
				{
					m_Win = true;
				}
			}
			for (int count2 = 0; count2 < (PlayerInfomation.Instance.MatchEndLosers.Count); count2++)
			{
				m_PlayerItemsList[count2 + 4].Set(PlayerInfomation.Instance.MatchEndLosers[count2].AgentName, false, PlayerInfomation.Instance.MatchEndLosers[count2].teamId, true);
			}
		}
		else if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameType.Get() == EGameType.eGameType_Single)
		{
			for (int count = 0; count < PlayerInfomation.Instance.MatchEndWinners.Count; count++)
			{
				m_PlayerItemsList[count].Set(PlayerInfomation.Instance.MatchEndWinners[count].AgentName, false, 1, false);
				if (PlayerInfomation.Instance.MatchEndWinners[count] == PlayerInfomation.Instance.MatchEndMe)
				{
					m_Win = true;
				}
			}
			for (int count = 0; count < (PlayerInfomation.Instance.MatchEndLosers.Count); count++)
			{
				m_PlayerItemsList[count + PlayerInfomation.Instance.MatchEndWinners.Count].Set(PlayerInfomation.Instance.MatchEndLosers[count].AgentName, false, 1, true);
			}
		}

		// Post buttons appear only after a PvE win; a zero scale hides them without deactivating
		// the object.
		if (PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_PvE && m_Win)
		{
			m_PostButtonTransform.localScale = Vector3.one;
		}
		else
		{
			m_PostButtonTransform.localScale = Vector3.zero;
		}

		// A losing player of level 5 or more outside training gets the consolation message about
		// half the time, because Random.Range(0, 2) with int bounds returns 0 or 1.
		if (!m_Win && PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameMode.Get() != EGameMode.eGameMode_Train && PlayerInfomation.Instance.Level >= 5)
		{

			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				GUI_FloatingInfo.Add(Localization.instance.Get("Text_LoseGame"), Localization.instance.Get("Text_LoseGameContent"));
				MenuObject.Instance.On_ChatResponse(new EChatType(6), string.Empty, Localization.instance.Get("Text_LoseGame") + Localization.instance.Get("Text_LoseGameContent"));
			}
		}

		GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[PlayerInfomation.Instance.CharacterType], m_ModelHolder, false, null, MenuObject.Instance.GetCurrentEquipmentList());
		m_pvpExp = 0;
		// Shows "0EXP" until AddPvpExp starts counting.
		SetPvpRank();
	}

	/// <summary>
	/// Tutorial variant: only the local player row is filled, the bar is empty, the post buttons
	/// are hidden and a fixed reward item is shown, with the same ID also set on its tooltip.
	/// </summary>
	public void On_TutorialEnd(Player me)
	{
		gameObject.SetActiveRecursively(true);
		m_PostButtonTransform.localScale = Vector3.zero;
		m_ExperienceBar.Value = 0f;
		foreach (GUI_MatchEndPlayerItem item in m_PlayerItemsList)
		{
			item.MakeEmpty();
		}
		m_RewardItemIcon[0].Hide(false);
		m_PlayerItemsList[0].SetMyPlayer();
		GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[PlayerInfomation.Instance.CharacterType], m_ModelHolder);

		StartCoroutine(IconManager.LoadIcon(ItemManager.Instance.Items[800009].BundleName, m_RewardItemIcon[0].gameObject));
		m_RewardItemIcon[0].GetComponent<GUI_ToolTip>().m_ItemID =  800009;



	}

	/// <summary>
	/// Positive values get a "+" prefix; zero shows "0EXP", and negative values keep their own
	/// minus sign, e.g. -6 shows "-6EXP".
	/// </summary>
	void SetPvpRank()
	{
		if (m_pvpExp > 0)
		{
			m_PvpRankEarnedText.Text = "+" + m_pvpExp+ "EXP";
		}
		else
		{
			m_PvpRankEarnedText.Text =  m_pvpExp + "EXP";
		}
	}

	void MatchEndContinueDelegate(GameObject obj)
	{
		// Stops the result animations first so they don't keep running after the panel is left.
		StopMenuCoroutine();
		MenuObject.Instance.SetEndWait(false, true);
	}

	void StartDelegate(EZTransition transition)
	{
		LogManager.Log_Debug("MatchEnd Panel Started");
		// Started by name so that StopMenuCoroutine can stop it: StopCoroutine(string) only
		// affects coroutines started with a string.
		StartCoroutine("Pacing");
		m_ExperienceBar.Text = "+0";
	}

	void EndDelegate(EZTransition transition)
	{

	}


	 /// <summary>
	 /// When m_Win is set, shows the win effect and text for one second. It then hides the text and
	 /// starts the level bar and PvP counter by name so both run at the same time.
	 /// </summary>
	 System.Collections.IEnumerator Pacing() ///追加VFX
	{
		if (m_Win)
		{
			GameObject winvfx = Instantiate(m_WinVFX) as GameObject;
			winvfx.transform.parent = m_WinVFXPos;
			winvfx.transform.localPosition = Vector3.zero;
			m_WinText.renderer.enabled = true;
		}
		yield return new WaitForSeconds(1.0f);

		m_WinText.renderer.enabled = false;
		LogManager.Log_Info("Pacing");
		StartCoroutine("AnimateLvlExpBar");
		StartCoroutine("AddPvpExp");
	}

	 System.Collections.IEnumerator AnimateLvlExpBar()
	{
		LogManager.Log_Info("AnimateExpBar");
		PlayerInfomation pi = PlayerInfomation.Instance;
		// A positive level difference takes the level-up path; otherwise the bar only moves within
		// the current level.
		int levelDiff = pi.Level - pi.PreviousLevel;
		m_PrevLevel = pi.PreviousLevel;
		pi.Level = pi.Level;  

		float devisor = 3f;

		m_ExperienceBar.Text = "+" + PlayerInfomation.Instance.GainExp.ToString();
		if (levelDiff > 0)
		{
			while (m_ExperienceBar.Value < 1f)
			{
				// Each frame adds deltaTime / 3 of a full bar, because PreviousNeededExp cancels
				// out, so an empty bar fills in about three seconds.
				m_ExperienceBar.Value += pi.PreviousNeededExp / devisor / (float)pi.PreviousNeededExp * Time.deltaTime;
				yield return 0;
			}

			float ExpUpdate = (float)pi.PreviousExp;
			float total = -1; 
			while (m_ExperienceBar.Value < 1f)
			{
				ExpUpdate += pi.PreviousNeededExp / devisor * Time.deltaTime;
				total = 1.0f / (float)pi.PreviousNeededExp * ExpUpdate;
				m_ExperienceBar.Value = total;


				yield return 0;
			}
			m_ExperienceBar.Value = (float)pi.PreviousNeededExp;
			// Level-up sequence: a particle at the bar end, another at the level label 0.1 s
			// later, then after 0.4 s the level-up panel with its sound and effect, both parented
			// to that panel.
			Instantiate(m_LevelUpParticle, m_BarEndParticlePos.position, Quaternion.identity);
			yield return new WaitForSeconds(.1f);
			Instantiate(m_LevelUpParticle, m_LevelParticlePos.position, Quaternion.identity);
			yield return new WaitForSeconds(.4f);
			m_LvUpPanel.BringIn();
			AudioSource audio = SoundManager.Instance.UISounds.Play("LevelUp", gameObject);
			audio.transform.parent = m_LvUpPanel.transform;
			GameObject vfx = Instantiate(m_LevelUpVFX) as GameObject;
			vfx.transform.parent = m_LvUpPanel.transform;
			vfx.transform.localPosition = new Vector3(0.0f, 0.0f, -15.0f);
			// The bar restarts from empty for the new level and grows by NeededExp / 3 per second,
			// e.g. it reaches half a bar in about 1.5 seconds.
			m_ExperienceBar.Value = 0f;
			ExpUpdate = 0;
			while (m_ExperienceBar.Value < (float)pi.CurrentExp / (float)pi.NeededExp)
			{
				ExpUpdate += pi.NeededExp / devisor * Time.deltaTime;
				total = 1.0f / (float)pi.NeededExp * ExpUpdate;
				m_ExperienceBar.Value = total;

				yield return 0;
			}
			m_ExperienceBar.Value = (float)pi.CurrentExp / (float)pi.NeededExp;
		}
		else
		{
			// Same level: starts at PreviousExp / NeededExp and rises by a third of a bar per
			// second until it reaches CurrentExp / NeededExp.
			m_ExperienceBar.Value = (float)(pi.PreviousExp) / (float)pi.NeededExp;
			float ExpUpdate = (float)pi.PreviousExp;
			while (m_ExperienceBar.Value < (float)pi.CurrentExp / (float)pi.NeededExp)
			{
				ExpUpdate += pi.NeededExp / devisor * Time.deltaTime;
				float total = 1.0f / (float)pi.NeededExp * ExpUpdate;
				m_ExperienceBar.Value = total;
				yield return 0;
			}
		}

		// Snaps to the exact final fraction, because the per-frame steps can pass it.
		m_ExperienceBar.Value = (float)pi.CurrentExp / (float)pi.NeededExp;
	}
	
	 /// <summary>
	 /// Counts the shown PvP experience toward GainPvpExp in steps of 3 per frame, up or down, then
	 /// sets the exact value. For example, a target of 10 shows 3, 6, 9, 12 and then 10.
	 /// </summary>
	 System.Collections.IEnumerator AddPvpExp()
	{
		LogManager.Log_Debug("lasteearn:" + PlayerInfomation.Instance.GainPvpExp);
		if (m_pvpExp < PlayerInfomation.Instance.GainPvpExp)
		{
			while (m_pvpExp < PlayerInfomation.Instance.GainPvpExp)
			{
				m_pvpExp += 3;
				SetPvpRank();
				yield return 0;
			}
		}
		else
		{
			while (m_pvpExp > PlayerInfomation.Instance.GainPvpExp)
			{
				m_pvpExp -= 3;
				SetPvpRank();
				yield return 0;
			}
		}
		m_pvpExp = PlayerInfomation.Instance.GainPvpExp;
		SetPvpRank();
	}

	/// <summary>
	/// Stops all three name-started coroutines, since Pacing may already have started the other
	/// two.
	/// </summary>
	public void StopMenuCoroutine()
	{
		StopCoroutine("Pacing");
		StopCoroutine("AnimateLvlExpBar");
		StopCoroutine("AddPvpExp");
	}

	/// <summary>
	/// Posts the PvE result through GUI_PostState, then leaves the panel the same way the continue
	/// button does.
	/// </summary>
	private void PostPVEStatusDelegate(GameObject obj)
	{
		GUI_PostState.Instance.PostPVEState();

		StopMenuCoroutine();
		MenuObject.Instance.SetEndWait(false, true);
	}

}
