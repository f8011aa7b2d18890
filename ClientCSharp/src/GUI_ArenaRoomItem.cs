/*
 * Fills one row of the arena room list from an SRoomInfo and a status string, or blanks it, and
 * turns a click on a filled row into a join attempt. Set stores the room in RoomInfo and MakeEmpty
 * clears it; OnClick and CheckAndJoin act only while it is non-null. CheckAndJoin applies level
 * and fight-power rules. It either calls ProcessJoin directly or shows a popup whose OK answer
 * reaches ProcessJoin through PowerPopupDelegate. ProcessJoin opens the password dialog or sends
 * the join request, then records the room's first map as the player's map.
 */
using SettingType = EGameSetting;
using UnityEngine;
using System.Collections.Generic;


public class GUI_ArenaRoomItem : MonoBehaviour {

	static Color PVEColor = new Color (0xB0 / 255f, 0x5E / 255f, 0x5E / 255f);
	static Color PVPColor = new Color (0x4E / 255f, 0x95 / 255f, 0x93 / 255f);

	static Color FightColor = new Color (0xC5 / 255f, 0x42 / 255f, 0x30 / 255f);
	static Color WaitColor = new Color (0x60 / 255f, 0xC3 / 255f, 0x30 / 255f);
	
	[SerializeField]
	NGUILabel m_RoomNameText;
	[SerializeField]
	NGUILabel m_PlayersText;
	[SerializeField]
	NGUILabel m_RoomIdText;
	[SerializeField]
	NGUILabel m_RoomLevelText;
	[SerializeField]
	NGUILabel m_RoomTypeText;
	[SerializeField]
	UIStateToggleBtn m_Icon;
	[SerializeField]
	NGUILabel m_StatusText;
	[SerializeField]
	NGUILabel m_BetValueText;
	[SerializeField]
	UIPicture m_PwdIcon;
	[SerializeField]
	NGUITexture m_CoinIcon;
	[SerializeField]
	List<UIRadioBtn> m_SettingIcon;
	[SerializeField]
	NGUISprite m_DeadEyeIcon;

	[SerializeField]
	List<SpriteText> m_Others;

	public SRoomInfo RoomInfo {
		get;
		private set;
	}

	XUIButton m_Button;
	
	// Use this for initialization
	void Awake () {
		// Set and MakeEmpty both use this cached button, so Awake must run before either; the
		// object needs an XUIButton component.
		m_Button = GetComponent<XUIButton>();


	}

	void Start()
	{

	}

