/*
 * Shows the balance of total health between two teams as a bar whose value and pointer glide
 * toward a target. UpdateBar sets the target to team 0's share of all health in
 * MainGame.Instance.targets, but only while shown. Update then moves the bar toward that target
 * each frame and places the pointer between the begin and end markers. The effect transform is
 * reset to its local origin when a new target is set and pushed 1000 units back once the bar
 * arrives.
 */
using UnityEngine;

public class GUI_IngameTeamPowerBar : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar	m_PowerBar;
	[SerializeField]
	private Transform		m_Pointer;
	[SerializeField]
	private Transform		m_BeginPosition;
	[SerializeField]
	private Transform		m_EndPosition;
	[SerializeField]
	private Transform		m_VFX;
	[SerializeField]
	private RelativeLayoutGroup m_LayoutGroupShow;
	[SerializeField]
	private RelativeLayoutGroup m_LayoutGroupHide;

	private bool m_Show;

	/// <summary>
	/// Bar units per second: a full sweep from 0 to 1 takes 10 seconds.
	/// </summary>
	private float m_Speed = 0.1f;
	private float m_TargetValue;
	private float m_TargetPos;

	public void Show(bool show)
	{
        m_Show = show;
        if (show) {
            m_LayoutGroupShow.DoLayout();
        }
        else {
            m_LayoutGroupHide.DoLayout();
        }
	}

	public void UpdateBar()
	{
		if (!m_Show)
			return;

		float team1_health = 0.0f;
		float team2_health = 0.0f;
		// Team id 0 counts as one side and every other id as the other.
		foreach (Agent i in MainGame.Instance.targets) {
			if (i.teamId == 0) {
				team1_health += i.health;
			} else {
				team2_health += i.health;
			}
		}

		// For example 300 health against 100 gives 300 / 400 = 0.75.
		m_TargetValue = team1_health / (team1_health + team2_health);
		m_VFX.transform.localPosition = Vector3.zero;
        return;
    }

	// Update is called once per frame
	void Update ()
	{
        // Runs whether or not the bar is shown; hiding only stops new targets from being set.
        if(m_PowerBar.Value == m_TargetValue)
        {
            return;
        }

        if (m_PowerBar.Value > m_TargetValue) {
            m_PowerBar.Value -= m_Speed * Time.deltaTime;
            // Overshoot is clamped to the exact target, so the equality check at the top stops
            // further movement.
            if (m_PowerBar.Value <= m_TargetValue) {
                m_VFX.transform.localPosition = Vector3.back * 1000.0f;
                m_PowerBar.Value = m_TargetValue;
            }
        }
        else {
            m_PowerBar.Value += m_Speed * Time.deltaTime;
            if (m_PowerBar.Value >= m_TargetValue) {
                m_VFX.transform.localPosition = Vector3.back * 1000.0f;
                m_PowerBar.Value = m_TargetValue;
            }
        }

        // With begin x 0, end x 10 and value 0.75, the pointer goes to x 7.5.
        m_TargetPos = (m_EndPosition.position.x - m_BeginPosition.position.x) * m_PowerBar.Value + m_BeginPosition.position.x;
        m_Pointer.position = new Vector3(m_TargetPos, m_Pointer.position.y, m_Pointer.position.z);
    }
}
