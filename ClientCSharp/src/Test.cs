/*
 * Logs the content of the UITextField on this object whenever its input is committed.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<UITextField>().AddCommitDelegate(TestDelegate);
	}

	private void TestDelegate(IKeyFocusable control)
	{
		UnityEngine.Debug.Log(control.Content);
	}
}
