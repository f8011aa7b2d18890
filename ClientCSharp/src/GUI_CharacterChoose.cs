/*
 * Drives the character selection screen with five fixed slots. Refresh copies the player's
 * character ids from PlayerInfomation into m_CharacterIdArr, selects one slot's radio button, and
 * lays out each slot as either a filled "choose" panel or an empty "create" panel. Choosing a slot
 * stores its id in m_CurrentCharacterId and loads that character's avatar model with its
 * equipment. Play, a double tap, the delete confirmation and a finished creation all send requests
 * for that id through CS_Main's comm module and show a wait popup. The back button logs out and
 * shuts the connection down.
 */
using UnityEngine;

public class GUI_CharacterChoose : MonoBehaviour 
{
	public UIPanel m_myChooseCharaPanel;
	public UIPanel m_AvatarContentPanel;
	
	public UIButton m_myPlayBtn;
	public UIButton m_myChooseDelBtn;
	
	public XUIButton m_myRightCreate1Btn, m_myRightCreate2Btn, m_myRightCreate3Btn, m_myRightCreate4Btn, m_myRightCreate5Btn;
	public UIRadioBtn m_myRightChoose1Btn, m_myRightChoose2Btn, m_myRightChoose3Btn, m_myRightChoose4Btn, m_myRightChoose5Btn;
	public UIPanel m_myRightChoose1Panel, m_myRightChoose2Panel, m_myRightChoose3Panel, m_myRightChoose4Panel, m_myRightChoose5Panel;
	public UIPanel m_myRightCreate1Panel, m_myRightCreate2Panel, m_myRightCreate3Panel, m_myRightCreate4Panel, m_myRightCreate5Panel;
	
	public UIButton m_ChooseBackBtn;
	private int m_CurrentAvatarId = 0;

	public SpriteText m_m_myRightChoose1Name;
	public SpriteText m_m_myRightChoose2Name;
	public SpriteText m_m_myRightChoose3Name;
	public SpriteText m_m_myRightChoose4Name;
	public SpriteText m_m_myRightChoose5Name;
	
	public SpriteText[] m_m_myRightChooseLevel;
	
	public NGUITexture[] m_m_myRightChooseRank;
	
	/// <summary>
	/// Id of the character in the selected slot. Every select and delete request uses it, so it
	/// must be a key of m_myCharacterData when those requests run.
	/// </summary>
	[HideInInspector]
	public int m_CurrentCharacterId;
	/// <summary>
	/// Maps slot index 0 to 4 to a character id, filled in the enumeration order of
	/// m_myCharacterData's keys; the choose handlers and Layout read it by slot.
	/// </summary>
	[HideInInspector]
	public int[] m_CharacterIdArr = new int[5];

	[SerializeField]
	private Transform m_SelectAvatarModelHolder;
	
	[SerializeField]
	private Transform m_HintText;
	
	/// <summary>
	/// Time of the last tap on any choose button and the character that was current at that tap;
	/// DoubleClickDelegate compares the next tap against both.
	/// </summary>
	private float m_ClickTime;
	private int m_ClickID;


	// Use this for initialization
	void Start () 
	{
		// Both transitions end in updateBkBtn, which attaches the back handler.
		m_myChooseCharaPanel.GetTransition(0).AddTransitionEndDelegate(updateBkBtn);
		m_myChooseCharaPanel.GetTransition(1).AddTransitionEndDelegate(updateBkBtn);
		m_myPlayBtn.AddValueChangedDelegate(PlayDelegate);
		m_myChooseDelBtn.AddValueChangedDelegate(CChooseDelDelegate);


		// All five create buttons share one handler, since creating does not depend on which empty
		// slot was clicked.
		m_myRightCreate1Btn.AddClickDelegate(RightCreateDelegate);
		m_myRightCreate2Btn.AddClickDelegate(RightCreateDelegate);
		m_myRightCreate3Btn.AddClickDelegate(RightCreateDelegate);
		m_myRightCreate4Btn.AddClickDelegate(RightCreateDelegate);
		m_myRightCreate5Btn.AddClickDelegate(RightCreateDelegate);
		
		m_myRightChoose1Btn.AddValueChangedDelegate(RightChoose1Delegate);
		m_myRightChoose2Btn.AddValueChangedDelegate(RightChoose2Delegate);
		m_myRightChoose3Btn.AddValueChangedDelegate(RightChoose3Delegate);
		m_myRightChoose4Btn.AddValueChangedDelegate(RightChoose4Delegate);
		m_myRightChoose5Btn.AddValueChangedDelegate(RightChoose5Delegate);
		
		// Each choose button also gets raw input so two quick taps can start the game without
		// pressing Play.
		m_myRightChoose1Btn.AddInputDelegate(DoubleClickDelegate);
		m_myRightChoose2Btn.AddInputDelegate(DoubleClickDelegate);
		m_myRightChoose3Btn.AddInputDelegate(DoubleClickDelegate);
		m_myRightChoose4Btn.AddInputDelegate(DoubleClickDelegate);
		m_myRightChoose5Btn.AddInputDelegate(DoubleClickDelegate);
		
		// Slot 0 is selected at startup.
		Refresh(0);
	}

