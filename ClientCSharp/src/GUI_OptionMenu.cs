/*
 * Shows and applies the player's audio, system-message, graphics-quality and control-type options,
 * storing them in PlayerPrefs under keys shared by every method here. The static Init applies the
 * saved values straight to SoundManager, PlayerInfomation and QualitySettings, with no menu
 * instance needed. Start instead loads the saved values into the widgets, writing defaults for
 * missing volume, mute and message keys. While the menu is open, widget callbacks apply changes
 * live. SaveSetting writes the widget state back and closes the dialog, while DiscardSetting
 * reloads the saved values, reapplies them and closes it; combat starting triggers the same
 * discard through On_CloseTemporary.
 */
using UnityEngine;

public class GUI_OptionMenu : MonoBehaviour {
	[SerializeField]
	private XUIButton m_OptionOKBtn;
	[SerializeField]
	private XUIButton m_OptionCancelBtn;
	[SerializeField]
	private NGUISlider m_MusicVolumn;
	[SerializeField]
	private NGUISlider m_SoundVolumn;
	[SerializeField]
	private NGUICheckbox m_MuteButton;
	[SerializeField]
	private NGUICheckbox m_MuteOffButton;
	[SerializeField]
	private NGUICheckbox m_SystemMsgButton;
	[SerializeField]
	private NGUICheckbox m_SystemMsgOffButton;
	[SerializeField]
	private NGUILabel m_VerString;
	[SerializeField]
	private NGUICheckbox m_QualityLow;
	[SerializeField]
	private NGUICheckbox m_QualityMedium;
	[SerializeField]
	private NGUICheckbox m_QualityHigh;  
	
	/// <summary>
	/// Index 0 selects PC control and index 1 Mobile in SaveSetting; Start forces index 1 checked
	/// and disables both buttons, so the control type cannot be changed from this menu.
	/// </summary>
	[SerializeField] private NGUICheckbox[] 						m_ControlTypeBtn;

	void Start()
	{
		// A missing volume key defaults to full volume 1.0 and is written back, so DiscardSetting,
		// which reads these keys with no HasKey check, later restores 1.0 as well.
		if (PlayerPrefs.HasKey("MusicVolumn"))
			m_MusicVolumn.sliderValue = PlayerPrefs.GetFloat("MusicVolumn");
		else
		{
			m_MusicVolumn.sliderValue = 1.0f;
			PlayerPrefs.SetFloat("MusicVolumn", m_MusicVolumn.sliderValue);
		}

		if (PlayerPrefs.HasKey("SoundVolumn"))
			m_SoundVolumn.sliderValue = PlayerPrefs.GetFloat("SoundVolumn");
		else
		{
			m_SoundVolumn.sliderValue = 1.0f;
			PlayerPrefs.SetFloat("SoundVolumn", m_SoundVolumn.sliderValue);
		}
		
		if (!PlayerPrefs.HasKey("MuteFlag"))
			PlayerPrefs.SetInt("MuteFlag", 0);		
		
		if (!PlayerPrefs.HasKey("HideSystemMsg"))
			PlayerPrefs.SetInt("HideSystemMsg", 0);				

		PlayerPrefs.Save();
		
		// Only m_MuteButton and m_SystemMsgOffButton get handlers; both handlers read checkbox
		// state rather than their argument, so one listener per pair is enough.
		m_MusicVolumn.onValueChange += OnChangeSoundSetting;
		m_SoundVolumn.onValueChange += OnChangeSoundSetting;
		m_MuteButton.onStateChange += ChangeMuteSetting;
		m_SystemMsgOffButton.onStateChange += ChangeMessageSetting;
		
		// A nonzero MuteFlag means muted, and exactly one box of each pair is checked from the
		// stored int.
		if (PlayerPrefs.GetInt("MuteFlag")!=0)
			m_MuteButton.isChecked = true;
		else
		    m_MuteOffButton.isChecked = true;
			
		if (PlayerPrefs.GetInt("HideSystemMsg")!=0)
			m_SystemMsgOffButton.isChecked = true;
		else
		    m_SystemMsgButton.isChecked = true;			

		m_OptionOKBtn.AddClickDelegate(SaveSetting);
		m_OptionCancelBtn.AddClickDelegate(DiscardSetting);

		m_QualityLow.onStateChange += QualityChangeDelegate;
		m_QualityMedium.onStateChange += QualityChangeDelegate;
		m_QualityHigh.onStateChange += QualityChangeDelegate;
		
		
		// QualitySelection holds 0 for low, 1 for medium and 2 for high, and any other stored
		// value checks no box. With nothing saved, a fill rate below 2800 picks low and anything
		// else picks medium, the same rule Init and DiscardSetting use.
		if(PlayerPrefs.HasKey("QualitySelection"))
		{
			if(PlayerPrefs.GetInt("QualitySelection") == 0)
				m_QualityLow.isChecked = true;
			else if(PlayerPrefs.GetInt("QualitySelection") == 1)
				m_QualityMedium.isChecked = true;
			else if(PlayerPrefs.GetInt("QualitySelection") == 2)
				m_QualityHigh.isChecked = true;			
		}
		else
		{
			if(SystemInfo.graphicsPixelFillrate < 2800)
				m_QualityLow.isChecked = true;
			else
				m_QualityMedium.isChecked = true;
		}

		m_ControlTypeBtn[0].isChecked = false;
		m_ControlTypeBtn[1].isChecked = true;

		m_ControlTypeBtn[0].GetComponent<XUIButton>().isEnabled = false;
		m_ControlTypeBtn[1].GetComponent<XUIButton>().isEnabled = false;

		// The version label is optional in the prefab, so it is filled only when assigned.
		if(m_VerString!=null)
		{
			m_VerString.text = string.Format("Ver:{0}", GUI_Login.VERSION_STRING);
		}
		// The subscription on the singleton is removed in OnDestroy, so combat starting later does
		// not call into a destroyed menu.
		MenuObject.Instance.onCombatStart += On_CloseTemporary;
	}

