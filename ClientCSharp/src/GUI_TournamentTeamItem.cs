/*
 * Shows one team row in the tournament team list and joins that team when clicked. The row starts
 * empty and disabled until Set gives it a team.
 */
using UnityEngine;

public class GUI_TournamentTeamItem : MonoBehaviour {
	
	[SerializeField] protected NGUILabel m_TeamName;
	[SerializeField] protected NGUILabel m_StatusText;
	[SerializeField] protected NGUILabel m_PlayerNum;
	
	[SerializeField] protected UIPicture m_PasswordIcon;
	
	protected XUIButton m_Button;
	
	public STeamInfo TeamInfo { get; private set; }
	
	public int MaxCount { get; set; }
	
	// Use this for initialization
	void Start () {
		m_Button = gameObject.GetComponent<XUIButton>();
		m_Button.AddClickDelegate(ClickDelegate);
		MakeEmpty();
	}
	
	public void Set(STeamInfo info){
		TeamInfo = info;
		m_Button.isEnabled = true;
		
		if(info.password != string.Empty){
			m_PasswordIcon.Hide(false);
		} else {
			m_PasswordIcon.Hide(true);
		}
		
		m_TeamName.text = info.TeamName;
		// MaxCount must be set before Set; e.g. 3 members of 4 shows "3/4" with the waiting
		// status, and 4 of 4 shows full.
		m_PlayerNum.text = info.TeamChangeInfo.curNum + "/" + MaxCount;
		if(info.TeamChangeInfo.curNum < MaxCount){
			m_StatusText.text = Localization.instance.Get("Tour_Waiting");
		} else {
			m_StatusText.text = Localization.instance.Get("Tour_Full");
		}
	}
	
	public void MakeEmpty(){
		TeamInfo = null;
		m_Button.isEnabled = false;
		
		m_PasswordIcon.Hide(true);
		
		m_TeamName.text = string.Empty;
		m_PlayerNum.text = string.Empty;
		m_StatusText.text = string.Empty;
	}
	
	void ClickDelegate( GameObject go ){
		
		// A team with a password goes through MenuObject.ProcessJoinTeam. A team without one is
		// joined directly with an empty password, and a wait popup shows until the server answers.
		if(TeamInfo.password != string.Empty){
			MenuObject.Instance.ProcessJoinTeam(TeamInfo.TeamChangeInfo.teamIndex);	
		} else {
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.JoinTeam(TeamInfo.TeamChangeInfo.teamIndex, string.Empty));
			GUI_PopUpManager.Instance.ShowWaitPopup();
		}
	}
}
