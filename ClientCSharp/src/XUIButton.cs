using UnityEngine;

/// <summary>
/// The NGUI button most panels use. The NGUI camera sends OnPress, OnDrag, OnClick and OnDoubleClick
/// to the GameObject under the pointer; the button hands them on to the delegates added here, always
/// with its own GameObject. While isEnabled is false it takes no clicks, presses or drags.
/// </summary>
public class XUIButton : MonoBehaviour
{
	/// <summary>
	/// Cleared by panels to grey a button out; a disabled button ignores every input.
	/// </summary>
	public bool isEnabled = true;

	private NGUIEventListener.VoidDelegate m_ClickDelegate;
	private NGUIEventListener.VoidDelegate m_DoubleClickDelegate;
	private NGUIEventListener.VoidDelegate m_PressingDelegate;
	private NGUIEventListener.BoolDelegate m_PressDelegate;
	private NGUIEventListener.VectorDelegate m_DragDelegate;

	/// <summary>
	/// True between a press that was let through and its release.
	/// </summary>
	private bool m_IsPressed;

	void Awake()
	{
		// The listener marks the object as a UI control for code that looks for one under the
		// pointer (the in-game chat keeps itself open when such an object is touched).
		NGUIEventListener.Get(gameObject);
	}

	public void AddClickDelegate(NGUIEventListener.VoidDelegate del)
	{
		m_ClickDelegate += del;
	}

	public void AddDoubleClickDelegate(NGUIEventListener.VoidDelegate del)
	{
		m_DoubleClickDelegate += del;
	}

	/// <summary>
	/// Called once every frame while the button is held down.
	/// </summary>
	public void AddPressingDelegate(NGUIEventListener.VoidDelegate del)
	{
		m_PressingDelegate += del;
	}

	public void AddPressDelegate(NGUIEventListener.BoolDelegate del)
	{
		m_PressDelegate += del;
	}

	public void AddDragDelegate(NGUIEventListener.VectorDelegate del)
	{
		m_DragDelegate += del;
	}

	/// <summary>
	/// The click message; code may also call it to act as if the button had been clicked.
	/// </summary>
	public void OnClick()
	{
		if (isEnabled && m_ClickDelegate != null)
		{
			m_ClickDelegate(gameObject);
		}
	}

	void OnDoubleClick()
	{
		if (isEnabled && m_DoubleClickDelegate != null)
		{
			m_DoubleClickDelegate(gameObject);
		}
	}

	/// <summary>
	/// A press on a disabled button is dropped. The release of a press that got through is always
	/// passed on, even if the button was disabled meanwhile, so a held control is always let go.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (!isEnabled)
			{
				return;
			}
			m_IsPressed = true;
		}
		else
		{
			if (!m_IsPressed)
			{
				return;
			}
			m_IsPressed = false;
		}

		if (m_PressDelegate != null)
		{
			m_PressDelegate(gameObject, isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (isEnabled && m_DragDelegate != null)
		{
			m_DragDelegate(gameObject, delta);
		}
	}

	void Update()
	{
		if (m_IsPressed && isEnabled && m_PressingDelegate != null)
		{
			m_PressingDelegate(gameObject);
		}
	}

	/// <summary>
	/// An inactive object gets no release, so the press ends here.
	/// </summary>
	void OnDisable()
	{
		m_IsPressed = false;
	}
}
