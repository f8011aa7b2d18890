/*
 * Shows a help box that the player can dismiss for good. Start hides it if this account has
 * already closed it, shows the first help string and hooks up the close button. Update steps an
 * index through the list on a timer. Closing stores a PlayerPrefs flag and moves the box
 * off-screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_HelpBox : MonoBehaviour 
{
	[SerializeField] private List<string> m_HelpText;
	[SerializeField] private NGUILabel m_Text;
	[SerializeField] private UIPanel m_ParentPanel;
	[SerializeField] private UIButton m_CloseButton;
	[SerializeField] private float m_RefreshTime = 3f;
	[SerializeField] private string m_PrefName;

	private UIPanel m_Panel;
	private float m_Time;
	private int m_Index;

	void Start () 
	{
		Check();

		// m_HelpText must hold at least one entry, or this index throws.
		m_Text.text = m_HelpText[0];
		m_CloseButton.AddValueChangedDelegate(this.CloseDelegate);
	}

	void Update () 
	{
		m_Time += Time.deltaTime;

		if (m_Time >= m_RefreshTime)
		{
			m_Time = 0f;
			m_Index++;

			// Wraps to the start, so with three strings the index runs 0, 1, 2, 0.
			if (m_Index >= m_HelpText.Count)
			{
				m_Index = 0;
			}
		}
	}

	public void Check()
	{
		if (PlayerPrefs.GetInt(PlayerInfomation.Instance.AccountName + m_PrefName, 0) == 1)
		{
			transform.localPosition = Vector3.down * 1500f;
		}
	}

	public void Dismiss()
	{
		CloseDelegate(m_CloseButton);
	}

	public void SetText(int _index)
	{
		m_Index = _index;
		m_Text.text = m_HelpText[m_Index];
	}

	void CloseDelegate(IUIObject obj)
	{
		PlayerPrefs.SetInt(PlayerInfomation.Instance.AccountName + m_PrefName, 1);
		PlayerPrefs.Save();

		transform.localPosition = Vector3.down * 1500f;
	}
}
