/*
 * Steps a centre button's label through a string list using left and right buttons, either through
 * m_CircularList or through a plain list bounded at both ends. Populate must run first: it loads
 * the strings, shows the entry at m_Index, stores the callback and wires the buttons. Holding a
 * button repeats the step every m_SwitchInterval seconds via InvokeRepeating. Each step goes
 * through UpdateList, which refreshes the label and calls the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GUI_OneStateSwitch : MonoBehaviour
{
	[SerializeField] private UIButton m_ButtonLeft;
	[SerializeField] private UIButton m_ButtonRight;
	[SerializeField] private UIButton m_ButtonCenter;
	[SerializeField] private bool m_Circular = true;
	[SerializeField] private float m_SwitchInterval = 0.3f;

	private List<string> m_Items;
	private int m_Index;
	private CircularList<string> m_CircularList;
	private OnSwitchDelegate m_OnSwitchDelegate;

	/// <summary>
	/// Read from the button, so it shows whatever the last Populate or UpdateList set.
	/// </summary>
	public string CurrentString
	{
		get { return m_ButtonCenter.Text; }
	}

	public void Populate(List<string> dataStrings, OnSwitchDelegate switchFunc)
	{
		if(m_Circular)
		{
			m_CircularList = new CircularList<string>(dataStrings);
			m_ButtonCenter.Text = m_CircularList[m_Index];
		}
		else
		{
			m_Items = new List<string>(dataStrings);
			m_ButtonCenter.Text = m_Items[m_Index];
		}

		m_OnSwitchDelegate = switchFunc;
		m_ButtonLeft.AddInputDelegate(SwitchLeftDelegate);
		m_ButtonRight.AddInputDelegate(SwitchRightDelegate);
	}

	/// <summary>
	/// In non-circular mode an index outside the list logs an error and keeps the current
	/// selection.
	/// </summary>
	public void SwitchTo(int index)
	{
		if(m_Circular)
		{
			m_CircularList.MoveTo(index);
			UpdateList();
		}
		else if(index >= 0 && index < m_Items.Count)
		{
			m_Index = index;
			UpdateList();
		}
		else
		{
			Debug.LogError("Invalid index");
		}
	}

	void SwitchLeft()
	{
		if(m_Circular)
		{
			m_CircularList.MovePrevious();
			UpdateList();
		}
		else if(m_Index >= 0)
		{
			if(m_Index > 0)
			{
				m_Index--;
			}
			else
			{
				CancelInvoke("SwitchLeft");
			}
			UpdateList();
		}
	}

	void SwitchRight()
	{
		if(m_Circular)
		{
			m_CircularList.MoveNext();
			UpdateList();
		}
		else if(m_Index < m_Items.Count - 1)
		{
			m_Index++;
			UpdateList();
		}
		else
		{
			CancelInvoke("SwitchRight");
		}
	}

	void SwitchLeftDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				CancelInvoke("SwitchLeft");
				break;
			
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				CancelInvoke("SwitchLeft");
				break;
			
			case POINTER_INFO.INPUT_EVENT.TAP:
				CancelInvoke("SwitchLeft");
				break;
			
			// The near-zero delay makes the first step happen right after the press, then one step
			// per interval until release, release off or tap cancels it.
			case POINTER_INFO.INPUT_EVENT.PRESS:
				InvokeRepeating("SwitchLeft", 0.001f, m_SwitchInterval);
				break;
		}
	}

	void SwitchRightDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				CancelInvoke("SwitchRight");
				break;
			
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				CancelInvoke("SwitchRight");
				break;
			
			case POINTER_INFO.INPUT_EVENT.TAP:
				CancelInvoke("SwitchRight");
				break;
			
			case POINTER_INFO.INPUT_EVENT.PRESS:
				InvokeRepeating("SwitchRight", 0.001f, m_SwitchInterval);
				break;
		}
	}

	void UpdateList()
	{
		if(m_Circular)
		{
			m_ButtonCenter.Text = m_CircularList.Current;
			// In circular mode the callback gets -1 as the index, because no index is tracked
			// here.
			m_OnSwitchDelegate(m_CircularList.Current, -1);
		}
		else
		{
			m_ButtonCenter.Text = m_Items[m_Index];
			m_OnSwitchDelegate(m_Items[m_Index], m_Index);
		}
	}
}
