/*
 * Shows one tournament row: its title, plus a time label that depends on whether the activity is
 * upcoming, running or finished. MakeEmpty blanks the row and disables its button.
 */
using UnityEngine;
using System;

public class GUI_TournamentItem : MonoBehaviour {

	[SerializeField] protected NGUILabel m_TitleText;
	[SerializeField] protected NGUILabel m_TimeText;
	
	protected SActivityInfo m_ItemInfo;
	
	protected XUIButton m_Button;

	public SActivityInfo ItemInfo{
		get{ return m_ItemInfo; }
	}
	
	void Awake(){
		m_Button = gameObject.GetComponent<XUIButton>();
	}
	
	public void Set(SActivityInfo _info){
		
		m_Button.isEnabled = true;

		m_ItemInfo = _info;
		
		m_TitleText.text = _info.title;
		
		DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1).AddSeconds( _info.startTime ));
		DateTime localEndTime = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1).AddSeconds( _info.endTime ));

		string text = localTime.ToString("MM/dd HH:mm");
		// A start on today's date shows as TODAY plus hour and minute, and the end carries its
		// month and day only if it falls on another day.
		if (localTime.Date == SyncTime.Now.Date){
			text = "TODAY " + localTime.ToString("HH:mm");
		}

		string endtext = localEndTime.ToString("HH:mm");
		if (localEndTime.Date != localTime.Date){
			endtext = localEndTime.ToString ("MM/dd HH:mm");
		}

		if ((SyncTime.Now - localTime).TotalSeconds >= 0){
			TimeSpan timeLeft = localEndTime - SyncTime.Now;
			if (timeLeft.TotalSeconds < 0){
				m_TimeText.text = "FINISHED";
			} else {
				if( _info.mode.Get() == SActivityInfo.ETournamentMode.TOURNAMENT_NORMAL ){
					// Normal tournaments count down to the end; e.g. 1 day, 3 hours and 20 minutes
					// left gives "1D 3H 20M left".
					m_TimeText.text = timeLeft.Hours + "H " + timeLeft.Minutes + "M left";
					if (timeLeft.Days > 0){
						m_TimeText.text = timeLeft.Days + "D " + m_TimeText.text;
					}
				} else {
					m_TimeText.text = "STARTED";
				}
			}
		} else {
			// An endTime of 0 makes an upcoming activity show only its start.
			if (_info.endTime == 0){
				m_TimeText.text = text;
			} else {
				m_TimeText.text = text + " ~ " + endtext;
			}
		}
	}
	
	public void MakeEmpty(){
		
		m_ItemInfo = null;
		
		m_TitleText.text = string.Empty;
		m_TimeText.text = string.Empty;
		
		m_Button.isEnabled = false;
	}
}
