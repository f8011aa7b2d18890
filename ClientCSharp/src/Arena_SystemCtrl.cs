/*
 * Shows and hides an interactive panel in an endless coroutine loop that starts once from Start:
 * BringIn, wait m_time seconds, then Dismiss.
 */
using System.Collections;
using UnityEngine;

public class Arena_SystemCtrl : MonoBehaviour
{
	[SerializeField]
	private UIInteractivePanel m_panel;

	[SerializeField]
	private float m_time = 8f;

	private IEnumerator Start()
	{
		yield return StartCoroutine(MsgMove());
	}

	private void Update()
	{
	}

	private IEnumerator MsgMove()
	{
		while (true)
		{
			m_panel.BringIn();
			yield return new WaitForSeconds(m_time);
			// Dismiss is followed straight away by the next BringIn, with no wait between them.
			m_panel.Dismiss();
		}
	}
}
