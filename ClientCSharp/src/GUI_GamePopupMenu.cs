/*
 * Drives the in-game pause menu. Ending transition 0 or 1 pauses the game, while transitions 2 and
 * 3 end with a handler that does nothing. Resume dismisses the menu and resumes play. Options does
 * the same and then opens the options dialog. Quit dismisses the menu and asks for confirmation in
 * a popup, and the popup's result goes to MainGame's escape handler.
 */
#region

using UnityEngine;

#endregion

public class GUI_GamePopupMenu : MonoBehaviour 
{
	[SerializeField]UIPanel m_MainMenuPanel;
	
	[SerializeField]XUIButton m_ResumeButton;
	
	[SerializeField]XUIButton m_OptionButton;
	
	[SerializeField]XUIButton m_QuitButton;
	
	void Awake()
	{
		m_MainMenuPanel.GetTransition(0).AddTransitionEndDelegate(IngameMenuStartDelegate);
		m_MainMenuPanel.GetTransition(1).AddTransitionEndDelegate(IngameMenuStartDelegate);
		m_MainMenuPanel.GetTransition(2).AddTransitionEndDelegate(IngameMenuEndDelegate);
		m_MainMenuPanel.GetTransition(3).AddTransitionEndDelegate(IngameMenuEndDelegate);
	}
	
	void Start()
	{
		m_ResumeButton.AddClickDelegate(ResumeDelegate);
		m_OptionButton.AddClickDelegate(OptionDelegate);
		m_QuitButton.AddClickDelegate(QuitDelegate);
	}
	void ResumeDelegate(GameObject obj)
	{
		m_MainMenuPanel.Dismiss();
		MainGame.Instance.ResumeGame();
	}
	
	void OptionDelegate(GameObject obj)
	{
		m_MainMenuPanel.Dismiss();
		MainGame.Instance.ResumeGame();
		PanelManagerCtrl.ShowDialog("OptionMenu_Dlg");
	}
	
	void QuitDelegate(GameObject obj)
	{
		m_MainMenuPanel.Dismiss();
		GUI_PopUpManager.Instance.ShowSimplePopup("Quit",Localization.instance.Get("Confirm_Quit"),MainGame.Instance.OnEscapePopUpCloseEvent);
	}
	
	void IngameMenuStartDelegate(EZTransition trans)
	{
		MainGame.Instance.PauseGame();
	}
	
	void IngameMenuEndDelegate(EZTransition trans)
	{
	}
}