	/// <summary>
	/// Runs at the end of either panel transition; the back handler is kept registered only once.
	/// </summary>
	void updateBkBtn(EZTransition transition)
	{
		if (m_ChooseBackBtn != null) 
		{
			m_ChooseBackBtn.RemoveValueChangedDelegate(ChooseBackDelegate);
			m_ChooseBackBtn.AddValueChangedDelegate(ChooseBackDelegate);
		}
	}

	public void Refresh(int selectTarget)
	{
		// Ids are refreshed first because both the selection and the layout read m_CharacterIdArr.
		RefreshCharacterIds();
		SetCurrentSelectedCharacter(selectTarget);
		ChooseLayout();
	}

	private void RefreshCharacterIds()
	{
		// Set m_CharacterIdArr
		int arrayIdx = 0;

		// Fills slots in order from 0, so three characters occupy slots 0 to 2 and arrayIdx ends
		// at 3.
		foreach (int charId in PlayerInfomation.Instance.m_myCharacterData.Keys)
		{
			m_CharacterIdArr[arrayIdx] = charId;
			arrayIdx ++;
		}

		// With no characters the avatar area is hidden and the hint text is shown instead.
		if(arrayIdx > 0)
		{
			m_AvatarContentPanel.BringIn();
            NGUITools.SetActive(m_HintText.gameObject, false);
		}
		else
		{
			m_AvatarContentPanel.Dismiss();
            NGUITools.SetActive(m_HintText.gameObject, true);
		}
	}
	
	/// <summary>
	/// Selects slot i, from 0 to 4; any other value only logs a warning. Turning the radio button
	/// on reaches the matching RightChooseNDelegate, and when it is already on the handler is
	/// called directly so the id and model still update after a refresh.
	/// </summary>
	private void SetCurrentSelectedCharacter(int i)
	{
		switch(i)
		{
		case 0:
			if (!m_myRightChoose1Btn.Value)
				m_myRightChoose1Btn.Value = true;
			else
				RightChoose1Delegate(m_myRightChoose1Btn);
			break;
		case 1:
			if (!m_myRightChoose2Btn.Value)
				m_myRightChoose2Btn.Value = true;
			else
				RightChoose2Delegate(m_myRightChoose2Btn);
			break;
		case 2:
			if (!m_myRightChoose3Btn.Value)
				m_myRightChoose3Btn.Value = true;
			else
				RightChoose3Delegate(m_myRightChoose3Btn);
			break;
		case 3:
			if (!m_myRightChoose4Btn.Value)
				m_myRightChoose4Btn.Value = true;
			else
				RightChoose4Delegate(m_myRightChoose4Btn);
			break;
		case 4:
			if (!m_myRightChoose5Btn.Value)
				m_myRightChoose5Btn.Value = true;
			else
				RightChoose5Delegate(m_myRightChoose5Btn);
			break;
		default:
			LogManager.Log_Warn("Default case. " + i);
			break;
		}
	}

	void PlayDelegate(IUIObject obj)
	{
		// Only acts when the sender is a UIButton.
		UIButton _obj = obj as UIButton;
		if(_obj != null)
		{
			LogManager.Log_Debug("--- SendMsg UserSelectCharacter id: --- "+ m_CurrentCharacterId);
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserSelectCharacter(m_CurrentCharacterId));
            GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}
	