	public void Set (SRoomInfo info, string roomStatus)
	{
		RoomInfo = info;

		// The status string is both a localization key and the state name later passed to the
		// toggle icon; only "WAITING" gets WaitColor, and every other value gets FightColor.
		m_StatusText.text = Localization.instance.Get(roomStatus);

		if (roomStatus == "WAITING")
		{
			m_StatusText.color = WaitColor;
		}
		else
		{
			m_StatusText.color = FightColor;
		}

		m_Button.isEnabled = true;

		m_RoomNameText.text = info.roomName;
		m_PlayersText.text = info.roomChangeInfo.curNum + "/" + info.maxNum;
		m_RoomIdText.text = info.roomChangeInfo.roomIndex.ToString();

		m_RoomLevelText.text = "LV. " + info.minLevel ;
		// A minimum level of 1 or less shows no level text; PvE rooms then overwrite the text with
		// the map level.
		if (info.minLevel <= 1)
		{
			m_RoomLevelText.text = string.Empty;
		}

		NGUITools.SetActive(m_DeadEyeIcon.gameObject, false);
		if (info.gameMode.Get() == EGameMode.eGameMode_PvE)
		{
			m_RoomTypeText.text = "PVE";
			m_RoomTypeText.color = PVEColor;

			// Reads the level of the room's first map, so mapIDs needs at least one entry and it
			// must be valid for LevelData.
			int mapLevel = DataManager.Instance.LevelData[(int)info.mapIDs[0]].Level;
			m_RoomLevelText.text = "LV. " + mapLevel;

			for (int i = 0; i < m_SettingIcon.Count; ++i)
			{
				m_SettingIcon[i].Hide(true);
			}
		}
		else
		{
			m_RoomTypeText.text = "PVP";
			m_RoomTypeText.color = PVPColor;

			for (int i = 0; i < m_SettingIcon.Count; ++i)
			{
				m_SettingIcon[i].Hide(false);
			}

			// Each setting flag is tested by its bit: icon 0 shows NO_ENTER, 1 NO_CHAT and 2
			// NO_SKILL, so a PvP row needs at least three setting icons.
			if ((info.setting & SettingType.NO_ENTER) > 0)
			{
				m_SettingIcon[0].controlIsEnabled = true;
			}
			else
			{
				m_SettingIcon[0].controlIsEnabled = false;
			}
			if ((info.setting & SettingType.NO_CHAT) > 0)
			{
				m_SettingIcon[1].controlIsEnabled = true;
			}
			else
			{
				m_SettingIcon[1].controlIsEnabled = false;
			}
			if ((info.setting & SettingType.NO_SKILL) > 0)
			{
				m_SettingIcon[2].controlIsEnabled = true;
			}
			else
			{
				m_SettingIcon[2].controlIsEnabled = false;
			}

			if ((info.setting & SettingType.SNIPE) > 0)
			{
				NGUITools.SetActive(m_DeadEyeIcon.gameObject, true);
			}
		}

		m_Icon.Hide(false);
		m_Icon.SetToggleState(roomStatus);

		// Any password other than the empty string, including null, shows the lock icon.
		if (info.password != string.Empty)
		{
			m_PwdIcon.Hide(false);
		} 
		else 
		{
			m_PwdIcon.Hide(true);
		}

		// The coin icon is optional and null-checked. Gold uses Coin[0] and any other money type
		// Coin[1]; a zero or negative stake hides both value and icon.
		if (info.moneyVal > 0)
		{
			m_BetValueText.text = info.moneyVal.ToString();

			if (m_CoinIcon != null)
			{
				m_CoinIcon.enabled = true;
			}
			
			if (info.moneyType.Get() == EMoneyType.eMoney_Gold)
			{
				if (m_CoinIcon != null)
				{
					m_CoinIcon.mainTexture = IconManager.Instance.Coin[0];
				}
			}
			else
			{
				if (m_CoinIcon != null)
				{
					m_CoinIcon.mainTexture = IconManager.Instance.Coin[1];
				}
			}
		}
		else
		{
			if (m_CoinIcon != null)
			{
				m_CoinIcon.enabled = false;
			}
			m_BetValueText.text = string.Empty;
		}





	}

	public void MakeEmpty()
	{
		RoomInfo = null;



		m_Button.isEnabled = false;

		m_Icon.Hide(true);
		m_StatusText.text = string.Empty;
		m_PlayersText.text = string.Empty;
		m_RoomIdText.text = string.Empty;
		m_RoomNameText.text = string.Empty;
		m_RoomTypeText.text = string.Empty;
		m_RoomLevelText.text = string.Empty;

		m_PwdIcon.Hide(true);
		for (int i = 0; i < m_SettingIcon.Count; ++i)
		{
			m_SettingIcon[i].Hide(true);
		}

		if (m_CoinIcon != null)
		{
			m_CoinIcon.enabled = false;
		}

		NGUITools.SetActive(m_DeadEyeIcon.gameObject, false);

		m_BetValueText.text = string.Empty;
	}

	void OnClick()
	{
		if (RoomInfo != null)
		{
			CheckAndJoin();
		}
	}

