/*
 * Runs the team-creation dialog. Start hooks the OK and Cancel buttons and focuses the team-name
 * input once the panel's first transition ends. OK rejects an empty name with an error popup;
 * otherwise it sends a create-team request with the name and password and shows a wait popup.
 * Cancel dismisses the panel.
 */
using UnityEngine;

public class GUI_CreateTeam : MonoBehaviour
{
    [SerializeField]
    private NGUIInput m_TeamName;
    [SerializeField]
    private NGUIInput m_Password;
    [SerializeField]
    private XUIButton m_OKBtn;
    [SerializeField]
    private XUIButton m_CancelBtn;

    private UIPanel m_Panel;

    void Start()
    {
        m_Panel = gameObject.GetComponent<UIPanel>();
        // Focus waits until transition 0 ends.
        m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);
        m_OKBtn.AddClickDelegate(OKDelegate);
        m_CancelBtn.AddClickDelegate(CancelDelegate);
    }

    void OnStart(EZTransition trans)
    {
        m_TeamName.selected = true;
    }

    //UI Function
    private void OKDelegate(GameObject go)
    {
        // Only the name is checked; an empty password is sent as is.
        if (m_TeamName.text.Length < 1)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_InputTeamName"), null);
            return;
        }
        STeamSettingInfo createTeamSetting = new STeamSettingInfo();
        createTeamSetting.TeamName = m_TeamName.text;
        createTeamSetting.password = m_Password.text;
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateTeam(createTeamSetting));

        GUI_PopUpManager.Instance.ShowWaitPopup();
    }

    private void CancelDelegate(GameObject go)
    {
        m_Panel.Dismiss();
    }
}