	void CChooseDelDelegate(IUIObject obj) 
	{
		UIButton _obj = obj as UIButton;
		if(_obj != null)
		{
			// The deletion itself runs only from the popup's callback.
			GUI_PopUpManager.Instance.ShowSimplePopup("confirm", Localization.instance.Get("Confirm_DeleteChara"), DeleteCharaConfirmDelegate);
		}
	}

	void DeleteCharaConfirmDelegate(PopupEndResult res)
	{	
		// Unity's overloaded == makes a destroyed component compare equal to null, so the callback
		// does nothing if this screen was destroyed while the popup was open.
		if(this == null)
		{return;}
		if(res == PopupEndResult.PER_YES)
		{
			LogManager.Log_Debug("--- SendMsg UserDelCharacter id: --- "+ m_CurrentCharacterId);
			// Characters at level 10 or below are removed with the real-delete request. Above
			// that, an invalid character is really deleted only once its retention time is over,
			// and a valid one gets the ordinary delete request. For example, a level 12 invalid
			// character still in retention sends nothing and shows no wait popup. Indexing throws
			// if m_CurrentCharacterId is not a key.
			if(PlayerInfomation.Instance.m_myCharacterData[m_CurrentCharacterId].level <= 10)
			{
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserRealDelCharacter(m_CurrentCharacterId));
                GUI_PopUpManager.Instance.ShowWaitPopup();
			}
			else if(!PlayerInfomation.Instance.m_myCharacterData[m_CurrentCharacterId].valid)
			{
				if(PlayerInfomation.Instance.m_myCharacterData[m_CurrentCharacterId].retentiontimeover)
				{
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserRealDelCharacter(m_CurrentCharacterId));
                	GUI_PopUpManager.Instance.ShowWaitPopup();
				}
			}
			else
			{
				if(PlayerInfomation.Instance.m_myCharacterData[m_CurrentCharacterId].valid)
				{
					CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserDelCharacter(m_CurrentCharacterId));
					GUI_PopUpManager.Instance.ShowWaitPopup();
				}
			}
		}
	}

	#region Right Menu Delgate
	void RightCreateDelegate(GameObject obj) 
	{
		// When the character count minus goldcharNum reaches 3, creating asks to confirm a gold
		// price: goldcharNum 0 quotes 5, 1 quotes 15, and any other value leaves 0. With 3
		// characters and goldcharNum 0, 3 - 0 = 3, so the popup quotes 5; with 2 characters the
		// create panel opens directly.
		if(PlayerInfomation.Instance.m_myCharacterData.Count-PlayerInfomation.Instance.AccountInfo.goldcharNum >= 3)
		{
			int gold = 0;
			switch(PlayerInfomation.Instance.AccountInfo.goldcharNum)
			{
				case 0:
				gold = 5;
				break;
				case 1:
				gold = 15;
				break;
				default:
				break;
			}

			GUI_PopUpManager.Instance.ShowSimplePopup("", string.Format(Localization.instance.Get("Confirm_CreateGoldCharacter"), gold), CreateConfirmDelegate);
		}
		else
		{
			PanelManagerCtrl.BringIn("CreateCharacter_Panel");
		}
	}

	void CreateConfirmDelegate(PopupEndResult res)
	{
		if(this == null)
		{return;}
		if(res == PopupEndResult.PER_YES)
		{
			// Confirming only opens the create panel; no payment request is sent here.
			PanelManagerCtrl.BringIn("CreateCharacter_Panel");
		}
	}

	public void On_UserCreateCharacterOK(int charaID)
	{
		// Refreshes with the last occupied slot selected (slot 2 when there are now three
		// characters). It then immediately selects the new character by charaID, so play starts
		// without pressing Play.
		Refresh(PlayerInfomation.Instance.CharacterCount-1);
		LogManager.Log_Debug("--- SendMsg UserSelectCharacter id: --- " + charaID);
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserSelectCharacter(charaID));
        GUI_PopUpManager.Instance.ShowWaitPopup();
	}

	/// <summary>
	/// On a yes result moves the panel manager back one step; other results are ignored. It has the
	/// same destroyed-component guard as the other popup callbacks.
	/// </summary>
	void CreateCharacterOkPopupDelegate(PopupEndResult res)
	{	
		if(this == null)
		{return;}
		switch(res)
		{
			case PopupEndResult.PER_YES:
			PanelManagerCtrl.MoveBack();
			break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Acts only when this radio button turned on, so the value change from a button turning off is
	/// ignored. The other four choose handlers do the same for slots 1 to 4.
	/// </summary>
	void RightChoose1Delegate(IUIObject obj)
	{
		UIRadioBtn _obj = obj as UIRadioBtn;
		if(_obj != null && _obj.Value == true)
		{
			m_CurrentCharacterId = m_CharacterIdArr[0];
			UpdateCharacterSelectModel();
		}
	}
	
	void RightChoose2Delegate(IUIObject obj)
	{
		UIRadioBtn _obj = obj as UIRadioBtn;
		if(_obj != null && _obj.Value == true)
		{
			m_CurrentCharacterId = m_CharacterIdArr[1];
			UpdateCharacterSelectModel();
		}
	}
	
	void RightChoose3Delegate(IUIObject obj)
	{
		UIRadioBtn _obj = obj as UIRadioBtn;
		if(_obj != null && _obj.Value == true)
		{
			m_CurrentCharacterId = m_CharacterIdArr[2];
			UpdateCharacterSelectModel();
		}
	}
	
	void RightChoose4Delegate(IUIObject obj)
	{
		UIRadioBtn _obj = obj as UIRadioBtn;
		if(_obj != null && _obj.Value == true)
		{
			m_CurrentCharacterId = m_CharacterIdArr[3];
			UpdateCharacterSelectModel();
		}
	}
	
	void RightChoose5Delegate(IUIObject obj)
	{
		UIRadioBtn _obj = obj as UIRadioBtn;
		if(_obj != null && _obj.Value == true)
		{
			m_CurrentCharacterId = m_CharacterIdArr[4];
			UpdateCharacterSelectModel();
		}
	}
	#endregion
	
	void DoubleClickDelegate(ref POINTER_INFO ptr)
	{
		// Only taps count. A tap within 0.5 s of the previous one, with the same character current
		// at both, sends the select request. Taps at 10.0 s and 10.3 s give 0.3 < 0.5 and start
		// the game; taps at 10.0 s and 10.6 s do not.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
		{
			if((Time.time-m_ClickTime) < 0.5f && (m_ClickID == m_CurrentCharacterId))
			{
				LogManager.Log_Debug("--- SendMsg UserSelectCharacter id: --- "+ m_CurrentCharacterId);
				CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserSelectCharacter(m_CurrentCharacterId));
                GUI_PopUpManager.Instance.ShowWaitPopup();
			}
			
			// Every tap becomes the reference for the next one, whether or not it triggered a
			// select.
			m_ClickTime = Time.time;
			m_ClickID = m_CurrentCharacterId;
		}
	}

	public void UpdateCharacterSelectModel()
	{
		SCharacterSimpleData data;
		// TryGetValue lets an id with no entry, such as before any character exists, log a message
		// instead of throwing.
		if (PlayerInfomation.Instance.m_myCharacterData.TryGetValue(m_CurrentCharacterId, out data))
		{
			int avatarId = data.avatar;
			// The character's avatar index picks the model name, and its simple equipment list is
			// passed so the preview shows its equipment.
			GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[avatarId],m_SelectAvatarModelHolder,false,null,data.simpleEquipmentlist);
		}
		else
		{
			LogManager.Log_Info("No Character.");
		}
	}

	/// <summary>
	/// Guards ChooseBackDelegate against reentry while the logout steps run; it is cleared once
	/// they finish.
	/// </summary>
	private bool closing = false;
	void ChooseBackDelegate(IUIObject obj) 
	{
		UIButton _obj = obj as UIButton;
		if(_obj != null)
		{
			if (!closing)
			{
				closing = true;
				LogManager.Log_Debug("--- UserLogout() --- ");
	            // The logout message is sent before Shutdown so it goes out on the still-open
	            // connection, and DisConnectedByUser is already set when the connection closes.
	            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserLogout());
	            PlayerInfomation.Instance.DisConnectedByUser = true;
	            CS_Main.Instance.g_commModule.Shutdown();
				closing = false;
			}
		}
	}

	public void ChooseLayout()
	{
		// Slots below CharacterCount show their character; the rest show a create button, enabled
		// because disable is passed as false. With two characters, slots 0 and 1 are filled and
		// slots 2 to 4 offer creation.
		for(int k=0; k<5; k++)
		{
			if(k < PlayerInfomation.Instance.CharacterCount)
			{
				Layout(k, true, false);
			}
			else
			{
				Layout(k, false, false);
			}
		}
	}

	/// <summary>
	/// Shows one slot. When isChoose is true it sets the slot's level and name and brings in the
	/// choose panel; otherwise it brings in the create panel and enables its button unless disable
	/// is set. An idx outside 0 to 4 changes nothing in the switch.
	/// </summary>
	public void Layout(int idx, bool isChoose, bool disable)
	{
		if(isChoose)
		{
			// Level is written only for filled slots; an empty slot keeps whatever text it had.
			m_m_myRightChooseLevel[idx].Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].level.ToString();
		}
		
		switch(idx)
		{
			case 0:
			if(isChoose)
			{
				// An invalid character gets a suffix on its name: "(can delete)" once its
				// retention time is over, otherwise "(protecting)". A valid character shows only
				// its nickname. Cases 1 to 4 repeat this for their own slot widgets.
				if(!PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].valid)
				{
					if(PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].retentiontimeover)
					{
						m_m_myRightChoose1Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(can delete)";
					}
					else
					{
						m_m_myRightChoose1Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(protecting)";
					}
				}
				else
				{
					m_m_myRightChoose1Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName;
				}
				m_myRightChoose1Panel.BringIn();
				m_myRightCreate1Panel.Dismiss();
			}
			else
			{
				m_myRightChoose1Panel.Dismiss();
				m_myRightCreate1Panel.BringIn();
				m_myRightCreate1Btn.isEnabled = !disable;
			}
			break;
			case 1:
			if(isChoose)
			{
				if(!PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].valid)
				{
					if(PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].retentiontimeover)
					{
						m_m_myRightChoose2Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(can delete)";
					}
					else
					{
						m_m_myRightChoose2Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(protecting)";
					}
				}
				else
				{
					m_m_myRightChoose2Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName;
				}
				m_myRightChoose2Panel.BringIn();
				m_myRightCreate2Panel.Dismiss();
			}
			else
			{
				m_myRightChoose2Panel.Dismiss();
				m_myRightCreate2Panel.BringIn();
				m_myRightCreate2Btn.isEnabled = !disable;
			}
			break;
			case 2:
			if(isChoose)
			{
				if(!PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].valid)
				{
					if(PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].retentiontimeover)
					{
						m_m_myRightChoose3Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(can delete)";
					}
					else
					{
						m_m_myRightChoose3Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(protecting)";
					}
				}
				else
				{
					m_m_myRightChoose3Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName;
				}
				m_myRightChoose3Panel.BringIn();
				m_myRightCreate3Panel.Dismiss();
			}
			else
			{
				m_myRightChoose3Panel.Dismiss();
				m_myRightCreate3Panel.BringIn();
				m_myRightCreate3Btn.isEnabled = !disable;
			}
			break;
			case 3:
			if(isChoose)
			{
				if(!PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].valid)
				{
					if(PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].retentiontimeover)
					{
						m_m_myRightChoose4Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(can delete)";
					}
					else
					{
						m_m_myRightChoose4Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(protecting)";
					}
				}
				else
				{
					m_m_myRightChoose4Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName;
				}
				m_myRightChoose4Panel.BringIn();
				m_myRightCreate4Panel.Dismiss();
			}
			else
			{
				m_myRightChoose4Panel.Dismiss();
				m_myRightCreate4Panel.BringIn();
				m_myRightCreate4Btn.isEnabled = !disable;
			}
			break;
			case 4:
			if(isChoose)
			{
				if(!PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].valid)
				{
					if(PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].retentiontimeover)
					{
						m_m_myRightChoose5Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(can delete)";
					}
					else
					{
						m_m_myRightChoose5Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName + "(protecting)";
					}
				}
				else
				{
					m_m_myRightChoose5Name.Text = PlayerInfomation.Instance.m_myCharacterData[m_CharacterIdArr[idx]].nickName;
				}
				m_myRightChoose5Panel.BringIn();
				m_myRightCreate5Panel.Dismiss();
			}
			else
			{
				m_myRightChoose5Panel.Dismiss();
				m_myRightCreate5Panel.BringIn();
				m_myRightCreate5Btn.isEnabled = !disable;
			}
			break;
			default:
			break;
		}
	}
}