	void OnDestroy()
	{
		MenuObject.Instance.onCombatStart -= On_CloseTemporary;
	}

	public static void Init()
	{		
		if (PlayerPrefs.HasKey("MusicVolumn"))
			SoundManager.Instance.MainMusicVolume = PlayerPrefs.GetFloat("MusicVolumn");
		
		if (PlayerPrefs.HasKey("SoundVolumn"))
			SoundManager.Instance.MainSoundVolume = PlayerPrefs.GetFloat("SoundVolumn");
		
		// System messages stay shown unless HideSystemMsg exists and is nonzero.
		PlayerInfomation.Instance.ShowSystemMsg = true;
		if (PlayerPrefs.HasKey("HideSystemMsg") && PlayerPrefs.GetInt("HideSystemMsg")!=0)
		{
			PlayerInfomation.Instance.ShowSystemMsg = false;
		}

		// Mute is applied after the stored volumes, so it overrides them with 0 without changing
		// the saved slider values.
		if (PlayerPrefs.HasKey("MuteFlag") && PlayerPrefs.GetInt("MuteFlag")!=0)
		{
			SoundManager.Instance.MainMusicVolume = 0;
			SoundManager.Instance.MainSoundVolume = 0;
		}

		if(PlayerPrefs.HasKey("QualitySelection"))
		{
			SetQualityLevel( PlayerPrefs.GetInt("QualitySelection") );
		}
		else
		{
			// With no saved quality, the level is chosen by fill rate and stored, so later Start
			// and DiscardSetting calls find the key.
			if(SystemInfo.graphicsPixelFillrate < 2800)
			{
				SetQualityLevel(0);
				PlayerPrefs.SetInt("QualitySelection", 0);
			}
			else
			{
				SetQualityLevel(1);
				PlayerPrefs.SetInt("QualitySelection", 1);
			}
		}

		// The control type is set to Mobile here whatever ControlType holds.
		InputController.SetControlType(InputController.ControllerType.Mobile);
	}

	/// <summary>
	/// The argument is ignored and both sliders are read instead, which lets ChangeMuteSetting call
	/// this with a dummy 1. While muted, moving a slider changes nothing until mute is turned off.
	/// </summary>
	void OnChangeSoundSetting(float v)
	{
		if (m_MuteButton.isChecked)
			return;
		
		SoundManager.Instance.MainMusicVolume = m_MusicVolumn.sliderValue;		
		SoundManager.Instance.MainSoundVolume = m_SoundVolumn.sliderValue;
	}
	
	/// <summary>
	/// Unmuting restores the volumes from the current slider positions, not from the saved ones.
	/// </summary>
	void ChangeMuteSetting(bool value )
	{
		if (m_MuteButton.isChecked)
		{
			SoundManager.Instance.MainMusicVolume = 0;
			SoundManager.Instance.MainSoundVolume = 0;
		}
		else
		{
			OnChangeSoundSetting(1);
		}
	}
	
	/// <summary>
	/// The result depends only on m_SystemMsgButton being checked, not on the value passed in.
	/// </summary>
	void ChangeMessageSetting(bool value )
	{
		if (m_SystemMsgButton.isChecked)
		{
			PlayerInfomation.Instance.ShowSystemMsg = true;
		}
		else
		{
			PlayerInfomation.Instance.ShowSystemMsg = false;
		}
	}
	
