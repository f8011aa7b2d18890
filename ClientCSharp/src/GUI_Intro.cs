/*
 * Intro screen whose enter button, wired in Start, brings in the panel named "Login_Panel".
 */
using UnityEngine;

public class GUI_Intro : MonoBehaviour {

	[SerializeField]
	private XUIButton m_EnterBtn;
    // Use this for initialization
    void Start () {
		m_EnterBtn.AddClickDelegate (ClickDelegate);
    }
	
	private void ClickDelegate (GameObject obj)
	{
		PanelManagerCtrl.BringIn("Login_Panel");
	}
	
}
