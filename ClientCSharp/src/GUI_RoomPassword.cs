/*
 * Password dialog for joining a protected room or team. Show records the room id and whether it is
 * a team, clears the field, opens the dialog and focuses the input. Submit sends JoinTeam or
 * JoinRoom with the typed password, shows the wait popup and destroys the dialog. Cancel only
 * destroys the dialog. m_RoomID stays -1 until Show is called.
 */
using UnityEngine;

public class GUI_RoomPassword : MonoBehaviour {
    [SerializeField]
    private XUIButton m_SubmitButton;
    [SerializeField]
    private XUIButton m_CancelButton;

    [SerializeField]
    private NGUIInput m_PasswordField;

    private UIPanel m_Panel;

    private int m_RoomID = -1;
    private bool m_IsTeam;

	// Use this for initialization
	void Start () 
    {
        m_SubmitButton.AddClickDelegate( SubmitDelegate );
        m_CancelButton.AddClickDelegate( CancelDelegate );
    }

    public void Show(int roomID, bool isTeam)
    {
        m_IsTeam = isTeam;
        m_PasswordField.text = string.Empty;
        PanelManagerCtrl.ShowDialog("RoomPassword_Dlg");
        m_RoomID = roomID;
         
        m_PasswordField.selected = true;
    }
    public void SubmitDelegate(GameObject go)
    {
        // m_IsTeam from the last Show call picks the team or room join request. Both send the same
        // id and password.
        if (m_IsTeam)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.JoinTeam(m_RoomID, m_PasswordField.text));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
        else
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.JoinRoom(m_RoomID, m_PasswordField.text));
            GUI_PopUpManager.Instance.ShowWaitPopup();
        }
        PanelManagerCtrl.DestroyDialog("RoomPassword_Dlg");

    }

    public void CancelDelegate(GameObject go)
    {
        PanelManagerCtrl.DestroyDialog("RoomPassword_Dlg");
    }
}