	void SaveSetting(GameObject obj)
	{
		PlayerPrefs.SetFloat("MusicVolumn", m_MusicVolumn.sliderValue);		
		PlayerPrefs.SetFloat("SoundVolumn", m_SoundVolumn.sliderValue);
		
		if (m_MuteButton.isChecked) 
			PlayerPrefs.SetInt("MuteFlag", 1);
		else
			PlayerPrefs.SetInt("MuteFlag", 0);		
		
		if (m_SystemMsgOffButton.isChecked)
			PlayerPrefs.SetInt("HideSystemMsg", 1);
		else
			PlayerPrefs.SetInt("HideSystemMsg", 0);

		// If no quality box is checked, the stored QualitySelection is left unchanged.
		if (m_QualityLow.isChecked)
			PlayerPrefs.SetInt("QualitySelection", 0);
		else if (m_QualityMedium.isChecked)
			PlayerPrefs.SetInt("QualitySelection", 1);
		else if(m_QualityHigh.isChecked)
			PlayerPrefs.SetInt("QualitySelection", 2);

		// The tutorial suggestion appears only when the chosen control type differs from the
		// stored one and its tutorial step is not yet complete. GetInt returns 0 for a missing
		// key, so with no stored ControlType, choosing Mobile (1) counts as a change.
		bool bDisplaySuggestion = false;

		if(m_ControlTypeBtn[0].isChecked)
		{
			if(PlayerPrefs.GetInt("ControlType") != 0 && !PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL1))
				bDisplaySuggestion = true;

			PlayerPrefs.SetInt("ControlType", 0);	
			InputController.SetControlType(InputController.ControllerType.PC);
		}
		else if(m_ControlTypeBtn[1].isChecked)
		{
			if(PlayerPrefs.GetInt("ControlType") != 1 && !PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL2))
				bDisplaySuggestion = true;
			
			PlayerPrefs.SetInt("ControlType", 1);	
			InputController.SetControlType(InputController.ControllerType.Mobile);
		}
		
		// Prefs are saved before the popup and before the dialog is destroyed; the popup callback
		// is static, so it does not depend on this menu surviving.
		PlayerPrefs.Save();

		if(bDisplaySuggestion && !PlayerInfomation.Instance.InRoom && !PlayerInfomation.Instance.InTournament) 
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_ControlChange"), MainTutorial.BeginTutorialSession);
		}

		PanelManagerCtrl.DestroyDialog("OptionMenu_Dlg");
	}
	
	void DiscardSetting(GameObject obj)
	{
		// Sets the sliders back to the saved volumes; ChangeMuteSetting below then applies them,
		// or zeroes them if mute was saved.
		m_MusicVolumn.sliderValue = PlayerPrefs.GetFloat("MusicVolumn");
		m_SoundVolumn.sliderValue = PlayerPrefs.GetFloat("SoundVolumn");
		
		if (PlayerPrefs.GetInt("MuteFlag")!=0)
			m_MuteButton.isChecked = true;
		else
		    m_MuteOffButton.isChecked = true;
		
		ChangeMuteSetting(true);
		
		
		if (PlayerPrefs.GetInt("HideSystemMsg")!=0)
			m_SystemMsgOffButton.isChecked = true;
		else
		    m_SystemMsgButton.isChecked = true;
		// This applies the restored message state; the argument is ignored.
		ChangeMessageSetting(true);

		// This only rechecks the saved quality box; QualitySettings itself changes back only
		// through QualityChangeDelegate.
		if (PlayerPrefs.HasKey("QualitySelection"))
		{
			if (PlayerPrefs.GetInt("QualitySelection") == 0)
				m_QualityLow.isChecked = true;
			else if (PlayerPrefs.GetInt("QualitySelection") == 1)
				m_QualityMedium.isChecked = true;
			else if (PlayerPrefs.GetInt("QualitySelection") == 2)
				m_QualityHigh.isChecked = true;			
		}
		else
		{
			if (SystemInfo.graphicsPixelFillrate < 2800)
				m_QualityLow.isChecked = true;
			else
				m_QualityMedium.isChecked = true;
		}
		
		
		PanelManagerCtrl.DestroyDialog( "OptionMenu_Dlg");
	}


	/// <summary>
	/// Shared by all three quality boxes. Events with value false, fired for a box being unchecked,
	/// are ignored, so the level is applied from whichever box is now checked.
	/// </summary>
	void QualityChangeDelegate(bool value)
	{
		if(value == true)
		{			
			if(m_QualityLow.isChecked == true)
				SetQualityLevel(0);
			else if(m_QualityMedium.isChecked == true)
				SetQualityLevel(1);
			else if(m_QualityHigh.isChecked == true)
				SetQualityLevel(2);
		}
	}

	/// <summary>
	/// A value outside 0 to 2 falls back to Fast, the same as low.
	/// </summary>
	static void SetQualityLevel(int level)
	{
		switch(level)
		{
		case 0:
			QualitySettings.currentLevel = QualityLevel.Fast;
			break;
		case 1:
			QualitySettings.currentLevel = QualityLevel.Simple;
			break;
		case 2:
			QualitySettings.currentLevel = QualityLevel.Good;
			break;
		default:
			QualitySettings.currentLevel = QualityLevel.Fast;
			break;
		}
	}

	public void On_CloseTemporary()
	{
		// "!this" is true once the Unity object has been destroyed while still subscribed; the
		// handler then unsubscribes itself instead of touching dead widgets.
		if (!this)
		{
			MenuObject.Instance.onCombatStart -= On_CloseTemporary;
			return;
		}

		// Unsaved changes are dropped and the dialog closed; null is passed because DiscardSetting
		// ignores its argument.
		DiscardSetting(null);
	}
}
