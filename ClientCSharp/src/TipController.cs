/*
 * Shows tooltip 201 after more than 3 s without key presses or touch movement while any quest is
 * unfinished, and hides it on the next input.
 */
using UnityEngine;

public class TipController : MonoBehaviour {
	private float m_NoInputTime = 0;
	private Vector2 mousePos = Vector2.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector2 delta = NGUICamera.lastTouchPosition - mousePos;
		mousePos = NGUICamera.lastTouchPosition;

		if (Input.anyKeyDown || delta != Vector2.zero) {
			m_NoInputTime = 0;
			PanelTutorial.Instance.HideToolTip(201);
		}

		m_NoInputTime += Time.deltaTime;
		if ( m_NoInputTime > 3.0f ) {
			m_NoInputTime = 0;
			foreach (SMissionTrackInfo mission in PlayerInfomation.Instance.QuestList) {
				if (mission.finish == false) {
					PanelTutorial.Instance.ShowToolTip(201, false);
					break;
				}
			}
		}

	}
}
