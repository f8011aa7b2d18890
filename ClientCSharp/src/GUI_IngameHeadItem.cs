/*
 * Displays one agent's entry in the in-game header: name, health bar, avatar or death icon, team
 * background and a delay number. Set binds an agent and must run before HPChange, ShowDelay or
 * IsNewDelay, which read the stored agent, and Hide clears that binding. SetActive enlarges and
 * raises the entry and attaches the shared highlight to it, and a successful Set always returns
 * the entry to the inactive state. HPChange refreshes the bar and icon and spawns a floating
 * number under the entry.
 */
using UnityEngine;

public class GUI_IngameHeadItem : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar	m_HealthBar;
	[SerializeField]
	private NGUITexture		m_AvatarIcon;
	[SerializeField]
	private NGUILabel		m_NameText;
	[SerializeField]
	private UIPicture		m_BackIcon;
	[SerializeField]
	private UIPicture[]			m_TeamBG;
	[SerializeField]
	private Transform		m_Highlight;
	[SerializeField]
	private Transform		m_DelayItem;
	[SerializeField]
	private SpriteText		m_DelayText;
	[SerializeField]
	private UIPicture		m_MyAvartarPointer;

	/// <summary>
	/// Null until Set receives a non-null agent, and null again after Hide.
	/// </summary>
	private Agent m_AgentInfo;
	public Agent AgentInfo
	{
		get { return m_AgentInfo; }
	}

	/// <summary>
	/// Name colours: the first is for team 0, the second for every other team id.
	/// </summary>
	private Color m_Team1Color = new Color(0.0f, 0.7490196f, 0.98039216f);
	private Color m_Team2Color = new Color(0.827451f, 0.20392157f, 0.078431375f);

	[HideInInspector]
	public Transform	mTrans;


	void Awake()
	{
		mTrans = transform;
	}

	public void Set(Agent agent, bool showTeamColor)
	{
		// With no agent, the icon at index 8 and background 1 are shown, while the previous agent,
		// name and bar are left as they were.
		if (agent == null) {
			if (m_AvatarIcon != null) {
				m_AvatarIcon.mainTexture = IconManager.Instance.AvatarIcon[8];
			}
            m_BackIcon.SetUVs(m_TeamBG[1].GetUVs());
			return;
		}
		LogManager.Log_Debug("set "+agent.AgentName+" hp "+agent.health);

		m_AgentInfo = agent;
		m_NameText.text = agent.AgentName;
		m_HealthBar.Value = agent.health / agent.MaxHealth;
		// The background is indexed directly by teamId, so m_TeamBG needs an entry for each team
		// id in use; without team colours the local player gets background 0 and everyone else
		// background 1.
		if (showTeamColor) {
			
			m_BackIcon.SetUVs(m_TeamBG[agent.teamId].GetUVs());
			if (agent.teamId == 0) {
				m_NameText.color = m_Team1Color;
			}else{
				m_NameText.color = m_Team2Color;
			}
		} else {
			m_NameText.color = Color.white;
			if (agent.isMine()) {
                m_BackIcon.SetUVs(m_TeamBG[0].GetUVs());
			} else {
                m_BackIcon.SetUVs(m_TeamBG[1].GetUVs());
			}
		}

		SetActive (false);

		if (agent.isMine ()) {
			// Reparents the shared pointer, so whichever entry was last Set with the local agent
			// holds it.
			m_MyAvartarPointer.transform.parent = mTrans;
			m_MyAvartarPointer.transform.localPosition = new Vector3 (1.5f, -0.2f, -2.0f);
			m_MyAvartarPointer.transform.localScale = Vector3.one;
		}


		// A dead agent shows the death icon and has the delay item collapsed to zero scale; a
		// living one gets its icon from IconManager and a grey delay.
		if (agent.health <= 0.0f) {
			if (m_AvatarIcon != null) {
				m_AvatarIcon.mainTexture = IconManager.Instance.DeadIcon;
			}
		
			m_DelayItem.localScale = Vector3.zero;
		} else {
			IconManager.Instance.GetAgentIcon (agent, ref m_AvatarIcon);
		
			m_DelayItem.localScale = Vector3.one;
			ShowDelay (false);
		}
	}

	public void HPChange(string text, int num, int type, bool crit)
	{
		m_HealthBar.Value = m_AgentInfo.health / m_AgentInfo.MaxHealth;

		// The prefab is loaded and instantiated on every call, and it and its first child are put
		// on the GUI layer so the UI camera draws them.
		GameObject g = Instantiate (Resources.Load ("UI/FloatNumNGUI"), mTrans.position, Quaternion.identity) as GameObject;
		g.transform.parent	= mTrans;
		g.transform.localPosition = new Vector3 (0, -1.0f, -3.0f);
		g.layer = LayerMask.NameToLayer ("GUI");
		g.transform.GetChild (0).gameObject.layer	= LayerMask.NameToLayer ("GUI");
		FloatNum fn = g.GetComponent<FloatNum> ();
		fn.cameraTransform	= GameUI.Instance.UICamera.transform;
		fn.Text	= text;
		fn.num	= num;
		fn.Type	= type;
		if (crit) {
			fn.SetSize(100);
		}else{
			fn.SetSize(50);
		}
		
		if (AgentInfo.health <= 0.0f) {
			if (m_AvatarIcon != null) {
				m_AvatarIcon.mainTexture = IconManager.Instance.DeadIcon;
			}
			
			m_DelayItem.localScale = Vector3.zero;
		} else {
			IconManager.Instance.GetAgentIcon(AgentInfo, ref m_AvatarIcon);
			
			m_DelayItem.localScale = Vector3.one;
		}
	}

	public void SetActive(bool active)
	{
		if (active) {
			// Active entries are scaled to 1.2 and raised to y 0.5; inactive ones return to y 0,
			// and the highlight is hidden by zero scale without being reparented.
			mTrans.localScale = Vector3.one * 1.2f;
			mTrans.localPosition = new Vector3 (mTrans.localPosition.x, 0.5f, mTrans.localPosition.z);
			m_Highlight.parent = mTrans;
			m_Highlight.localPosition = new Vector3 (0.0f, 0.0f, 0.1f);
			m_Highlight.localScale = Vector3.one;
		} else {
			mTrans.localScale = Vector3.one;
			mTrans.localPosition = new Vector3 (mTrans.localPosition.x, 0.0f, mTrans.localPosition.z);
			m_Highlight.localScale = Vector3.zero;
		}
	}

	public bool IsNewDelay()
	{
		// The new-delay state is kept only as the yellow colour set by ShowDelay(true).
		return m_DelayText.Color == Color.yellow;
	}

	public void ShowDelay(bool newDelay)
	{
		if (newDelay) {
			m_DelayText.Color = Color.yellow;
		} else {
			m_DelayText.Color = Color.gray;
		}

		// Delay times ten, truncated: 0.37 shows "3" and 1.25 shows "12".
		m_DelayText.Text = ((int)(m_AgentInfo.delay*10)).ToString();
	}

	public void ClearDelay()
	{
		if (m_DelayText != null) {
			m_DelayText.Text = "0";
		}
	}

	public void Hide()
	{
		m_AgentInfo = null;
		// Pushed down to y -20 to move out of view, with x and z kept.
		mTrans.localPosition = new Vector3 (mTrans.localPosition.x, -20.0f, mTrans.localPosition.z);
		m_NameText.text = string.Empty;
	}
}
