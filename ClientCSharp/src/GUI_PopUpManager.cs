/*
 * A scene singleton that owns two copies of the popup prefab. One is a shared dialog for simple,
 * alt, error and icon messages; the other is a separate wait dialog. Only one shared dialog may be
 * open at a time: each Show* method refuses while m_HasActivePopup is set, and
 * GUI_PopUp.ClosePopup clears it through PopUpClosed. Update counts how long the wait dialog has
 * been up and swaps it for a timeout error after 30 seconds. Most Show* methods hide the wait
 * dialog first and hide all tooltips.
 */
using UnityEngine;

public class GUI_PopUpManager : MonoBehaviour {
	
	#region Singleton Implementation
	static GUI_PopUpManager m_Instance = null;
	/// <summary>
	/// Null until the first manager's Awake has run. A later manager never replaces the first one.
	/// </summary>
	public static GUI_PopUpManager Instance{get{return m_Instance;}}
	
	private const float MAXWAITINGTIME = 30.0f;
	#endregion
	
	[SerializeField]
	private GameObject m_PopupPrefab;
	
	private GUI_PopUp m_PopupCommon;
	private GUI_PopUp m_PopupWait;
	
	private bool m_WaitPopupActive = false;
	/// <summary>
	/// Set by the Show* methods and cleared by PopUpClosed or CloseSimplePopup; callers can also
	/// read it through HasActivePopup.
	/// </summary>
	public bool m_HasActivePopup = false;
	private float m_WaitingTime = 0;
	
	
	void Awake()
	{
		if(m_Instance == null)
		{
			m_Instance = this;
		}
	}
	
	public bool HasActivePopup()
	{
		return m_HasActivePopup;
	}

	// Use this for initialization
	void Start () 
	{	
		// Both dialogs are instantiated from the same prefab under this object. If the cast yields
		// null, the matching field stays null.
		GameObject popupObj = Object.Instantiate( m_PopupPrefab ) as GameObject;
		if( popupObj != null )
		{
			Transform popup = popupObj.transform;
			popup.parent = gameObject.transform;
			m_PopupCommon = popupObj.GetComponent<GUI_PopUp>();
		}
		
		GameObject loadingObj = Object.Instantiate( m_PopupPrefab ) as GameObject;
		if( loadingObj != null )
		{
			Transform popup = loadingObj.transform;
			popup.parent = gameObject.transform;
			m_PopupWait = loadingObj.GetComponent<GUI_PopUp>();
		}
	}
	
	void Update()
	{
		//Added this as to catch network errors when the server doesnt drop us.
		if (m_WaitPopupActive)
		{
			// The timer grows only while the wait dialog is up. ShowWaitPopup and HideWaitPopup
			// reset it to 0.
			m_WaitingTime += Time.deltaTime;
			
			if (m_WaitingTime > MAXWAITINGTIME)
			{
				HideWaitPopup();
				// HideWaitPopup runs first, so the error popup sees no wait dialog. The error can
				// still be refused if a shared dialog is already open.
				ShowErrorPopup(string.Empty, "Timeout Error.\nPlease try again later.", null);
			}
		}
	}

    public static void ShowMissingWeaponPopUp()
    {
        // Does nothing when no manager has woken yet.
        if (m_Instance != null)
            m_Instance.ShowErrorPopup("Warning", "You need to equip a weapon before you can proceed into battle! You can equip items in My Home.", null);
    }

	/// <summary>
	/// Calling this while a wait dialog is already up just refills it and restarts the 30-second
	/// timer.
	/// </summary>
	public void ShowWaitPopup( string title, string content )
	{
		m_PopupWait.SetType( PopupType.POP_WAIT );
		m_PopupWait.SetTitle(title);
		m_PopupWait.SetContentText(content);
		m_PopupWait.Show();
		m_WaitPopupActive = true;
		m_WaitingTime = 0;
		
		// Clears NGUI's selected object and every tooltip, so no widget keeps focus behind the
		// wait dialog.
		NGUICamera.selectedObject = null;
		GUI_ToolTipManager.Instance.HideAll();
	}
	
	public void ShowWaitPopup()
	{
		// The localized text may hold a literal backslash-n; it is turned into a real line break
		// before display.
		ShowWaitPopup( string.Empty, Localization.instance.Get("Popup_WaitText").Replace("\\n","\n") );
	}
	
	public void HideWaitPopup()
	{
		if( m_WaitPopupActive )
		{
			m_WaitPopupActive = false;
			m_WaitingTime = 0;
			m_PopupWait.Hide();
		}
		else
		{
			LogManager.Log_Debug( "There is no Visible WaitPopup. Did you forget to call ShowWaitPopup?" );
		}
	}
	