	public void CheckAndJoin()
	{
		LogManager.Log_Debug("check and join");
		if (RoomInfo != null)
		{
			if (RoomInfo.gameMode.Get() == EGameMode.eGameMode_PvE)
			{
				// couldn't join PVE if your level is not enough
				int mapLevel = DataManager.Instance.LevelData[(int)RoomInfo.mapIDs[0]].Level;
				if (mapLevel > PlayerInfomation.Instance.Level)
				{
					GUI_PopUpManager.Instance.ShowErrorPopup("Error", string.Format(Localization.instance.Get("eMapError_MapLevelLimit"), mapLevel), null);
				}
				else
				{
					ProcessJoin();
				}
			}
			else
			{
				// Password rooms skip the power checks, because ProcessJoin asks for the password.
				if (RoomInfo.password != string.Empty)
				{
					ProcessJoin();
				}
				else
				{
					// special master and player
					if (RoomInfo.roomChangeInfo.masterLevel < 5 && PlayerInfomation.Instance.Level < 5)
					{
						ProcessJoin();
						return;
					}

					if ((RoomInfo.setting & SettingType.SNIPE) > 0)
					{
						ProcessJoin();
						return;
					}

					// Example: master power 3000 against player 1500 is a ratio of 2.0, above 1.5,
					// so the player must confirm; 2000 against 1500 is 1.33 and joins at once.
					// Equal powers take the else branch and join.
					if (RoomInfo.roomChangeInfo.masterPower > PlayerInfomation.Instance.FightPower)
					{
						if (!CheckPower(RoomInfo.roomChangeInfo.masterPower, PlayerInfomation.Instance.FightPower, PlayerInfomation.Instance.Level))
						{
							GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_JoinWeak"), PowerPopupDelegate);
						}
						else
						{
							ProcessJoin();
						}


					}
					else
					{
						// Here the player is the stronger side. If the player's power is more than
						// 1.5 times the master's, a master above level 8 lets the player confirm,
						// and otherwise the join is refused.
						if (!CheckPower(PlayerInfomation.Instance.FightPower, RoomInfo.roomChangeInfo.masterPower, RoomInfo.roomChangeInfo.masterLevel))
						{
							if (RoomInfo.roomChangeInfo.masterLevel > 8)
							{
								GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_JoinStrong"), PowerPopupDelegate);
							}
							else
							{
								GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "You are too strong for the new players in this room.", null);

							}
						}
						else
						{
							ProcessJoin();
						}
					}
				}
			}


		}
	}

	void PowerPopupDelegate(PopupEndResult res)
	{
		// The popup answers later; Unity's equality reports a destroyed component as null, so a
		// row destroyed in the meantime does nothing.
		if (this == null)
		{
			return;
		}

		if (res == PopupEndResult.PER_OK)
		{
			ProcessJoin();
		}
	}

	void ProcessJoin()
	{
		if (RoomInfo == null)
		{
			return;
		}

		LogManager.Log_Info("RoomId: " + RoomInfo.roomChangeInfo.roomIndex);

		if (RoomInfo.password != string.Empty)
		{
			PanelManagerCtrl.GetDialogComponent<GUI_RoomPassword>("RoomPassword_Dlg").Show(RoomInfo.roomChangeInfo.roomIndex, false);
		}
		else
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.JoinRoom(RoomInfo.roomChangeInfo.roomIndex, string.Empty));
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}

		// This runs on both paths, before the server has answered.
		PlayerInfomation.Instance.MapID = (int)RoomInfo.mapIDs[0];
	}


	/// <summary>
	/// Returns false when powerHigh / powerLow exceeds 1.5. Both level branches use 1.5, so only
	/// the ratio matters. A zero powerLow with positive powerHigh gives an infinite ratio and
	/// false.
	/// </summary>
	bool CheckPower(int powerHigh, int powerLow, int level)
	{
		float percent = 0;
		if (level > 5)
		{
			percent = 1.5f;
		}
		else
		{
			percent = 1.5f;
		}


		if ((float)powerHigh / (float)powerLow > percent)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
