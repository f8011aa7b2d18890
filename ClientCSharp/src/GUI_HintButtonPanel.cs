/*
 * Fills the hint dialog with the localized string for a key, and destroys the dialog when back is
 * clicked.
 */
using UnityEngine;

public class GUI_HintButtonPanel : MonoBehaviour 
{
	[SerializeField] NGUILabel m_HintText;
	[SerializeField] XUIButton m_BackBtn;

	void Start () 
	{
		m_BackBtn.AddClickDelegate(CloseDelegate);
	}

	public void Set(string key)
	{
		m_HintText.text = Localization.instance.Get(key);
	}

	void CloseDelegate(GameObject obj)
	{
		PanelManagerCtrl.DestroyDialog("HintPanel_Dlg");
	}
}
