/*
 * Drives one PVE map's button through the states held in m_Status: 0 means playable, 1 means
 * cooling down and 3 means locked by level. UpdateContent picks the state for a map from level
 * data and the map's last play time. Update counts a cooldown down each frame and restores the
 * Play button when it ends. A click opens the room-creation panel when playable, or asks for
 * confirmation and sends an unlock request when cooling down.
 */
using UnityEngine;


public class GUI_PVEStatus_Button : MonoBehaviour
{
	[SerializeField]
	private UIButton								m_Button;

	[SerializeField]
	private UIPanel									m_WTDPanel;
	[SerializeField]
	private UIPanel									m_CreateRoomPanel;

	[SerializeField]
	private SpriteText 								m_CountDown;
	private int										m_Status = 0;

	private int										m_MapID;

	private System.DateTime							m_LastTime;

	void Start()
	{
		m_Button.AddValueChangedDelegate(PVEButtonDelegate);
		m_CountDown.Text = string.Empty;
	}

	void Update()
	{
		if (m_Status == 1)
		{
			// TimeSpan text such as 05:12:30.4567890 is cut at the first '.', giving "05:12:30
			// left".
			System.TimeSpan remain = m_LastTime - SyncTime.UtcNow;
			if (remain.TotalSeconds <= 0)
			{
				m_Status = 0;
				m_CountDown.Text = string.Empty;
				m_Button.Text = "Play";
				m_Button.spriteText.SetColor(Color.white);
				m_Button.controlIsEnabled = true;
			}
			else
			{
				string t = remain.ToString();
				m_CountDown.Text = t.Split(new char[]{'.'})[0] + " left";
			}
		}
	}

	public void UpdateContent(int mapID)
	{
		m_MapID = mapID;
		m_Status = 0;
		if (DataManager.Instance.LevelData[mapID].Level > PlayerInfomation.Instance.Level)
		{
			m_Status = 3;
		}
		else if (PlayerInfomation.Instance.PVEMapStatus.ContainsKey(mapID))
		{
			long lastplaytime = PlayerInfomation.Instance.PVEMapStatus[mapID].lastplaytime;
			// lastplaytime is in seconds since the Unix epoch. A play less than one whole day ago
			// starts a cooldown ending one day after it; for example, 20 hours ago gives Days 0
			// and a 4 hour countdown.
			System.DateTime time = new System.DateTime(1970,1,1,0,0,0, System.DateTimeKind.Unspecified).AddSeconds(lastplaytime);
			if ( (SyncTime.UtcNow - time).Days < 1)
			{
				m_LastTime = time.AddDays(1.0f);
				m_Status = 1;
			}
		}

		if (m_Status == 0)
		{
			m_Button.Text = "Play";
			m_CountDown.Text = string.Empty;
			m_Button.spriteText.SetColor(Color.white);
			m_Button.controlIsEnabled = true;
		}
		else if (m_Status == 1)
		{
			m_Button.Text = "Reset";
			m_Button.spriteText.SetColor(Color.white);
			m_Button.controlIsEnabled = true;
		}
		else if (m_Status == 3)
		{
			m_CountDown.Text = "need lv " + DataManager.Instance.LevelData[mapID].Level;
			m_Button.spriteText.SetColor(Color.black);
			m_Button.Text = "Locked";
			m_Button.controlIsEnabled = false;
		}
	}

	void PVEButtonDelegate (IUIObject obj)
	{
		if (obj == null)
			return;
		
		if (m_Status == 0)
		{
			m_WTDPanel.Dismiss();

			m_CreateRoomPanel.gameObject.GetComponent<GUI_CreateRoom>().SwitchTo(m_MapID, true);
			m_CreateRoomPanel.BringIn();
		}
		else if (m_Status == 1)
		{
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, "Do you want spend [ffdd00]#$Gold#[-]40 to unlock this map? ", UnlockVerifyDelegate);
		}
	}

	private void UnlockVerifyDelegate(PopupEndResult res)
	{
		// The popup can close after this button has been destroyed, and Unity's null comparison
		// catches that case.
		if (this == null) return;

		if (res == PopupEndResult.OK)
		{
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.UnlockMapCDTime(m_MapID));
		}
	}
}
