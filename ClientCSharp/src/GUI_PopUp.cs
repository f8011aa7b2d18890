/*
 * Builds and drives one NGUI confirmation dialog. SetType lays out the buttons, SetTitle,
 * SetContentText, the Set*Text methods and SetIcon fill the dialog, and Show or Show(callback)
 * puts it on screen. A click on OK, Cancel or Alt records a PopupEndResult in m_State. ClosePopup
 * then passes that result to the stored callback, tells GUI_PopUpManager the dialog is gone,
 * clears its own state and dismisses the panel. The callback and m_State are the only state that
 * lasts between Show and the click.
 */
using UnityEngine;


public class GUI_PopUp : MonoBehaviour {

	/// <summary>
	/// Fetched in Start; Hide dismisses through it, so Hide depends on Start having run.
	/// </summary>
	private UIPanel m_Panel;
	
	[SerializeField]
	private NGUILabel m_Title;
	[SerializeField]
	private NGUILabel m_Content;
	
	[SerializeField]
	private XUIButton m_OkButton;
	[SerializeField]
	private NGUILabel m_OkButtonText;
	[SerializeField]
	private XUIButton m_CancelButton;
	[SerializeField]
	private NGUILabel m_CancelButtonText;
	[SerializeField]
	private XUIButton m_AltButton;
	[SerializeField]
	private NGUILabel m_AltButtonText;

	/// <summary>
	/// Layout anchors. SetType copies their local positions onto the buttons, and m_BtnPosInactive
	/// is the place where a button that is not wanted gets parked.
	/// </summary>
	[SerializeField]
	private Transform m_BtnPosNormal;
	[SerializeField]
	private Transform m_BtnPosIcon;
	[SerializeField]
	private Transform m_BtnPosConfirm;
	[SerializeField]
	private Transform m_BtnPosCancel;
	[SerializeField]
	private Transform m_BtnPosAltOK;
	[SerializeField]
	private Transform m_BtnPosAltCancel;
	[SerializeField]
	private Transform m_BtnPosInactive;

	[SerializeField]
	private NGUIPanel m_IconLoading;
	[SerializeField]
	private NGUIPanel m_Buttons;
	[SerializeField]
	private Transform m_Icon;
	
	/// <summary>
	/// Multicast callback. Show(function) adds to it and ClosePopup sets it back to null, so each
	/// shown dialog reports to the handlers added since the last close.
	/// </summary>
	private PopUpEndEvent funCallback;
	/// <summary>
	/// -1 means no button has been pressed yet; otherwise it holds a PopupEndResult cast to int.
	/// </summary>
	private int m_State = -1;
	
	/// <summary>
	/// Each button that is assigned gets its click handler wired here. A button left unassigned in
	/// the inspector is skipped without an error.
	/// </summary>
	private void Start()
	{
		m_Panel = GetComponent<UIPanel>();
		
		if (m_OkButton != null)
		{
			m_OkButton.AddClickDelegate(OkButtonChangedDelegate);
		}

		if (m_CancelButton != null)
		{
			m_CancelButton.AddClickDelegate(CancelButtonChangedDelegate);
		}
		
		if (m_AltButton != null)
		{
			m_AltButton.AddClickDelegate(AltButtonChangedDelegate);
		}
	}

