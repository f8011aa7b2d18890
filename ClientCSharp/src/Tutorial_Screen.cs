/*
 * Instruction panel that remembers its starting position. BringIn moves it to the origin and
 * attaches an OK-button handler; Dismiss returns it to that position and removes the handler.
 * GetText always returns the mobile text.
 */
using UnityEngine;

public class Tutorial_Screen : MonoBehaviour {
	
	public bool HaveNext;
	
	public UIButton m_OKButton;
	
	private Vector3 position;
	
	private EZValueChangedDelegate m_delegate;
	
	[SerializeField]
	private Transform m_TextPC;
	[SerializeField]
	private Transform m_TextMobile;
	[SerializeField]
	private Transform m_TextPCMobile;
	
	// Use this for initialization
	void Start () {
		position = this.transform.localPosition;
	}
	
	public void Dismiss()
	{
		this.transform.localPosition = position;
		m_OKButton.RemoveValueChangedDelegate(m_delegate);
	}
	
	public void BringIn(EZValueChangedDelegate del)
	{
		this.transform.localPosition = Vector3.zero;
		m_OKButton.AddValueChangedDelegate(del);
		m_delegate = del;
	}
	
	public Transform GetText()
	{
		return this.m_TextMobile;
	}
}
