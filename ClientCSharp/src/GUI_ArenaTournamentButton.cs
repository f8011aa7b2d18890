/*
 * Shows a countdown to the earliest activity in MenuObject.Instance.CurrentActivityInfos whose
 * start time is still in the future. Start subscribes to the activity acknowledgement, picks a
 * candidate from the cached list and requests a fresh one; each acknowledgement reruns FindNext.
 * Update redraws the labels every frame and calls FindNext once the chosen activity has started.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUI_ArenaTournamentButton : MonoBehaviour {

    [SerializeField]
    NGUILabel m_StatusText;

    [SerializeField]
    NGUILabel m_LeftMin;

    [SerializeField]
    NGUILabel m_LeftSec;

    [SerializeField]
    NGUILabel m_NameText;

    [SerializeField]
    NGUILabel m_StartText;

    [SerializeField]
    Transform m_WaitTextGroup;

    Color m_TimeTextColor = new Color(0xF5 / 255f, 0xF2 / 255f, 0x3C / 255f);

    SActivityInfo m_NextTournament = null;

	// Use this for initialization
	void Start () {
		MenuObject.Instance.onAckCurrentActivity += new MenuObject.on_AckCurrentActivity(On_AckCurrentActivity);
		FindNext();
		
		// request current activities
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestCurrentActivity());
	}
	
	void OnDestroy() 
	{
		MenuObject.Instance.onAckCurrentActivity -= new MenuObject.on_AckCurrentActivity(On_AckCurrentActivity);
	}

	// Update is called once per frame
	void Update () {

        // Colors are reset every frame, so the red set in the last five minutes does not carry
        // over to the next activity.
        m_LeftMin.color = m_TimeTextColor;
        m_LeftSec.color = m_TimeTextColor;

        m_StartText.text = Localization.instance.Get("Arena_TourStartIn");

		if (m_NextTournament != null)
		{

			// startTime counts seconds from the Unix epoch and is converted to local time to
			// compare with SyncTime.Now.
			DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1).AddSeconds(m_NextTournament.startTime));

			if ((SyncTime.Now - dt).TotalSeconds >= 0)
			{
				// new next
				FindNext();
			}
			else
			{
				// tournament
                if (m_NextTournament.mode.Get() != 0)
                {
				    if((dt - SyncTime.Now).TotalMinutes < 15)
				    {
                        NGUITools.SetActive(m_WaitTextGroup.gameObject, true);
                        m_StatusText.text = string.Empty;
					    m_LeftMin.text = (dt - SyncTime.Now).Minutes.ToString();
                        m_LeftSec.text = (dt - SyncTime.Now).Seconds.ToString();
                   
                        if ((dt - SyncTime.Now).Minutes < 5) 
                        {
                            m_LeftMin.color = Color.red;
                            m_LeftSec.color = Color.red;
                        }
				    }
				    else
				    {
                        m_StartText.text = Localization.instance.Get("Arena_TourStart");
					    m_StatusText.text = dt.ToString("HH:mm");
					    NGUITools.SetActive(m_WaitTextGroup.gameObject, false);
				    }
                }
                else
                {
                    NGUITools.SetActive(m_WaitTextGroup.gameObject, true);
                    m_StatusText.text = string.Empty;
				    // Mode 0 always counts down using whole total minutes, so 75 minutes 20
				    // seconds left shows 75 and 20.
				    m_LeftMin.text = ((int)(dt - SyncTime.Now).TotalMinutes).ToString();
                    m_LeftSec.text = (dt - SyncTime.Now).Seconds.ToString();
                }
			}
		}
		else
		{
			m_StatusText.text = Localization.instance.Get("Arena_TourIdle");
			m_LeftMin.text = "0";
			m_LeftSec.text = "0";
		}
	}

	void FindNext()
	{
		m_NextTournament = null;

		foreach(KeyValuePair<int, SActivityInfo> info in MenuObject.Instance.CurrentActivityInfos)
		{
			DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1).AddSeconds(info.Value.startTime));
			
			if ((SyncTime.Now - dt).TotalSeconds < 0)
			{
				if (m_NextTournament != null)
				{
					// The strict comparison keeps the first of equal start times. With no future
					// activity, m_NextTournament stays null and the name label keeps its old text.
					if (info.Value.startTime < m_NextTournament.startTime)
					{
						m_NextTournament = info.Value;
						m_NameText.text = m_NextTournament.title;
					}
				}
				else
				{
					m_NextTournament = info.Value;
					m_NameText.text = m_NextTournament.title;
				}
			}
		}
	}
	
	void On_AckCurrentActivity(mapActivityInfos mapActivityInfos)
	{
		// A destroyed component tests as false, so a late callback unsubscribes instead of
		// touching labels.
		if (!this)
		{
			MenuObject.Instance.onAckCurrentActivity -= new MenuObject.on_AckCurrentActivity(On_AckCurrentActivity);		
			return;
		}	
		
		FindNext();
	
	}
}