	public void ShowSimplePopup(string title, string content, PopUpEndEvent function = null)
	{
		ShowSimplePopup(title,content,Localization.instance.Get("CANCEL"),Localization.instance.Get("OK"),function);
	}
	
	/// <summary>
	/// Cancel already invokes the callback with Cancel and calls PopUpClosed, so the flag is clear
	/// before the next line runs.
	/// </summary>
	public void CloseSimplePopup()
	{
		if( m_HasActivePopup )
		{
			m_PopupCommon.Cancel();
			m_HasActivePopup = false;
		}
		
		else
			LogManager.Log_Warn( "No popup active!" );
	}
	
	public void ShowSimplePopup(string title, string content, string cancelText, string OkText, PopUpEndEvent function )
	{
		// The wait dialog is hidden even if the simple dialog is then refused.
		if( m_WaitPopupActive )
		{
			HideWaitPopup();
		}
		
		if( !m_HasActivePopup )
		{
			m_PopupCommon.SetType( PopupType.POP_SIMPLE );
			m_PopupCommon.SetTitle(title);
			m_PopupCommon.SetContentText(content);
			m_PopupCommon.SetCancelText(cancelText);
			m_PopupCommon.SetOkText(OkText);
			m_PopupCommon.Show(function);
			m_HasActivePopup = true;
		}
		else
		{
			LogManager.Log_Warn( "A popup was already active. Only one popup can be active at a time!" );
		}
		
		GUI_ToolTipManager.Instance.HideAll();
	}
	
	public void ShowAltPopup(string title, string content, PopUpEndEvent function )
	{
		// The default texts map Cancel to the cancel button, NO to the alt button and YES to the
		// OK button.
		ShowAltPopup(title,content,Localization.instance.Get("CANCEL"),Localization.instance.Get("NO"),Localization.instance.Get("YES"),function);
	}
	
	public void ShowAltPopup(string title, string content, string cancelText, string altText, string OkText, PopUpEndEvent function )
	{		
		if( !m_HasActivePopup )
		{
			// Unlike the simple, error and icon variants, the wait dialog is hidden here only when
			// the alt dialog will actually be shown.
			if( m_WaitPopupActive )
			{
				HideWaitPopup();
			}
			m_PopupCommon.SetType( PopupType.POP_ALT );
			m_PopupCommon.SetTitle(title);
			m_PopupCommon.SetContentText(content);
			m_PopupCommon.SetCancelText(cancelText);
			m_PopupCommon.SetOkText(OkText);
			m_PopupCommon.SetAltText(altText);
			m_PopupCommon.Show(function);
			m_HasActivePopup = true;
		}
		else
		{
			LogManager.Log_Warn( "A popup was already active. Only one popup can be active at a time!" );
		}
		
		GUI_ToolTipManager.Instance.HideAll();
	}
	
	public void ShowErrorPopup(string title, string content, PopUpEndEvent function = null)
	{
		ShowErrorPopup(title,content,Localization.instance.Get("OK"),function);
	}
	
	public void ShowErrorPopup(string title, string content, string OkText, PopUpEndEvent function )
	{
		if( m_WaitPopupActive )
		{
			HideWaitPopup();
		}
		
		if( !m_HasActivePopup )
		{
			m_PopupCommon.SetType( PopupType.POP_ERROR );
			m_PopupCommon.SetTitle(title);
			m_PopupCommon.SetContentText(content);
			m_PopupCommon.SetOkText(OkText);
			m_PopupCommon.Show(function);
			m_HasActivePopup = true;
		}
		else
		{
			LogManager.Log_Warn( "A popup was already active. Only one popup can be active at a time!" );
		}
		
		GUI_ToolTipManager.Instance.HideAll();
	}
	
	
	/// <summary>
	/// The icon is copied under the dialog by SetIcon. SetType(POP_ICON) is called first, so that
	/// copy survives until a later non-icon SetType clears it.
	/// </summary>
	public void ShowIconPopup(string title, string content, string OkText, Transform icon, PopUpEndEvent function )
	{
		if( m_WaitPopupActive )
		{
			HideWaitPopup();
		}
		
		if( !m_HasActivePopup )
		{
			m_PopupCommon.SetType( PopupType.POP_ICON );
			m_PopupCommon.SetTitle(title);
			m_PopupCommon.SetContentText(content);
			m_PopupCommon.SetOkText(OkText);
			m_PopupCommon.SetIcon(icon);
			m_PopupCommon.Show(function);
			m_HasActivePopup = true;
		}
		else
		{
			LogManager.Log_Warn( "A popup was already active. Only one popup can be active at a time!" );
		}
		
		GUI_ToolTipManager.Instance.HideAll();
	}
	
	/// <summary>
	/// Called by GUI_PopUp.ClosePopup after the callback has run.
	/// </summary>
	public void PopUpClosed()
	{
		m_HasActivePopup = false;
	}
}
