/*
 * Runs the character creation screen. On Start it shows avatar 0, then clicks one of the first
 * seven avatar buttons at random. Each avatar button carries an IdLink id that becomes
 * m_CurrentAvatarId, and LoadAvatarModel refreshes the preview model and the name, description and
 * talent labels from DataManager. Typed name characters pass through CreateNameValidator, and the
 * create button sends the name and avatar to the server once the name has at least three
 * characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_CharacterCreate : MonoBehaviour 
{
	
	public XUIButton m_CCreateBtn;
	public UIButton m_CBackBtn;
	public NGUIInput m_NameEditText;
	
	[SerializeField]
	private List<XUIButton> m_CharacterButtons;
	[SerializeField]
	private NGUILabel m_CreateAvatarName;
	[SerializeField]
	private NGUILabel m_CreateAvatarDesc;
	[SerializeField]
	private NGUILabel m_CreateAvatarTalent;
	[SerializeField]
	private Transform m_CreateAvatarModelHolder;
	
	/// <summary>
	/// Indexes both AvatarNames and AvatarData, so it must stay in range for both.
	/// </summary>
	private int m_CurrentAvatarId;
	// Use this for initialization
	void Start () 
	{
		m_CurrentAvatarId = 0;
		LoadAvatarModel();
		
		m_CCreateBtn.AddClickDelegate(CCreateDelegate);
		m_CBackBtn.AddValueChangedDelegate(CBackDelegate);
		
		// The name field is cleared at the end of transition 0, so the panel starts empty each
		// time it is shown.
		GetComponent<UIPanel>().GetTransition(0).AddTransitionEndDelegate(init);

		foreach (var btn in m_CharacterButtons)
		{
			btn.AddClickDelegate(AvatarSelectedDelegate);
		}

		m_NameEditText.validator = CreateNameValidator;

		// Random.Range with ints excludes the maximum, so i is 0 to 6 and m_CharacterButtons needs
		// at least seven entries. Clicking the button runs AvatarSelectedDelegate as if the user
		// had chosen it.
		int i = Random.Range(0, 7);
		m_CharacterButtons[i].OnClick();
	}

	void CCreateDelegate(GameObject go)
	{
		SCharacterCreationData sdata = new SCharacterCreationData();
		// Length counts UTF-16 code units, so "ab" brings up the error popup and "abc" is sent.
		if(m_NameEditText.text.Length >= 3)
		{
			sdata.nickName = m_NameEditText.text;
			sdata.avatar = m_CurrentAvatarId;
			LogManager.Log_Debug("--- SendMsg UserCreateCharacter nickName: --- " + sdata.nickName);
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UserCreateCharacter(sdata));
            
            GUI_PopUpManager.Instance.ShowWaitPopup();
		}
		else
		{
			GUI_PopUpManager.Instance.ShowErrorPopup("Sorry", Localization.instance.Get("Warn_CharaName"), null);
		}
	
	}
	
	void LoadAvatarModel()
	{
		GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[m_CurrentAvatarId],m_CreateAvatarModelHolder);
		m_CreateAvatarName.text = DataManager.Instance.AvatarData[m_CurrentAvatarId].Name;
		m_CreateAvatarDesc.text = DataManager.Instance.AvatarData[m_CurrentAvatarId].Des;
		m_CreateAvatarTalent.text = DataManager.Instance.AvatarData[m_CurrentAvatarId].Talent;
	}

	void AvatarSelectedDelegate(GameObject obj)
	{
		int id = obj.GetComponent<IdLink>().Id;
		// An id outside AvatarNames leaves the current avatar and the preview unchanged.
		if (id >= 0 && id < GUI_AvatarModelManager.Instance.AvatarNames.Count)
		{
			m_CurrentAvatarId = obj.GetComponent<IdLink>().Id;
		}
		else
		{
			return;
		}
		LoadAvatarModel();
	}

	void PreviousAvatarDelegate(GameObject obj)
	{
		// Stepping wraps around: with seven names, previous from 0 gives 6 and next from 6 gives
		// 0.
		if (m_CurrentAvatarId <= 0)
		{
			m_CurrentAvatarId = GUI_AvatarModelManager.Instance.AvatarNames.Count - 1;
		}
		else
		{
			m_CurrentAvatarId --;
		}
		LoadAvatarModel();
	}
	
	void NextAvatarDelegate(GameObject obj)
	{
		if (m_CurrentAvatarId >= GUI_AvatarModelManager.Instance.AvatarNames.Count - 1)
		{
			m_CurrentAvatarId = 0;
		}
		else
		{
			m_CurrentAvatarId ++;
		}
		LoadAvatarModel();
	}


	char CreateNameValidator(string txt, char chars)
	{
		// A character outside the pattern's class (digits, ASCII letters, underscore and the 一-龥
		// range) is removed, leaving an empty string. Returning '\0' then rejects the typed
		// character; otherwise it is kept as typed.
		string pattern = "[^0-9a-zA-Z一-龥_]";
		string ch = System.Text.RegularExpressions.Regex.Replace(chars.ToString(), pattern, string.Empty);
		if(string.IsNullOrEmpty(ch))
		{
			return '\0';
		}
		else
		{return ch.ToCharArray()[0];}
	}
	
	void CBackDelegate(IUIObject obj) 
	{
		UIButton _obj = obj as UIButton;
		if(_obj != null)
		{
			
			PanelManagerCtrl.MoveBack();
		}
	}

	void init(EZTransition transition)
	{
		m_NameEditText.text = string.Empty;
		
	}

}
