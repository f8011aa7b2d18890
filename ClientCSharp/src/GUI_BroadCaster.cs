using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queues announcements and scrolls each one across a banner, one at a time.
/// </summary>
public class GUI_BroadCaster : MonoBehaviour {

	static GUI_BroadCaster m_Instance = null;
	
	// Variables for AddQueMessage(...)
	private Queue<string> messageQueue = new Queue<string>(); // this holds the messages as they are added
	private Queue<Color> messageColQueue = new Queue<Color>(); // this holds the colors as they are added
	/// <summary>
	/// Static, so it is shared by every instance; it is cleared only when the coroutine finishes.
	/// </summary>
	static bool isShowing = false ; // is something already displaying?

	[SerializeField]
	private int m_ScrollSpeed = 12;
	[SerializeField]
	private int m_QueueDelay = 2; // how long to display a message

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private NGUILabel m_TextBanner;

	TweenPosition m_Tweener;

	public static GUI_BroadCaster Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// Messages go to the component of the "BroadCast_Dlg" dialog, not to Instance.
	/// </summary>
	public static void Add(string message, Color textColor)  // call this to add your own messages to display 
	{ 
		// so to add your own message with this call PanelManagerCtrl.GetDialogComponent<GUI_BroadCaster>("BroadCast_Dlg").addQueueMessage(string newMsg);
		PanelManagerCtrl.GetDialogComponent<GUI_BroadCaster>("BroadCast_Dlg").addQueueMessage(message, textColor);
	}

	public static void Add(string message)
	{
		Add (message, Color.white);
	}

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		if (m_TextBanner != null)
		{
			m_Tweener = m_TextBanner.GetComponent<TweenPosition>();
			m_TextBanner.text = string.Empty;
		}
	}
	
	private void addQueueMessage(string message, Color textColor) 
	{
		messageQueue.Enqueue(message); // enqueue the messages
		messageColQueue.Enqueue(textColor); // enqueue the colors
		if (!isShowing) StartCoroutine(queueMessage());
	}
	
	IEnumerator queueMessage() 
	{
		isShowing = true; 
		
		// To add a Black BG Behind the BroadCastMessages
		yield return 0;
		showPanel(); 
		while (messageQueue.Count >= 1) { 
			string msgStr = messageQueue.Dequeue();
			Color col = messageColQueue.Dequeue();
			// wait for previous system broadcast complete
			if (msgStr.StartsWith("[ SysCraft ]", System.StringComparison.Ordinal)) {
				yield return new WaitForSeconds(10);
			} 
			
			// MessageAnimation need Sometime to calculate the TextLabel Size
			yield return new WaitForSeconds(0.5f);
			
			//we're here when we pull the next message off the queue
			showMessage(msgStr, col);
			
			// wait for being build
			yield return null;
			
			// The next message waits until the tween disables itself at the end of the scroll.
			while (m_Tweener.enabled) 
			{
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(m_QueueDelay);
		}
		
		isShowing = false;
		hidePanel();

	} 
	
	void showMessage(string msgStr, Color col) {

		m_TextBanner.text = msgStr;
		m_TextBanner.color = col;

		Vector3 endPos = m_TextBanner.transform.localPosition;
		Vector3 StartPos = endPos;
		// The text starts at x 800 and moves left until its right edge passes x -800, with its
		// scaled width taken into account; the scroll takes m_ScrollSpeed seconds, so a larger
		// value scrolls more slowly.
		endPos.x = 800;
		StartPos.x = -800 - m_TextBanner.relativeSize.x * m_TextBanner.transform.localScale.x;

		m_TextBanner.transform.localPosition = endPos;
		
		m_Tweener = TweenPosition.Begin(m_TextBanner.gameObject, (float)m_ScrollSpeed, StartPos);
		m_Tweener.method = NGUITweener.Method.Linear;
		
	}
	
	// show the black BG
	void showPanel()
	{
		PanelManagerCtrl.ShowDialogNofocus("BroadCast_Dlg");
	}
	
	// hide the black BG
	void hidePanel()
	{
		m_TextBanner.text = string.Empty;
		PanelManagerCtrl.DestroyDialogNofocus("BroadCast_Dlg");
	}

}
