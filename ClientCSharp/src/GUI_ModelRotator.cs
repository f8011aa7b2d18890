/*
 * Spins a character about its vertical axis while the left or right button is held. The turn speed
 * ramps up on press and back down to zero after release. The input delegates only set flags, and
 * Update applies the speed each frame.
 */
using UnityEngine;

public class GUI_ModelRotator : MonoBehaviour
{
	[SerializeField] private UIButton m_TurnLeftButton;
	[SerializeField] private UIButton m_TurnRightButton;
	[SerializeField] private Transform m_Character;
	[SerializeField] private float m_MaxSpeed = 1.5f;
	[SerializeField] private float m_Acceleration = 3.0f;

	private bool m_TurnLeft;
	private bool m_TurnRight;
	/// <summary>
	/// Signed rotation in degrees per frame: positive while turning left, negative while turning
	/// right.
	/// </summary>
	private float m_CurrentAcceleration;

	void Start()
	{
		m_TurnLeftButton.AddInputDelegate(TurnLeftDelegate);
		m_TurnRightButton.AddInputDelegate(TurnRightDelegate);
	}

	void Update()
	{
		if (m_TurnLeft)
		{
			// Speeds up by m_Acceleration per second, up to m_MaxSpeed; with the defaults 3.0 and
			// 1.5, full speed is reached after about 0.5 seconds.
			m_CurrentAcceleration = Mathf.Clamp(m_CurrentAcceleration + m_Acceleration * Time.deltaTime, 0f, m_MaxSpeed);
			m_Character.Rotate(0f, m_CurrentAcceleration, 0f);
		}
		else if (m_CurrentAcceleration > 0f)
		{
			m_CurrentAcceleration = Mathf.Clamp(m_CurrentAcceleration - m_Acceleration * Time.deltaTime, 0f, m_MaxSpeed);
			m_Character.Rotate(0f, m_CurrentAcceleration, 0f);
		}

		if (m_TurnRight)
		{
			// Mirror of the left turn, with the speed clamped between -m_MaxSpeed and 0.
			m_CurrentAcceleration = Mathf.Clamp(m_CurrentAcceleration - m_Acceleration * Time.deltaTime, -m_MaxSpeed, 0f);
			m_Character.Rotate(0f, m_CurrentAcceleration, 0f);
		}
		else if (m_CurrentAcceleration < 0f)
		{
			m_CurrentAcceleration = Mathf.Clamp(m_CurrentAcceleration + m_Acceleration * Time.deltaTime, -m_MaxSpeed, 0f);
			m_Character.Rotate(0f, m_CurrentAcceleration, 0f);
		}
	}

	void TurnLeftDelegate(ref POINTER_INFO ptr)
	{
		// Press starts turning; release, release off and tap stop it.
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				m_TurnLeft = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				m_TurnLeft = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.TAP:
				m_TurnLeft = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.PRESS:
				m_TurnLeft = true;
				break;
		}
	}

	void TurnRightDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				m_TurnRight = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				m_TurnRight = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.TAP:
				m_TurnRight = false;
				break;
			
			case POINTER_INFO.INPUT_EVENT.PRESS:
				m_TurnRight = true;
				break;
		}
	}
}
