/*
 * Shows short title/description notices one at a time in a dialog, queueing any that arrive while
 * one is on screen. Add finds the dialog component and calls Push, which drops a notice equal to
 * the one showing or to one already queued, enqueues the rest, and starts ShowInfo if no run is
 * active. ShowInfo gives each notice two seconds, dismisses the panel only once the queue is
 * empty, waits one more second, then clears its state and destroys the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_FloatingInfo : MonoBehaviour
{
	public static GUI_FloatingInfo Instance = null;
	
	private class Info
	{
		public Info(string _t, string _d)
		{
			title = _t;
			desc = _d;
		}
		
		/// <summary>
		/// Compares both strings by value. A null argument returns false, so when nothing is
		/// showing Push does not reject the first notice.
		/// </summary>
		public bool Equals(Info _obj)
		{
			if (_obj == null)
				return false;
			return title == _obj.title && desc == _obj.desc;
		}
		
		public string title;
		
		public string desc;
	}
	
	public static void Add(string title,string desc)
	{
		GUI_FloatingInfo floatInfo = PanelManagerCtrl.GetDialogComponent<GUI_FloatingInfo>("FloatingInfo_Dlg");
		floatInfo.Push(title,desc);
	}
	
	/// <summary>
	/// Static, so it is shared by every instance; it stays true from the first push until the
	/// coroutine finishes its final wait or the dialog is disabled.
	/// </summary>
	static bool m_IsShowing = false;
	
	Queue<Info> m_Queue = new Queue<Info>();
	
	[SerializeField]NGUILabel m_Title;
	

	[SerializeField]NGUILabel m_Desc;

	UIPanel m_Panel;
	
	Info m_ShowingInfo;
	
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
		m_Panel = gameObject.GetComponent<UIPanel>();	
	}
	
	void OnDisable()
	{
		m_IsShowing = false;
	}
	
	public void Push(string title,string desc)
	{
		Info info = new Info(title,desc);
		if (info.Equals(m_ShowingInfo))
			return;
		
		foreach (Info i in m_Queue)
		{
			if (i.Equals(info))
				return;
		}
		
		m_Queue.Enqueue(info);
		if (!m_IsShowing)
		{
			PanelManagerCtrl.ShowDialog("FloatingInfo_Dlg");
			StartCoroutine(ShowInfo());
		}
	}
	
	IEnumerator ShowInfo()
	{
		m_IsShowing = true;
		while (m_Queue.Count > 0)
		{
			m_ShowingInfo = m_Queue.Dequeue();
			m_Title.text = m_ShowingInfo.title;
			m_Desc.text = m_ShowingInfo.desc;
			m_Panel.BringIn();
			yield return new WaitForSeconds(2.0f);
			// Dismisses only when nothing is waiting, so back-to-back notices swap text in place.
			// A notice pushed during the final one-second wait is still shown, because the loop
			// rechecks the count afterwards.
			if ( m_Queue.Count == 0)
			{
				m_Panel.Dismiss();
				yield return new WaitForSeconds(1.0f);
			}
		}
		m_IsShowing = false;
		m_ShowingInfo = null;
		PanelManagerCtrl.DestroyDialogNoDismiss("FloatingInfo_Dlg");
	}
}
