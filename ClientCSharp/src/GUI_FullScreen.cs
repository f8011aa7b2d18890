/*
 * Flips GameUI.FullScree each time the assigned button's value changes.
 */
using UnityEngine;

public class GUI_FullScreen : MonoBehaviour {
	[SerializeField]UIButton m_Button;

	void Start () 
	{
		m_Button.AddValueChangedDelegate(ButtonDelegate);
	}
	
	void ButtonDelegate (IUIObject obj)
	{
		GameUI.FullScree = !GameUI.FullScree;
	}
}
