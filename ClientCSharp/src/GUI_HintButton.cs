/*
 * Opens the hint dialog with the localized text named by m_Key, either on click or once on Start
 * for players below level 5.
 */
using UnityEngine;

public class GUI_HintButton : MonoBehaviour 
{
	[SerializeField] bool m_ShowOnStart = true;
	[SerializeField] string m_Key = "Panel";

	XUIButton m_Button;

	void Awake()
	{
		m_Button = this.gameObject.GetComponent<XUIButton>();
		m_Button.AddClickDelegate(this.ClickDelegate);
	}

	void Start () 
	{
		if (m_ShowOnStart)
			Setup();
	}

	public void Setup()
	{
		// The key is written before the dialog opens, so the automatic hint appears only once on
		// this device.
		if (PlayerInfomation.Instance.Level < 5 && !PlayerPrefs.HasKey(m_Key))
		{
			PlayerPrefs.SetInt(m_Key, 1);
			PlayerPrefs.Save();

			ClickDelegate(m_Button.gameObject);
		}
	}

	void ClickDelegate(GameObject obj)
	{
		PanelManagerCtrl.ShowDialog("HintPanel_Dlg");
		PanelManagerCtrl.GetDialogComponent<GUI_HintButtonPanel>("HintPanel_Dlg").Set(m_Key);
	}
}
