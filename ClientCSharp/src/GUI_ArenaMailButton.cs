/*
 * Enables the mail button and shows its icon only while the inbox holds at least one new mail,
 * rechecking on every mail state change; a click opens the home panel on mail reading.
 */
using UnityEngine;

public class GUI_ArenaMailButton : MonoBehaviour {
    [SerializeField]
    UIPicture m_Icon; 
    XUIButton m_Button;

    void Awake()
    {
        m_Button = gameObject.GetComponent<XUIButton>();
        m_Button.AddClickDelegate( ClickDelegate );
    }

    void Start()
    {
        On_MailStateChange();
        MenuObject.Instance.onMailStateChange += On_MailStateChange;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onMailStateChange -= On_MailStateChange;
    }

    void ClickDelegate(GameObject obj)
    {
        PanelManagerCtrl.BringIn( "PlayerHome_Panel" );
		PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel").CurrentOpt = GUI_Home.currentOption.eMailRead;
    }

    void On_MailStateChange()
    {
        if (!this)
        {
            MenuObject.Instance.onMailStateChange -= On_MailStateChange;
            return;
        }
        // Stops at the first new mail; an empty inbox falls through and disables the button.
        foreach( SMailInfo info in PlayerInfomation.Instance.InboxMailList )
        {
            if( info.state.Get() == EMailState.MAIL_NEW )
            {
                SetActive( true );
                return;
            }
        }
        SetActive( false );
    }

    /// <summary>
    /// Disabling the button also hides its icon, so the two never disagree.
    /// </summary>
    void SetActive(bool _active)
    {
        m_Button.isEnabled = _active;
        m_Icon.Hide( !_active );
    }
}