	/// <summary>
	/// Buttons are never disabled: one is hidden by moving it to m_BtnPosInactive. For example,
	/// POP_ERROR parks Cancel and Alt and puts OK at the confirm anchor.
	/// </summary>
	public void SetType(PopupType type)
	{
		// Resets OK and Cancel to their normal places first, so a type that the switch does not
		// handle keeps that layout.
		activeAll();
		// Every type except POP_ICON clears an icon that an earlier icon popup left behind.
		if (type != PopupType.POP_ICON)
			SetIcon(null);
		
		switch (type) {
		// The wait layout parks all three buttons, so the dialog cannot be closed by a click; only
		// a call to Hide removes it.
		case PopupType.POP_WAIT:
			m_IconLoading.enabled = true;
			m_OkButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			m_CancelButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			m_AltButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			break;
		case PopupType.POP_SIMPLE:
			m_IconLoading.enabled = false;
			m_OkButton.gameObject.transform.localPosition = m_BtnPosNormal.localPosition;
			m_CancelButton.gameObject.transform.localPosition = m_BtnPosCancel.localPosition;
			m_AltButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			break;
		case PopupType.POP_ERROR:
			m_IconLoading.enabled = false;
			m_CancelButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			m_OkButton.transform.localPosition = m_BtnPosConfirm.localPosition;
			m_AltButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			break;
		case PopupType.POP_ICON:
			m_IconLoading.enabled = false;
			m_CancelButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			m_OkButton.transform.localPosition = m_BtnPosIcon.localPosition;
			m_AltButton.gameObject.transform.localPosition = m_BtnPosInactive.localPosition;
			break;
		case PopupType.POP_ALT:
			m_IconLoading.enabled = false;
			m_OkButton.gameObject.transform.localPosition = m_BtnPosAltOK.localPosition;
			m_CancelButton.gameObject.transform.localPosition = m_BtnPosAltCancel.localPosition;
			m_AltButton.gameObject.transform.localPosition = m_BtnPosConfirm.localPosition;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Moves only OK and Cancel; the Alt button keeps wherever the last SetType put it.
	/// </summary>
	private void activeAll()
	{
		m_OkButton.gameObject.transform.localPosition = m_BtnPosNormal.localPosition;
		m_CancelButton.gameObject.transform.localPosition = m_BtnPosCancel.localPosition;
	}

	public void SetTitle(string title)
	{
		m_Title.text = title;
	}
	
	/// <summary>
	/// The font size is set to 32 before the text is assigned, so relativeSize is measured at the
	/// large size. If that height is more than 3, for example 4, the text drops to 24 and is
	/// anchored top-left; otherwise it stays at 32 and centred.
	/// </summary>
	public void SetContentText( string text )
	{
		if( m_Content != null )
		{
			m_Content.fontSize = 32;
			m_Content.text = text;
			if(m_Content.relativeSize.y > 3f){
				m_Content.fontSize = 24;
				m_Content.alignment = NGUIWidget.Pivot.TopLeft;	
			}else{
				m_Content.fontSize = 32;
				m_Content.alignment = NGUIWidget.Pivot.Center;	
			}
			
		}
	}
	
	public void SetCancelText( string text )
	{
		m_CancelButtonText.text = text;
	}
	
	public void SetOkText( string text )
	{
		m_OkButtonText.text = text;
	}
	
	public void SetAltText( string text )
	{
		m_AltButtonText.text = text;
	}
	

	/// <summary>
	/// Removes only the first child under m_Icon. The new icon is a copy of iconObject, placed at
	/// the anchor's origin. Passing null just clears the slot.
	/// </summary>
	public void SetIcon( Transform iconObject )
	{
		if( m_Icon.GetChildCount() > 0 )
            MonoBehaviour.Destroy(m_Icon.GetChild(0).gameObject);

		if(iconObject != null)
		{
			Transform obj = Object.Instantiate( iconObject ) as Transform;
			obj.parent = m_Icon;
			obj.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Moving the dialog to z = -6 is what makes it visible; Hide dismisses the panel instead.
	/// </summary>
	public void Show()
	{
		transform.position = Vector3.forward * -6;
	}
	
	public void Show( PopUpEndEvent function )
	{
		transform.position = Vector3.forward * -6;
		// The callback is added, not assigned, so a second Show before a close would make one
		// click call both handlers.
		funCallback += function;
		m_State = -1;
		
		// The button check only logs; the dialog is shown even when no buttons are assigned.
		if( m_OkButton != null ||
			m_CancelButton != null ||
			m_AltButton != null )
		{
			
		}
		else
		{
			Debug.LogError( "This function should only be called on a popup with buttons, did you forget to assign the buttons to the script?" + gameObject.name );
		}
	}
	
	/// <summary>
	/// Closes the dialog as if Cancel had been clicked, callback included.
	/// GUI_PopUpManager.CloseSimplePopup uses this.
	/// </summary>
	public void Cancel()
	{
		m_State = (int)PopupEndResult.Cancel;
		ClosePopup();
	}
	
	public void Hide()
	{
		m_Panel.Dismiss();
	}
	
	
	private void OkButtonChangedDelegate(GameObject obj)
	{
		m_State = (int)PopupEndResult.Ok;
		ClosePopup();
	}
	
	private void CancelButtonChangedDelegate(GameObject obj)
	{
		m_State = (int)PopupEndResult.Cancel;
		ClosePopup();
	}
	
	private void AltButtonChangedDelegate(GameObject obj)
	{
		m_State = (int)PopupEndResult.Alt;
		ClosePopup();
	}
	
	/// <summary>
	/// The callback runs before the manager is told the dialog closed. So while it runs, the
	/// manager still reports an active popup, and any Show* call made from inside the callback is
	/// refused with a warning.
	/// </summary>
	private void ClosePopup()
	{
		if( funCallback != null )
			funCallback((PopupEndResult)m_State);
		GUI_PopUpManager.Instance.PopUpClosed();

		funCallback = null;
		
		m_State = -1;
		Hide();
	}
	

	private void OnDestroy()
	{
		funCallback = null;
	}
	
}

/// <summary>
/// The extra names are aliases that share the three values 0, 1 and 2. For example, YES, Confirm
/// and OK all compare equal to Ok.
/// </summary>
public enum PopupEndResult
{
	Ok,
	Cancel,
	Alt,
	OK = Ok, CANCEL = Cancel, ALT = Alt,
	YES = Ok, PER_YES = Ok, PER_Yes = Ok, PER_OK = Ok, POPRESULT_OK = Ok, POPUP_ACCEPT = Ok, Confirm = Ok, eYes = Ok,
}

/// <summary>
/// The five layouts that GUI_PopUp.SetType knows.
/// </summary>
public enum PopupType
{
	POP_WAIT,
	POP_SIMPLE,
	POP_ERROR,
	POP_ICON,
	POP_ALT,
}


/// <summary>
/// Receives the button that closed the dialog.
/// </summary>
public delegate void PopUpEndEvent(PopupEndResult type);
